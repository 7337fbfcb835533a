/*
 * Pressing p saves one PNG per camera at screen size, and o saves one per camera rendered
 * offscreen at 5000x2200; files are numbered in camera order.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScreenshotTakerPro : MonoBehaviour {

	// Update is called once per frame
	virtual public void Update () {
		if(Input.GetKeyDown("p") || Input.GetKeyDown("o"))
		{
			bool highRes=Input.GetKeyDown("o");
			int resoWidth=5000;
			int resoHeight=2200;
			if(!highRes)
			{
				resoWidth=Screen.width;
				resoHeight=Screen.height;
			}
			var cameras=FindObjectsOfType(typeof(Camera)) as Camera[];
			var ssCounter=1;
			var cameraList = new List<Camera>(cameras);
			// Moves each camera whose depth is at most that of the current first entry to the
			// front of the list, which sets the capture and numbering order.
			for (int i = 0; i < cameraList.Count; i++) {
				if (cameraList[i].depth <= cameraList[0].depth) {
					cameraList.Insert(0, cameraList[i]);
					cameraList.RemoveAt(i + 1);
				 }
			}
			cameras = cameraList.ToArray();
			RenderTexture rt = null;
			foreach(var c in cameras)
			{
				var oldTarget=c.targetTexture;
				if(highRes)
				{
					// The high-res path renders into a temporary texture and makes it active so
					// ReadPixels reads from it; the camera's own target is restored and the
					// texture destroyed afterwards.
					rt = new RenderTexture(resoWidth, resoHeight, 24,RenderTextureFormat.RGB565);
		        	c.targetTexture = rt;
		        	c.Render();
				}
		        var screenShot = new Texture2D(resoWidth, resoHeight, TextureFormat.RGB24, false);
				if (highRes)RenderTexture.active = rt;
		        screenShot.ReadPixels(new Rect(0, 0, resoWidth, resoHeight), 0, 0, false);
				if (highRes)RenderTexture.active = null; 
				c.targetTexture = oldTarget;
		        if (highRes) Destroy(rt);
		        var bytes = screenShot.EncodeToPNG();
				// In the editor files go under the Assets screenshots folder, otherwise beside the
				// data folder; the folder is created first when it is missing.
				if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) System.IO.File.WriteAllBytes(System.IO.Directory.CreateDirectory(Application.dataPath + "/screenshots").FullName + "/screen" + System.DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss")+" "+ssCounter+".png", bytes);
				else System.IO.File.WriteAllBytes(System.IO.Directory.CreateDirectory(Application.dataPath + "/../screenshots").FullName + "/screen" + System.DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss")+" "+ssCounter+".png", bytes);
				// The counter keeps apart files from different cameras written within the same
				// second, since the timestamp stops at seconds.
				ssCounter++;
				DestroyImmediate(screenShot);
			}
        }
	}
}
