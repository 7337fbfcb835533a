using UnityEngine;

[System.Serializable]
public class TrackAnim : MonoBehaviour {
	public MeshRenderer mRenderer;
	public float Speed;
	public float Offset;

	public TrackAnim()
	{
		Speed = 10;
	}

	// Use this for initialization
	virtual public void Start () {
		if(!mRenderer)
		{
			mRenderer=(MeshRenderer)this.gameObject.GetComponent(typeof(MeshRenderer));
		}
	}
	
	// Update is called once per frame
	virtual public void Update () {
		if(mRenderer)
		{
			 // Speed is scaled by frame time, so scroll rate does not depend on frame rate.
			 Offset+=Input.GetAxis("Vertical")*Speed*Time.deltaTime;
			 // Wraps once the offset passes one texture width either way.
			 if(Mathf.Abs(Offset)>1)
			 {
				Offset%=1;
			 }
			mRenderer.material.SetTextureOffset("_MainTex",new Vector2(Offset,0.0f));
		}
	}
}
