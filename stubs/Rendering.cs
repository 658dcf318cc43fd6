// Stand-in for the Unity engine's cameras, renderers and particle systems: plain. Cameras are
// orthographic and do the screen, viewport and world maths; nothing is drawn.
using System.Linq;

namespace UnityEngine {

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		// The active camera tagged MainCamera.
		public static Camera main {
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}
		public int pixelWidth {
			get { return Screen.width; }
		}
		float HalfWidth {
			get { return orthographicSize * Screen.width / Screen.height; }
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * HalfWidth, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w) {
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / (2 * HalfWidth) + 0.5f, (w.y - c.y) / (2 * orthographicSize) + 0.5f, w.z - c.z);
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public string sortingLayerName = "Default";
	}

	public class MeshRenderer : Renderer {
	}

	// Keeps its state; Simulate adds to its time.
	public class ParticleSystem : Component {
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public float time;

		public void Play() {
			isPlaying = true;
		}
		public void Stop() {
			isPlaying = false;
		}
		public void Simulate(float t, bool withChildren, bool restart) {
			time = restart ? t : time + t;
		}
	}
}
