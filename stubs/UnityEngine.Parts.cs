// Stand-in for the Unity engine (host): camera, renderer, particles and audio source. Nothing is drawn
// or played; they keep the values they are given.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float orthographicSize = 5;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c) return c;
				}
				return null;
			}
		}
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public void Play() { }
	}
}
