/*
 * Start adds a looping engine source and one non-looping source per gas clip; Update bends the
 * engine pitch with local x speed and plays a random gas clip when throttle input begins.
 */
using UnityEngine;

[System.Serializable]
public class BikeSound : MonoBehaviour {
	public AudioClip EngineSound;
	public AudioClip[] GasSounds;
	public float EngineVolume;
	public float GasVolume;
	public float MaxPitch;
	public float MinPitch;
	public float MaxPitchSpeed;
	public AudioSource EngineSource;
	public AudioSource[] GasSource;
	public bool PlayingGass;
	public Vector3 OldPos;

	public BikeSound()
	{
		EngineVolume = 0.5f;
		GasVolume = 0.5f;
		MaxPitch = 1.3f;
		MinPitch = 0.9f;
		MaxPitchSpeed = 10;
	}

	// Use this for initialization
	virtual public void Start () {
		if(EngineSound)EngineSource=AddSoundSource(EngineSound,EngineVolume,true,true);
		var i=0;
		if(GasSounds.Length > 0)
		{
			GasSource = new AudioSource[GasSounds.Length];
			for(i=0;i < GasSounds.Length;i++)GasSource[i]=AddSoundSource(GasSounds[i],GasVolume,false,false);
		}
	}

	virtual public AudioSource AddSoundSource (AudioClip clip, float volume, bool loop, bool playing) {
		var soundSource=(AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
		soundSource.volume=volume;
		soundSource.clip=clip;
		soundSource.loop=loop;
		if(playing)soundSource.Play();
		return soundSource;
	}
	
	// Update is called once per frame
	virtual public void Update () {
		if(EngineSource&&Time.deltaTime>0)
		{
			// Local-space velocity from the movement since the previous frame; OldPos is refreshed
			// next so each frame measures only its own movement.
			var speed=this.transform.InverseTransformDirection(this.transform.position-OldPos)/Time.deltaTime;
			OldPos=this.transform.position;
			// Maps speed.x linearly onto the pitch range; with the defaults, 5 units/s gives 0.9 +
			// 0.4 * 0.5 = 1.1, and 10 or more clamps to 1.3.
			var p=MinPitch+((MaxPitch-MinPitch)*(speed.x/MaxPitchSpeed));
			p=Mathf.Clamp(p,MinPitch,MaxPitch);
			EngineSource.pitch=Mathf.Lerp(EngineSource.pitch,p,Time.deltaTime*20);
		}
		if(GasSource.Length > 0)
		{
			// PlayingGass latches so only one clip starts per throttle press; it rearms once the
			// axis falls back inside the 0.1 dead zone.
			if(Mathf.Abs(Input.GetAxis("Vertical")) > 0.1f && !(PlayingGass))PlayGasSound();
			if(Mathf.Abs(Input.GetAxis("Vertical")) <= 0.1f)PlayingGass=false;
		}
	}

	virtual public void PlayGasSound () {
		PlayingGass=true;
		var i=Random.Range(0,GasSource.Length);
		if (!(GasSource[i].isPlaying))GasSource[i].Play();
	}

}
