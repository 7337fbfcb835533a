/*
 * Runs the scripts with xUnit through the UnityEngine classes of this program: the tests build
 * objects with Add, set the Time and Input values the scripts read, call Start and Update by hand
 * and check fields, positions or written files. The live-object list, Input, Time and Application
 * are static and kept between tests, so the tests set what they read before calling Update. Shots
 * presses one key on a chosen platform and returns the width and height read from each PNG it
 * finds.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is static, so the tests stay in one class, run one at a time.
public class ScriptTests {
	/// <summary>
	/// Casts through object because an unconstrained T cannot be cast straight from Component.
	/// </summary>
	static T Add<T> (GameObject gameObject) { return (T)(object)gameObject.AddComponent(typeof(T)); }

	[Fact]
	public void BackPlaneTakesTheTargetsYAndItsXOnlyWhenXIsOn () {
		var plane=Add<BackPlaneToCamera>(new GameObject());
		plane.Target=new GameObject().transform;
		plane.Target.position=new Vector3(3, 4, 0);
		plane.Update();
		Assert.Equal(new Vector3(0, 4, 0), plane.transform.position);
		plane.x=true;
		plane.Update();
		// With no target, Update must leave the last position, (3, 4, 0), as it is.
		plane.Target=null;
		plane.Update();
		Assert.Equal(new Vector3(3, 4, 0), plane.transform.position);
	}

	static BikeSound StartedBike (params AudioClip[] gasSounds) {
		var bike=Add<BikeSound>(new GameObject());
		bike.EngineSound=new AudioClip();
		bike.GasSounds=gasSounds;
		bike.Start();
		Time.deltaTime=0.02f;
		Input.axes["Vertical"]=1;
		return bike;
	}

	/// <summary>
	/// The bike starts at the origin, so each move is the distance covered in one 0.02 s frame; 0.1
	/// gives speed 5.
	/// </summary>
	[Theory]
	[InlineData(0.1f, 1.04f)]
	[InlineData(10f, 1.12f)]
	[InlineData(-10f, 0.96f)]
	public void EnginePitchMovesTowardForwardSpeedWithinLimitsOnABikeWithoutGasClips (float move, float pitch) {
		var bike=StartedBike();
		Assert.True(bike.EngineSource.loop && bike.EngineSource.isPlaying && bike.EngineSource.volume == 0.5f);
		bike.transform.position=new Vector3(move, 0, 0);
		bike.Update();
		Assert.Equal(pitch, bike.EngineSource.pitch, 4);
	}

	[Fact]
	public void GasSoundPlaysOncePerThrottlePress () {
		var bike=StartedBike(new AudioClip(), new AudioClip());
		bike.Update();
		Assert.Single(bike.GasSource, source => source.isPlaying);
		// Play sets isPlaying and nothing clears it, so the test clears it to see whether the held
		// throttle starts a sound again.
		foreach(var source in bike.GasSource)source.isPlaying=false;
		bike.Update();
		Assert.DoesNotContain(bike.GasSource, source => source.isPlaying);
		Input.axes["Vertical"]=-0.1f;
		bike.Update();
		Input.axes["Vertical"]=-1;
		bike.Update();
		Assert.Single(bike.GasSource, source => source.isPlaying);
	}

	[Fact]
	public void TrackScrollsByFrameTimeAndWrapsPastOne () {
		var track=new GameObject();
		var offsets=Add<MeshRenderer>(track).material.textureOffsets;
		var trackAnim=Add<TrackAnim>(track);
		trackAnim.Start();
		Time.deltaTime=0.02f;
		Input.axes["Vertical"]=0.5f;
		trackAnim.Update();
		Assert.Equal(0.1f, offsets["_MainTex"].x, 4);
		// From 0.95 the same 0.1 step reaches 1.05, which must wrap to 0.05.
		trackAnim.Offset=0.95f;
		trackAnim.Update();
		Assert.Equal(0.05f, offsets["_MainTex"].x, 4);
	}

	// Takes the key with two cameras and returns the sizes of the PNGs in the folder.
	static (int, int)[] Shots (string key, RuntimePlatform platform, string folder) {
		// A fresh temporary folder per call keeps files of earlier calls out of the list.
		Application.dataPath=Directory.CreateTempSubdirectory().FullName+"/Game_Data";
		Application.platform=platform;
		var cameras=new[] { Add<Camera>(new GameObject()), Add<Camera>(new GameObject()) };
		var ownTexture=cameras[1].targetTexture=new RenderTexture(1, 1, 24, RenderTextureFormat.RGB565);
		cameras[1].depth=-1;
		Input.keyDown=key;
		Add<ScreenshotTakerPro>(cameras[0].gameObject).Update();
		foreach(var camera in cameras)UnityEngine.Object.Destroy(camera);
		UnityEngine.Object.Destroy(ownTexture);
		Assert.True(cameras[0].targetTexture == null && cameras[1].targetTexture == ownTexture);
		// CreateDirectory also returns a folder when nothing was written, so a key that takes no
		// shot gives an empty list, not an error.
		var files=Directory.CreateDirectory(Application.dataPath+folder).GetFiles().Select(file => file.FullName).Order();
		Assert.All(files, file => Assert.Matches(@"/screen\d\d-\d\d-\d{4}_\d\d-\d\d-\d\d [12]\.png$", file));
		// A PNG holds width and height as big-endian 32-bit numbers at bytes 16 and 20, after the
		// 8-byte signature and the IHDR length and type.
		return files.Select(File.ReadAllBytes).Select(png => (BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)))).ToArray();
	}

	[Fact]
	public void KeyPSavesAScreenSizedPngPerCameraBesideTheDataFolder () {
		Assert.Equal(new[] { (1024, 768), (1024, 768) }, Shots("p", RuntimePlatform.LinuxPlayer, "/../screenshots"));
	}

	[Fact]
	public void KeyOSavesAHighResolutionPngPerCameraAndLeavesNoRenderTexture () {
		Assert.Equal(new[] { (5000, 2200), (5000, 2200) }, Shots("o", RuntimePlatform.LinuxPlayer, "/../screenshots"));
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(RenderTexture)));
	}

	[Fact]
	public void EditorSavesIntoTheDataFolderAndAnotherKeyTakesNone () {
		Assert.Equal(2, Shots("p", RuntimePlatform.OSXEditor, "/screenshots").Length);
		Assert.Empty(Shots("q", RuntimePlatform.LinuxPlayer, "/../screenshots"));
	}
}
