/*
 * Sets up the map scene. Awake registers it with Main. Start then picks the header for the mode,
 * sets the level preview sprites and writes sale-offer prefs. With useAnimate, earlier routes and
 * seals are drawn at once while the newest seal fades in and the current route is shown after a
 * delay; otherwise the routes are drawn instantly. Update spins the hole each frame and, in
 * championship mode, reads championlevel to update the point, the previews and the best time. The
 * garage button opens a minigame once each at levels 2, 4 and 6.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
public class MapCtrl : MonoBehaviour {
	
	public EasyFontTextMesh levelNameText;
	public EasyFontTextMesh attackText;
	
	public Transform lan;
	public tk2dSprite levelview;
	public tk2dSprite levelcarview;
	/// <summary>
	/// Entry i is the seal for finished level i; ShowSeal makes a prefix of the entries opaque.
	/// </summary>
	public tk2dSprite[] seal;
	public string[] levelName;
	
	/// <summary>
	/// Indexed by level number in LoadLevel and ShowPoint, so the level used must be below Count.
	/// </summary>
	public List<LineData> levels = new List<LineData>();
	
	public tk2dSprite magichole;
	
	public tk2dButton menuButton;
	public tk2dButton gerageButton;
	
	void Awake()
	{
		Main.GetSingle().mapCtrl = this;
	}
	
	// Use this for initialization
	void Start () {
		
		Main.GetSingle().PlayMyMusic("music",1);
		
		menuButton.ButtonPressedEvent += OnMenu;
		gerageButton.ButtonPressedEvent += OnGerade;
		
		// Sprite names come from the 1-based level, e.g. nowLevel 0 gives "l1" and "l1c".
		levelview.SetSprite("l" + (Main.GetSingle().nowLevel + 1));
		levelcarview.SetSprite("l" + (Main.GetSingle().nowLevel + 1) + "c");
		if (Main.GetSingle().mode == Main.STORY||Main.GetSingle().mode == Main.ENDLESS)
		{
			levelcarview.transform.localScale = new Vector3(0, 0, 0);
			attackText.Text = "Attack" + Main.GetSingle().attack;
		}

		if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
		{
			levelcarview.transform.localScale = new Vector3(1, 1, 1);
			attackText.Text = "Championship";
		}
		
		if (Main.GetSingle().mode == Main.STORY||Main.GetSingle().mode == Main.ENDLESS)
		{

			
			if (Main.GetSingle().useAnimate)
			{
               
				var mixt = new Dictionary<string, string>();

                string timertxt = Main.ReturnDateS(GetUnixTime() - PlayerPrefs.GetInt("saletime"));

                #region new offers
                // Levels 1 to 7 each set a sale window ending 600 seconds after now, in Unix
                // seconds, with its own coin amount; other levels leave these prefs as they were.
                if (Main.GetSingle().nowLevel == 1)
                {
					PlayerPrefs.SetInt("saletime", GetUnixTime() + 600);
					PlayerPrefs.SetString("salecostvan", "4.99");
					PlayerPrefs.SetString("salecost", "1.99");
					PlayerPrefs.SetInt("salecoins", 7500);
					PlayerPrefs.SetString("offerid", "offer");
				}

                if (Main.GetSingle().nowLevel == 2)
                {
					PlayerPrefs.SetInt("saletime", GetUnixTime() + 600);
					PlayerPrefs.SetString("salecostvan", "4.99");
					PlayerPrefs.SetString("salecost", "1.99");
					PlayerPrefs.SetInt("salecoins", 12500);
					PlayerPrefs.SetString("offerid", "offer");
				}

                if (Main.GetSingle().nowLevel == 3)
                {
					PlayerPrefs.SetInt("saletime", GetUnixTime() + 600);
					PlayerPrefs.SetString("salecostvan", "4.99");
					PlayerPrefs.SetString("salecost", "1.99");
					PlayerPrefs.SetInt("salecoins", 50000);
					PlayerPrefs.SetString("offerid", "offer");
				}

                if (Main.GetSingle().nowLevel == 4)
                {
					PlayerPrefs.SetInt("saletime", GetUnixTime() + 600);
					PlayerPrefs.SetString("salecostvan", "4.99");
					PlayerPrefs.SetString("salecost", "1.99");
					PlayerPrefs.SetInt("salecoins", 750000);
					PlayerPrefs.SetString("offerid", "offer");
				}

                if (Main.GetSingle().nowLevel == 5)
                {
					PlayerPrefs.SetInt("saletime", GetUnixTime() + 600);
					PlayerPrefs.SetString("salecostvan", "4.99");
					PlayerPrefs.SetString("salecost", "1.99");
					PlayerPrefs.SetInt("salecoins", 5000000);
					PlayerPrefs.SetString("offerid", "offer");
				}

                if (Main.GetSingle().nowLevel == 6)
                {
					PlayerPrefs.SetInt("saletime", GetUnixTime() + 600);
					PlayerPrefs.SetString("salecostvan", "4.99");
					PlayerPrefs.SetString("salecost", "1.99");
					PlayerPrefs.SetInt("salecoins", 12500000);
					PlayerPrefs.SetString("offerid", "offer");
				}

                if (Main.GetSingle().nowLevel == 7)
                {
					PlayerPrefs.SetInt("saletime", GetUnixTime() + 600);
					PlayerPrefs.SetString("salecostvan", "4.99");
					PlayerPrefs.SetString("salecost", "1.99");
					PlayerPrefs.SetInt("salecoins", 50000000);
					PlayerPrefs.SetString("offerid", "offer");
				}
                #endregion

                levelNameText.Text = levelName[Main.GetSingle().nowLevel];
				
				// The buttons start at outer positions; ShowLan tweens them inward after the last
				// point of the current route starts.
				gerageButton.gameObject.transform.position = new Vector3(24, -10.18738f, 0);
				menuButton.gameObject.transform.position = new Vector3(-22.99671f, -10.18738f, 0);
				
				LoadLevel(Main.GetSingle().nowLevel);
				// Seals are shown up to the one before the newest, so the newest can fade in
				// below; nowLevel 0 gives 0, and every seal stays transparent.
				ShowSeal(Main.GetSingle().nowLevel - 1);
				ShowPoint(Main.GetSingle().nowLevel);
				
				if (Main.GetSingle().nowLevel > 0)
				{
					// The newest seal starts red and invisible, shakes, then fades to white over 1
					// s after a 1 s delay, with PlayMagic playing its sound when the fade starts.
					seal[Main.GetSingle().nowLevel - 1].color = new Color(1, 0, 0, 0);
					iTween.ShakePosition(seal[Main.GetSingle().nowLevel - 1].gameObject, iTween.Hash("x", 1,"y", 1, "time",1,"delay",1));
					HOTween.To(seal[Main.GetSingle().nowLevel - 1], 1, new TweenParms().Prop("color", new Color(1, 1, 1, 1)).Ease(EaseType.Linear).OnStart(PlayMagic).Delay(1));
					// The delay of 3 here, against 1 when there is no seal, leaves room for the
					// seal's 1 s delay plus 1 s fade.
					Main.GetSingle().timeManager.AddDelayFunction("Show",levels[Main.GetSingle().nowLevel].gameObject,3);	
				}
				else
				{
					Main.GetSingle().timeManager.AddDelayFunction("Show",levels[Main.GetSingle().nowLevel].gameObject,1);		
				}
			}
			else
			{
				ShowPoint(Main.GetSingle().nowLevel);
				
				levelNameText.Text = levelName[Main.GetSingle().nowLevel];
				
				// Without animation, routes 0 to nowLevel appear at once and every earlier seal is
				// opaque.
				LoadLevel(Main.GetSingle().nowLevel + 1);
				ShowSeal(Main.GetSingle().nowLevel);
				
			}
		}

		if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
		{
			// Championship shows every route below index 8 and hides the hole.
			LoadLevel(8);
			
			levelNameText.Text = levelName[Main.GetSingle().nowLevel];
			GameObject.Find("hole").transform.localScale = new Vector3(0, 0, 0);
			
		}
		
	}

	/// <summary>
	/// Ticks since the parsed 1970 date, divided by TicksPerSecond and truncated; e.g. 100,000,000
	/// ticks give 10 seconds.
	/// </summary>
	static int GetUnixTime()
    {
        var seconds = (DateTime.UtcNow.Ticks - DateTime.Parse("01/01/1970 00:00:00").Ticks);
        seconds /= TimeSpan.TicksPerSecond;
        return (int)seconds;
    }
	
	public void ShowLan()
	{
		HOTween.To(menuButton.transform, 1, new TweenParms().Prop("localPosition", new Vector3(-16.53776f, -10.18738f, 0)).Ease(EaseType.EaseOutExpo));
		HOTween.To(gerageButton.transform, 1, new TweenParms().Prop("localPosition", new Vector3(15.79872f, -10.18738f, 0)).Ease(EaseType.EaseOutExpo));
	}
	
	
	void PlayMagic()
	{
		Main.GetSingle().PlaySoundEffect("showseal",1,1,0,0);
	}
	
	/// <summary>
	/// e.g. level 2 makes seals 0 and 1 opaque and the rest alpha 0.
	/// </summary>
	void ShowSeal(int level)
	{
		for(int i=0;i<seal.Length;i++)
		{
			if (i<level)
				seal[i].color = new Color(1, 1, 1, 1);
			else
				seal[i].color = new Color(1, 1, 1, 0);
		}
	}
	
	/// <summary>
	/// Every point is reset to black, then the one at level is lit; level must be a valid index.
	/// </summary>
	void ShowPoint(int level)
	{
		foreach(LineData l in levels)
		{
			l.button.GetComponent<tk2dSprite>().SetSprite("pointblack");
		}
		
		levels[level].button.GetComponent<tk2dSprite>().SetSprite("point");
	}

	/// <summary>
	/// Routes below level appear at full scale without animation and the rest scale to zero, e.g.
	/// level 3 shows 0, 1 and 2.
	/// </summary>
	void LoadLevel(int level)
	{
		for(int i=0;i<levels.Count;i++)
		{
			if(i < level)
			{
				levels[i].ShowWithoutAni();
			}
			else
			{
				levels[i].Hide();
			}
		}
	}
	
	void OnGerade(tk2dButton evt)
	{
		// Each minigame runs once: its flag is saved before the scene change, so later presses at
		// that level go to carselect.
		if (Main.GetSingle().nowLevel == 2 && !ES2.Exists("story.txt?tag=minigame" + Main.GetSingle().nowLevel))
		{
			ES2.Save(true,"story.txt?tag=minigame" + Main.GetSingle().nowLevel);
			SceneChange.ChangeScene("minigame1");
		}
		else if (Main.GetSingle().nowLevel == 4 && !ES2.Exists("story.txt?tag=minigame" + Main.GetSingle().nowLevel))
		{
			ES2.Save(true,"story.txt?tag=minigame" + Main.GetSingle().nowLevel);
			SceneChange.ChangeScene("minigame2");
		}
		else if (Main.GetSingle().nowLevel == 6 && !ES2.Exists("story.txt?tag=minigame" + Main.GetSingle().nowLevel))
		{
			ES2.Save(true,"story.txt?tag=minigame" + Main.GetSingle().nowLevel);
			SceneChange.ChangeScene("minigame3");
		}
		else
			SceneChange.ChangeScene("carselect");
	}
	
	
	void OnMenu(tk2dButton evt)
	{
		SceneChange.ChangeScene("gamestart");
	}
	
	// Update is called once per frame
	void Update () {
		
		magichole.transform.Rotate(0, 0, 10 * Time.deltaTime);
		
		// Polled every frame so a championlevel set by LineData.OnLevel shows at once.
		if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
		{
			ShowPoint(Main.GetSingle().championlevel);
			
			levelview.SetSprite("l" + (Main.GetSingle().championlevel + 1));
			levelcarview.SetSprite("l" + (Main.GetSingle().championlevel + 1) + "c");
			
			// The best time is stored per level under its own cptime key; a missing key shows NO
			// RECORD.
			if(ES2.Exists("cp.txt?tag=cptime" + Main.GetSingle().championlevel)) {
				levelNameText.Text = "You Time:\n" + Main.ReturnTime(ES2.Load<float>("cp.txt?tag=cptime" + Main.GetSingle().championlevel)) + "s";
			} else {
				levelNameText.Text = "You Time:\n" + "NO RECORD";
			}
		}
	}
}
