// Stand-in for the Audio Toolkit (audio device): plays nothing, logs each sound and music cue.
using UnityEngine;

public class AudioObject : MonoBehaviour
{
}

public static class AudioController
{
	public static AudioObject Play(string id) { return Play(id, 1, 0, 0); }

	/// <summary>Logs the cue; the returned object lives until the end of the frame.</summary>
	public static AudioObject Play(string id, float volume, float delay, float startTime)
	{
		Debug.Log("sound: " + id + (delay > 0 ? " in " + delay + "s" : ""));
		GameObject go = new GameObject("AudioObject " + id);
		go.AddComponent<AudioSource>();
		AudioObject audioObject = go.AddComponent<AudioObject>();
		Object.Destroy(go);
		return audioObject;
	}

	public static void Stop(string id) { Debug.Log("sound stops: " + id); }
	public static void Stop(string id, float fadeOut) { Debug.Log("sound stops: " + id); }
	public static void PlayMusic(string id, float volume) { Debug.Log("music: " + id); }
	public static void StopMusic() { Debug.Log("music stops"); }
}
