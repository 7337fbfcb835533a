// Stand-in for the Unity engine, which is not rebuilt here: no renderer, no sound, no physics.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine {
	public class Object {
		static List<Object> live = new();
		public Object() { live.Add(this); }
		/// <summary>
		/// Only null gives false here; in Unity an object that was destroyed also tests false.
		/// </summary>
		public static implicit operator bool (Object o) { return o != null; }
		// Made of the asked type, so that it casts to Camera[].
		public static Object[] FindObjectsOfType (Type type) {
			var found = live.FindAll(type.IsInstanceOfType);
			var objects = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(objects);
			return objects;
		}
		/// <summary>
		/// Removal here is immediate and only from the search list; Unity destroys at the end of
		/// the frame.
		/// </summary>
		public static void Destroy (Object o) { live.Remove(o); }
		public static void DestroyImmediate (Object o) { Destroy(o); }
	}

	public class GameObject : Object {
		public Transform transform = new();
		List<Component> components = new();
		// As Unity's serializer leaves them, public arrays are empty, not null.
		public Component AddComponent (Type type) {
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			foreach (var field in type.GetFields())
				if (field.FieldType.IsArray && field.GetValue(component) == null)
					field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
			components.Add(component);
			return component;
		}
		public Component GetComponent (Type type) { return components.Find(type.IsInstanceOfType); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class MonoBehaviour : Component { }

	public class Transform : Component {
		public Vector3 position;
		// The stand-in has no rotation, so local and world directions agree.
		public Vector3 InverseTransformDirection (Vector3 direction) { return direction; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator / (Vector3 v, float d) { return new Vector3(v.x / d, v.y / d, v.z / d); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Rect { public Rect(float x, float y, float width, float height) { } }

	public static class Mathf {
		public static float Abs (float f) { return Math.Abs(f); }
		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
	}

	public static class Random {
		static System.Random random = new();
		public static int Range (int min, int max) { return random.Next(min, max); }
	}

	public static class Time { public static float deltaTime; }

	public static class Input {
		public static Dictionary<string, float> axes = new();
		public static string keyDown;
		public static float GetAxis (string axisName) { return axes.GetValueOrDefault(axisName); }
		/// <summary>
		/// Stays true on every call until keyDown changes, while Unity's is true only in the frame
		/// the key went down.
		/// </summary>
		public static bool GetKeyDown (string name) { return name == keyDown; }
	}

	public static class Screen { public static int width = 1024, height = 768; }

	public enum RuntimePlatform { LinuxPlayer, WindowsEditor, OSXEditor }

	public static class Application {
		public static RuntimePlatform platform;
		public static string dataPath = Directory.GetCurrentDirectory() + "/Game_Data";
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume, pitch = 1;
		public bool loop, isPlaying;
		/// <summary>
		/// Nothing here ever clears isPlaying, unlike Unity, where it turns false when a clip that
		/// does not loop ends.
		/// </summary>
		public void Play () { isPlaying = true; }
	}

	public class Camera : Component {
		public float depth;
		public RenderTexture targetTexture;
		public void Render () { }
	}

	public enum RenderTextureFormat { RGB565 }

	public class RenderTexture : Object {
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { }
	}

	public enum TextureFormat { RGB24 }

	// Nothing is rendered, so the pixels stay blank.
	public class Texture2D : Object {
		int width, height;
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
		public void ReadPixels (Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public byte[] EncodeToPNG () {
			var png = new MemoryStream();
			new ImageWriter().WritePng(new byte[width * height * 3], width, height, ColorComponents.RedGreenBlue, png);
			return png.ToArray();
		}
	}

	public class MeshRenderer : Component { public Material material = new(); }

	public class Material : Object {
		public Dictionary<string, Vector2> textureOffsets = new();
		public void SetTextureOffset (string name, Vector2 offset) { textureOffsets[name] = offset; }
	}
}
