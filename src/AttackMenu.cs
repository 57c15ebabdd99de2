using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Summary of a story or endless run that ended out of gas or speed: pays for the attempt, keeps the
/// level's best distance and goes back to the garage.
/// </summary>
public class AttackMenu : MonoBehaviour {
	public tk2dButton okButton;
	public EasyFontTextMesh text;

	void Start()
	{
		okButton.ButtonPressedEvent += OnOk;
	}

	public void Show()
	{
		GameRunCtrl run = Main.GetSingle().gameRunctrl;
		int pay = 0;
		if (Main.GetSingle().mode == Main.STORY)
		{
			// Paid as the win menu pays: distance times distanMoney over 4, plus kills.
			pay = (int)(run.gameRunUi.distan * run.distanMoney / 4.0f + run.monsterKill);
			string tag = "story.txt?tag=" + Application.loadedLevelName + "maxdistance";
			// GameRunCtrl.Start writes this tag on the level's first run.
			if (ES2.Load<float>(tag) < run.gameRunUi.distan)
			{
				ES2.Save(run.gameRunUi.distan, tag);
			}
		}
		if (Main.GetSingle().mode == Main.ENDLESS)
		{
			pay = GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>().ReturnMoney();
		}
		Main.GetSingle().AddMoney(pay);
		Main.GetSingle().showads();
		text.Text = "Attack " + Main.GetSingle().attack + "\nTotal Cash:$" + Main.ReturnMoneytxt(pay);

		// Paused like the lose menu; the slide-in runs on real time.
		Time.timeScale = 0;
		transform.localPosition = new Vector3(0, 25, 0);
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}

	void OnOk(tk2dButton evt)
	{
		Time.timeScale = 1;
		if (Main.GetSingle().mode != Main.ENDLESS)
			SceneChange.ChangeScene("carselect");
		else
			SceneChange.ChangeScene("carselectendless");
	}
}
