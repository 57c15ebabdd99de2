/*
 * Championship finish panel. StartShow waits three seconds, pans the race camera to the end marker
 * over two seconds, then calls Show. Show compares the run's championtime with the best time
 * stored by ES2 under a tag per championship level. It saves the new time and shows the record
 * badge when the time is lower or no record exists, then pauses time and slides the panel in.
 * Retry and back restore normal time before changing scene.
 */
using UnityEngine;
using Holoville.HOTween;

public class RaceComplete : MonoBehaviour {
	public tk2dButton retryButton;
	public tk2dButton backButton;
	public Transform newrecord;
	public EasyFontTextMesh info;
	// Use this for initialization
	void  Start (){
		retryButton.ButtonPressedEvent+= OnPrees;
		backButton.ButtonPressedEvent+= Onback;
		
		// The new-record badge stays at zero scale until Show reveals it.
		newrecord.localScale=new Vector3(0,0,0);
	}
	public void  StartShow (){
		Vector3 position=Main.GetSingle().gameRunctrl.end.position;
		HOTween.To(Main.GetSingle().gameRunctrl.carCamera.tkcamera.transform,2,new TweenParms().Prop("position",new Vector3(position.x,position.y,Main.GetSingle().gameRunctrl.carCamera.tkcamera.transform.position.z)).Ease(Holoville.HOTween.EaseType.Linear).Delay(3).OnComplete(Show));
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
		
		if(ES2.Exists("cp.txt?tag=cptime"+Main.GetSingle().championlevel)){
			info.Text="Old Record:"+Main.ReturnTime(ES2.Load<float>("cp.txt?tag=cptime"+Main.GetSingle().championlevel))+"\nNew Time:"+Main.ReturnTime(Main.GetSingle().gameRunctrl.gameRunUi.championtime);

			// Lower is better: a stored 62.5 against a run of 58.0 saves 58.0, while an equal time
			// is not a new record.
			if(ES2.Load<float>("cp.txt?tag=cptime"+Main.GetSingle().championlevel)>Main.GetSingle().gameRunctrl.gameRunUi.championtime){
				
				newrecord.localScale=new Vector3(1,1,1);
				ES2.Save(Main.GetSingle().gameRunctrl.gameRunUi.championtime,"cp.txt?tag=cptime"+Main.GetSingle().championlevel);
				
				
			}
		}else{
			
			newrecord.localScale=new Vector3(1,1,1);
			info.Text="Old Record:not set"+"\nNew Time:"+Main.ReturnTime(Main.GetSingle().gameRunctrl.gameRunUi.championtime);
			ES2.Save(Main.GetSingle().gameRunctrl.gameRunUi.championtime,"cp.txt?tag=cptime"+Main.GetSingle().championlevel);
		}
		
		
		
		Time.timeScale=0;
		transform.localPosition=new Vector3(0,25,0);
	 HOTween.To(transform,0.5f,new TweenParms().Prop("localPosition",new Vector3(0,0,0)).Ease(Holoville.HOTween.EaseType.EaseOutBack).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		
	}

}
