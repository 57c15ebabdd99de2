using UnityEngine;

/// <summary>
/// Shop scene; its back button returns to the scene that opened it.
/// </summary>
public class Shop : MonoBehaviour {
	public static string oldscene = "gamestart";
	public tk2dButton backButton;

	void Start()
	{
		backButton.ButtonPressedEvent += OnBack;
	}

	void OnBack(tk2dButton evt)
	{
		SceneChange.ChangeScene(oldscene);
	}
}
