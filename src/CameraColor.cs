using UnityEngine;

/// <summary>
/// On each endless road section: its background and the sky colour it gives the camera.
/// </summary>
public class CameraColor : MonoBehaviour {
	public GameObject bg;
	public Color color;

	public void ChangeColor()
	{
		Camera.main.backgroundColor = color;
	}
}
