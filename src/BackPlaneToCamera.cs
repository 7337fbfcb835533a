/*
 * Each frame copies the Target's world x and/or y position onto this object and leaves its other
 * axes alone; y follows by default, x only when enabled.
 */
using UnityEngine;

[System.Serializable]
public class BackPlaneToCamera : MonoBehaviour {
	public Transform Target;
	public bool x;
	public bool y;

	public BackPlaneToCamera()
	{
		y = true;
	}

	// Update is called once per frame
	virtual public void Update () {
		if(Target)
		{
			if(x)
			{
				Vector3 position=this.transform.position;
				position.x=Target.position.x;
				this.transform.position=position;
			}
			if(y)
			{
				Vector3 position=this.transform.position;
				position.y=Target.position.y;
				this.transform.position=position;
			}
		}
	}
}
