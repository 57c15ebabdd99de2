/*
 * Shows the how-to-play panel once. Each frame Update checks a saved flag; the first time it is
 * missing, it saves the flag, sets the game state to howtoplay and slides the panel in. OK sets
 * the state back to ready and slides the panel up.
 */
using UnityEngine;
using Holoville.HOTween;

public class HowToPlay : MonoBehaviour {

	public tk2dButton okbutton;
	
	// Use this for initialization
	void Start () {
		okbutton.ButtonPressedEvent += OnOk;
	}
	
	void Update()
	{
		if(!ES2.Exists("story.txt?tag=leanplay")) {
			ES2.Save(true,"story.txt?tag=leanplay");
			Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.howtoplay);
			Show();
		}
	}
	
	void OnOk(tk2dButton evt)
	{
		Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.ready);
		// Time-scale-independent updating keeps this tween off Time.timeScale.
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0,25,0)).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}
	
	public void Show()
	{
		transform.localPosition = new Vector3(0,25,0);
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0,0,0)).Ease(EaseType.EaseOutBack).Delay(0.5f));
	}
	
}
