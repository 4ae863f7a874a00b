// Stand-in for the Unity engine (UnityEngine): camera, renderers, materials, textures, sprites and sound.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object { }
	public class Sprite : Object { }
	public class Material : Object {
		public Texture mainTexture;
	}

	public class Renderer : Component {
		Material shared;
		[NonSerialized] bool own;
		public Material material {
			get {
				// On first access the shared material is swapped for a new one that keeps only
				// mainTexture, where Unity copies every property of the material.
				if (!own) shared = new Material { mainTexture = shared?.mainTexture };
				own = true;
				return shared;
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public List<AudioClip> played = new List<AudioClip>();
		public void Play() {
			isPlaying = true;
			played.Add(clip);
		}
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => played.Add(clip);
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public int pixelWidth = 800, pixelHeight = 600;
		public static Camera main {
			get {
				foreach (Component c in EngineLoop.all)
					if (c is Camera k && k.Live && k.go.tag == "MainCamera") return k;
				return null;
			}
		}
		// From the camera position through the pixel; (0, 0) is the bottom left corner.
		public Ray ScreenPointToRay(Vector3 pixel) {
			float t = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			var d = new Vector3((pixel.x / pixelWidth * 2 - 1) * t * pixelWidth / pixelHeight, (pixel.y / pixelHeight * 2 - 1) * t, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}
}
