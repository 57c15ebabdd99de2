/*
 * Runs the story ending: it shakes this object for five seconds with a shake sound, queues further
 * sounds, and sends an analytics event. It schedules Over, which stops the shake sound, and End,
 * which loads gamestart, through timeManager.
 */
using UnityEngine;

public class EndMovie : MonoBehaviour {



	// Use this for initialization
	void Start () {
		iTween.ShakePosition(gameObject,new Vector3(0.5f,0.5f,0),5);
		Main.GetSingle().PlaySoundEffect("shake",1,1,0,0);
		Main.GetSingle().timeManager.AddDelayFunction("Over",gameObject,5);
		Main.GetSingle().PlaySoundEffect("showmonstor",1,1,8,0);
		Main.GetSingle().PlaySoundEffect("end",1,1,9,0);
		Main.GetSingle().timeManager.AddDelayFunction("End",gameObject,8);

		Analytics.gua.sendEventHit ("StoryEnded", "1", null, -1);
	}
	
	void Over(){
		AudioController.Stop("shake");
	}
	void End(){
		Application.LoadLevel("gamestart");
	}

}
