using UnityEngine;

/// <summary>
/// Frames per second, measured over about half a second of real time.
/// </summary>
public class ShowFPS : MonoBehaviour {
	public float f_Fps;
	public float f_UpdateInterval = 0.5f;
	int frames;
	float elapsed;

	void Update()
	{
		frames++;
		elapsed += Time.unscaledDeltaTime;
		if (elapsed >= f_UpdateInterval)
		{
			f_Fps = frames / elapsed;
			frames = 0;
			elapsed = 0;
		}
	}
}
