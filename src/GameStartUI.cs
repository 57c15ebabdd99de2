using UnityEngine;

/// <summary>
/// Main menu: each mode's button sets Main's mode, loads that mode's save and opens its first scene.
/// </summary>
public class GameStartUI : MonoBehaviour {
	public tk2dButton storyButton;
	public tk2dButton championshipButton;
	public tk2dButton endlessButton;

	void Awake()
	{
		Main.GetSingle().gameStartUI = this;
	}

	void Start()
	{
		Main.GetSingle().PlayMyMusic("music", 1);
		storyButton.ButtonPressedEvent += OnStory;
		championshipButton.ButtonPressedEvent += OnChampionship;
		endlessButton.ButtonPressedEvent += OnEndless;
	}

	void OnStory(tk2dButton evt)
	{
		StartMode(Main.STORY, "map");
	}

	void OnChampionship(tk2dButton evt)
	{
		StartMode(Main.CHAMPIONSHIP, "map");
	}

	void OnEndless(tk2dButton evt)
	{
		StartMode(Main.ENDLESS, "carselectendless");
	}

	void StartMode(string mode, string scene)
	{
		Main.GetSingle().mode = mode;
		// Load picks the save file by mode, so it runs after the mode is set.
		Main.GetSingle().Load();
		SceneChange.ChangeScene(scene);
	}
}
