/*
 * Lose screen. Show freezes game time and slides the panel in with a tween that ignores the time
 * scale. Retry reloads the current scene and back loads carselect, and both restore normal time
 * first.
 */
using UnityEngine;
using Holoville.HOTween;

public class LoseMenu : MonoBehaviour {

	public tk2dButton retryButton;
	public tk2dButton backButton;
	// Use this for initialization
	void  Start (){
		retryButton.ButtonPressedEvent+= OnPrees;
		backButton.ButtonPressedEvent+= Onback;
	}
	void  OnPrees ( tk2dButton evt  ){
		Time.timeScale=1;
		
	SceneChange.ChangeScene(Application.loadedLevelName);
	}
	void  Onback ( tk2dButton evt  ){
		Time.timeScale=1;
		
	SceneChange.ChangeScene("carselect");
	}
	public void Show(){
		Time.timeScale=0;
		transform.localPosition=new Vector3(0,25,0);
	 HOTween.To(transform,0.5f,new TweenParms().Prop("localPosition",new Vector3(0,0,0)).Ease(Holoville.HOTween.EaseType.EaseOutBack).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		
	}
}
