/*
 * Drives the in-race HUD. Each FixedUpdate maps the car's progress, speed, fuel, boost and gun
 * count onto arrows, markers and text, runs the championship timer, and ends the run when fuel
 * runs out or the car stays slow. Messages are queued in showList and played one at a time by a
 * sliding tween, with isShowing gating the next. Pausing sets Time.timeScale to 0, so the menu and
 * text tweens run time-scale independent.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

public class GameRunUI : MonoBehaviour {
	public tk2dButton boostButton;
	public tk2dButton accelerateButton;
	public tk2dButton menuButton;

	public EasyFontTextMesh gunnumberText;
	public EasyFontTextMesh infoText;
	public EasyFontTextMesh championtimetxt;
	public float championtime;
	public tk2dSprite menuimage;
	public bool isPause;

	public Transform stopMenu;
	public Transform attackMenu;
	public WinMenu winmenu;
	public RaceComplete racecompletemenu;
	public LoseMenu losemenu;

	public EasyFontTextMesh fuelTxt;

	public Transform boostmask;

	public Transform speedArrow;
	public Transform boostArrow;
	public Transform fuelArrow;

	public Transform carpoint;
	public Transform maxpoint;
	public string[] addTextList;

	private List<string> showList = new List<string>();
	/// <summary>
	/// Set while a message tween is running and cleared by ShowOver, so at most one message slides
	/// at a time.
	/// </summary>
	private bool isShowing;

	public CarCtrl car;
	public float distan;

	void Start () {
		menuButton.ButtonPressedEvent += OnMenu;
		Sequence sequence = new Sequence (new SequenceParms ().UpdateType (UpdateType.TimeScaleIndependentUpdate));
		// Both steps target x = -35, so this only parks the info text off to the left before any
		// message shows.
		sequence.Append (HOTween.To (infoText.transform, 0.1f, new TweenParms ().Prop ("localPosition", new Vector3 (-35, 0, 0)).Ease (EaseType.EaseOutExpo)));
		sequence.Append (HOTween.To (infoText.transform, 0.1f, new TweenParms ().Prop ("localPosition", new Vector3 (-35, 0, 0)).Ease (EaseType.EaseInExpo)));
		sequence.Play ();

		if(Main.GetSingle().nowcarData.boostEquip == true)
		{

		}
		else
		{
			boostButton.gameObject.transform.localScale = new Vector3 (0, 0, 0);
		}
		// Counts run starts; in story and endless modes the count is saved and shown as "Attack N"
		// half a second later via ShowDay.
		Main.GetSingle ().attack++;
		if (Main.GetSingle ().mode == Main.STORY||Main.GetSingle ().mode == Main.ENDLESS) {
			ES2.Save (Main.GetSingle().attack, "story.txt?tag=attack");
			Main.GetSingle().timeManager.AddDelayFunction ("ShowDay", gameObject, 0.5f);
			Main.GetSingle ().Save ();
			championtimetxt.transform.localScale = new Vector3 (0, 0, 0);
		}
		if (Main.GetSingle ().mode == Main.CHAMPIONSHIP) {
			championtimetxt.Text = "00:00.00s";
			championtime = 0;
		}
		distan = 0;
	}

	private void ShowDay()
	{
		showList.Add("Attack "+Main.GetSingle().attack);
	}

	private void OnMenu(tk2dButton evt)
	{
		if (Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.run||Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.ready)
		{
			if (!isPause)
			{
				ShowStopMenu();
			}
			else
			{
				HideStopMenu();
			}
		}
	}
	public void MapChampionTime()
	{
		// In FixedUpdate, Time.deltaTime is the fixed step, so the timer advances once per physics
		// step while the race runs.
		if (Main.GetSingle().mode == Main.CHAMPIONSHIP && Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.run)
		{
			championtime += Time.deltaTime;
			championtimetxt.Text = Main.ReturnTime (championtime);
		}
	}

	public void ShowStopMenu(){
		menuimage.SetSprite ("menurun");
		isPause = true;
		Time.timeScale = 0;
		// Killing the running tween first stops a half-finished hide from fighting the new show;
		// the menu then drops from y = 25 to 0.
		HOTween.Kill (stopMenu);
		stopMenu.localPosition  = new Vector3 (0, 25, 0);
		HOTween.To(stopMenu, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}
	public void HideStopMenu(){
		menuimage.SetSprite("menustop");
		isPause = false;
		Time.timeScale = 1;
		HOTween.Kill (stopMenu);
		HOTween.To(stopMenu, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 25, 0)).Ease(EaseType.EaseInBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}

	private void BoostDown(tk2dButton evt)
	{
		// Boost only works while the car reports it usable; pressing it in the ready state also
		// starts the race, like the accelerate button.
		if (car.boosCanUse == true) {
			if (Main.GetSingle ().gameRunctrl.gameState == GameRunCtrl.ready) {
				car.rigidbody2D.isKinematic = false;
				Main.GetSingle ().gameRunctrl.SetGameState (GameRunCtrl.run);
			}
			if (Main.GetSingle ().gameRunctrl.car.boostOpen != true) {
				Main.GetSingle ().gameRunctrl.car.boostOpen = true;
				Main.GetSingle ().PlaySoundEffect ("nos", 1f, 1f, 0, 0);
			}
		}

	}
	private void BoostUp(tk2dButton evt)
	{
		Main.GetSingle().gameRunctrl.car.boostOpen = false;
		if(Main.GetSingle().isSoundOn == true)
		{
			AudioController.Stop ("nos",0.5f);
		}
	}
	private void AccelerateDown(tk2dButton evt)
	{
		//setgamestate ready to run
		if (Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.ready) {
			car.rigidbody2D.isKinematic = false;
			Main.GetSingle ().gameRunctrl.SetGameState (GameRunCtrl.run);
		}
		Main.GetSingle().gameRunctrl.car.dir = 1;
		Main.GetSingle().gameRunctrl.car.gaspress = 1;
	}
	private void AccelerateUp(tk2dButton evt)
	{
		Main.GetSingle().gameRunctrl.car.dir = 0;
		Main.GetSingle().gameRunctrl.car.gaspress = 0;
	}

	public void init()
	{
		boostButton.ButtonDownEvent += BoostDown;
		boostButton.ButtonUpEvent += BoostUp;
		accelerateButton.ButtonDownEvent += AccelerateDown;
		accelerateButton.ButtonUpEvent += AccelerateUp;
		car = Main.GetSingle ().gameRunctrl.car;
	}

	void MapPoint()
	{
		Vector3 vec3 = carpoint.localPosition;
		vec3.y = 0.3f;
		// Example: start x 0, end x 1000 and car x 250 give 0.25, placing the marker at x = 5.55
		// on a 22.2-unit bar; maxpoint uses gameRunctrl.maxdistan the same way.
		distan = (Main.GetSingle().gameRunctrl.car.transform.position.x - Main.GetSingle().gameRunctrl.start.position.x
			)/(Main.GetSingle().gameRunctrl.end.position.x - Main.GetSingle().gameRunctrl.start.position.x);
		vec3.x = distan*22.2f;
		carpoint.localPosition = vec3;
		vec3.x =Main.GetSingle().gameRunctrl.maxdistan*22.2f;
		maxpoint.localPosition = vec3;
	}

	public void ShowText(string info,int type)
	{
		infoText.Text = info;
		if (type == 1)
		{
			infoText.transform.localPosition = new Vector3(35,0,0);
			Sequence sequence = new Sequence (new SequenceParms ().UpdateType (UpdateType.TimeScaleIndependentUpdate));
			// Slides in from x = 35 to 0, then out to -35, 0.7 s each; ShowOver on completion
			// frees the slot for the next queued message. Types other than 1 only set the text.
			sequence.Append (HOTween.To (infoText.transform, 0.7f, new TweenParms ().Prop ("localPosition", new Vector3 (0, 0, 0)).Ease (EaseType.EaseOutExpo).UpdateType (UpdateType.TimeScaleIndependentUpdate)));
			sequence.Append (HOTween.To (infoText.transform, 0.7f, new TweenParms ().Prop ("localPosition", new Vector3 (-35, 0, 0)).Ease (EaseType.EaseInExpo).UpdateType (UpdateType.TimeScaleIndependentUpdate).OnComplete (ShowOver)));
			sequence.Play ();
			isShowing = true;
		}
	}

	private void ShowOver()
	{
		isShowing = false;
		HOTween.Kill(infoText.transform);
	}

	private void MapSpeedArrow()
	{
		// The needle eases toward -1.5 degrees per unit of speed, so speed 20 aims at -30 degrees;
		// LerpAngle with 30 * deltaTime smooths the movement.
		speedArrow.rotation = Quaternion.Euler(0,0,Mathf.LerpAngle(speedArrow.rotation.eulerAngles.z,-car.rigidbody2D.velocity.magnitude*1.5f,30 * Time.deltaTime));
	}

	private void MapGunNumber()
	{
		if (car.gunOpen == true) {
			gunnumberText.Text = ""+car.gunNumber;
		} else {
			gunnumberText.Text = "0";
		}
	}

	private void MapBoostArrow()
	{
		if (car.boosCanUse == true) {
			// The arrow turns 20 degrees per boost unit and the mask 18, so boostTime 5 gives a
			// 90-degree mask.
			boostArrow.rotation = Quaternion.Euler (0, 0, -car.boostTime * 20);
			boostmask.localRotation = Quaternion.Euler (0, 0, 90*(car.boostTime/5));
			// The -0.1 sentinel makes this test false on the next step, so the message is queued
			// once per depletion.
			if (car.boostTime < 0&&car.boostTime!=-0.1f) {
				car.boostTime = -0.1f;//防止文字数遍
				showList.Add ("Out of nitro !");
			}
		} else {
			boostArrow.rotation =  Quaternion.Euler (0, 0, 0);
		}
	}

	private void MapFuleArrow()
	{
		if (Main.GetSingle ().gameRunctrl.gameState == GameRunCtrl.run||Main.GetSingle ().gameRunctrl.gameState == GameRunCtrl.ready) {
			// Fuel maps to 1.2 degrees and 1.2 litres per unit, e.g. fuel 50 reads 60.00L; -1000
			// is excluded from the empty check.
			fuelArrow.rotation = Quaternion.Euler (0, 0, -car.fuel * 1.2f);
			fuelTxt.Text = (car.fuel * 1.2f).ToString ("0.00") + "L";
			if (car.fuel < 0&&car.fuel!=-1000) {
				Main.GetSingle ().gameRunctrl.SetGameState (GameRunCtrl.gameover);
				showList.Add ("Out of gas !");
			}
		}
	}

	/// <summary>
	/// Grace time in seconds the car may spend at or below x speed 2 before the run is lost.
	/// </summary>
	private float tooSlowDaley = 1;

	private void DealCarSpeed()
	{
		if (Main.GetSingle ().gameRunctrl.gameState == GameRunCtrl.run) {
			if (car.rigidbody2D.velocity.x <= 2) {
				// Counts down only while the car is slow; any step above 2 resets it to a full
				// second, so one continuous slow second loses the run.
				tooSlowDaley -= Time.deltaTime;
				if (tooSlowDaley <= 0) {
					Main.GetSingle ().gameRunctrl.SetGameState (GameRunCtrl.gameover);
					showList.Add ("Out of speed!");
					if (Main.GetSingle ().mode == Main.STORY || Main.GetSingle ().mode == Main.ENDLESS) {
						// Story and endless show the attack menu, championship the lose menu, each
						// three seconds later.
						Main.GetSingle ().timeManager.AddDelayFunction ("Show", Main.GetSingle ().gameRunctrl.gameRunUi.attackMenu.gameObject, 3);
					}
					if (Main.GetSingle ().mode == Main.CHAMPIONSHIP) {
						Main.GetSingle ().timeManager.AddDelayFunction ("Show", Main.GetSingle ().gameRunctrl.gameRunUi.losemenu.gameObject, 3);
					}
				}
			} else {
				tooSlowDaley = 1;
			}
		}
	}

	public void AddText()
	{
		// With no message queued or showing, a 2-in-100 chance per call, or a frame rate below 30,
		// triggers slow motion through the time manager.
		if (Random.Range (0, 100)<2  && showList.Count == 0 && isShowing == false) {
			Main.GetSingle().timeManager.SlowMotion (0.2f, 0.7f, 5f);
		}
		if (Main.GetSingle().showfps.f_Fps < 30 && showList.Count == 0 && isShowing == false) {
			Main.GetSingle().timeManager.SlowMotion (0.2f, 0.7f, 5f);
		}
	}

	private void ShowTextCtrl()
	{
		if (isShowing == false && showList.Count > 0) {
			ShowText(showList[0],1);
			showList.RemoveAt (0);
		}
	}

	void FixedUpdate()
	{
		MapChampionTime ();
		MapPoint ();
		MapSpeedArrow ();
		MapGunNumber ();
		MapFuleArrow ();
		MapBoostArrow ();
		ShowTextCtrl ();
		DealCarSpeed ();
		if (Main.GetSingle ().gameRunctrl.gameState == GameRunCtrl.gameover) {
			// Once the car has nearly stopped with no fuel, the matching menu is scheduled;
			// setting fuel to 1 then fails this test, so it is scheduled only once.
			if (car.rigidbody2D.velocity.magnitude < 0.5f && car.fuel <= 0) {
				if (Main.GetSingle ().mode == Main.STORY || Main.GetSingle ().mode == Main.ENDLESS) {
					Main.GetSingle ().timeManager.AddDelayFunction ("Show", Main.GetSingle ().gameRunctrl.gameRunUi.attackMenu.gameObject, 3);
				}
				if (Main.GetSingle ().mode == Main.CHAMPIONSHIP) {
					Main.GetSingle ().timeManager.AddDelayFunction ("Show", Main.GetSingle ().gameRunctrl.gameRunUi.losemenu.gameObject, 3);
				}
				car.fuel = 1;
			}
		}
	}
}
