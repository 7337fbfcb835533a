// The start: builds the scene as the host would and runs a frame a line of standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main () {
		// Invariant culture makes float.Parse and the printed "0.###" values use a dot as decimal
		// separator on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		var mainCamera=(Camera)new GameObject().AddComponent(typeof(Camera));
		var screenshotTaker=(ScreenshotTakerPro)mainCamera.gameObject.AddComponent(typeof(ScreenshotTakerPro));
		((Camera)new GameObject().AddComponent(typeof(Camera))).depth=-1;
		var backPlane=(BackPlaneToCamera)new GameObject().AddComponent(typeof(BackPlaneToCamera));
		backPlane.Target=mainCamera.transform;
		var bikeSound=(BikeSound)new GameObject().AddComponent(typeof(BikeSound));
		bikeSound.EngineSound=new AudioClip();
		bikeSound.GasSounds=new[] { new AudioClip(), new AudioClip() };
		var track=new GameObject();
		track.AddComponent(typeof(MeshRenderer));
		var trackAnim=(TrackAnim)track.AddComponent(typeof(TrackAnim));
		// Both Start calls come after the clips and components are in place and before the first
		// Update.
		bikeSound.Start();
		trackAnim.Start();
		Time.deltaTime=0.02f;
		string line;
		// Each line of input is one frame, counted from 1, until input ends; "1.5 2 0.3 p" puts
		// camera and bike at x 1.5, y 2, sets Vertical to 0.3 and presses p.
		for(var frame=1;(line=Console.ReadLine())!=null;frame++)
		{
			var words=line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			mainCamera.transform.position=bikeSound.transform.position=new Vector3(float.Parse(words[0]), float.Parse(words[1]), 0);
			Input.axes["Vertical"]=float.Parse(words[2]);
			// A missing fourth word leaves keyDown null, so no key is down that frame.
			Input.keyDown=words.ElementAtOrDefault(3);
			backPlane.Update();
			bikeSound.Update();
			trackAnim.Update();
			screenshotTaker.Update();
			Console.WriteLine("frame {0}: plane {1:0.###} {2:0.###}, pitch {3:0.###}, gas {4}, track {5:0.###}", frame, backPlane.transform.position.x, backPlane.transform.position.y, bikeSound.EngineSource.pitch, bikeSound.GasSource.Count(source => source.isPlaying), trackAnim.mRenderer.material.textureOffsets["_MainTex"].x);
		}
		// Lists what the run left in the screenshots folder of the current directory, sorted by
		// name.
		if(Directory.Exists("screenshots"))foreach(var file in Directory.GetFiles("screenshots").Order())Console.WriteLine(file);
	}
}
