using UnityEngine;
/// <summary>
/// script in game-pause window
/// </summary>
public class StopMenu : MonoBehaviour {
	//the back button
	public tk2dButton backButton;
	//the go back to garage button
	public tk2dButton garageButton;
	//retry button
	public tk2dButton retryButton;
	
//initialize
	void Start ()
	{
		backButton.ButtonPressedEvent+= OnButton;
		garageButton.ButtonPressedEvent+=OnButton;
		retryButton.ButtonPressedEvent+=OnButton;
	}
//when button pressed
	private void OnButton(tk2dButton evt)
	{
		// Buttons are told apart by GameObject name, so renaming them in the scene silently breaks
		// these branches.
		if(evt.gameObject.name == "backButton")
		{
			Main.GetSingle().gameRunctrl.gameRunUi.HideStopMenu();
		}
		if(evt.gameObject.name == "GarageButton")		{
			// Restores time before leaving, since the pause menu is shown with the game stopped.
			Time.timeScale = 1;
			if(Main.GetSingle().mode!=Main.ENDLESS)
			SceneChange.ChangeScene("carselect");
			else
			SceneChange.ChangeScene("carselectendless");
		}
		if(evt.gameObject.name == "retryButton")
		{
			Main.GetSingle().gameRunctrl.gameRunUi.HideStopMenu();
			SceneChange.ChangeScene(Application.loadedLevelName);
		}

	}
	

}
