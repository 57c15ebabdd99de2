/*
 * Level win panel. StartShow pans the camera to the end marker and then calls Show, which shows
 * ads, pays the run's reward, pauses time and slides the panel in. OK advances nowLevel, saves,
 * and loads the map, or loads missoncomplete once nowLevel reaches 8.
 */
using UnityEngine;
using Holoville.HOTween;

public class WinMenu : MonoBehaviour {
	public tk2dButton okButton;
	public EasyFontTextMesh text;
	public Transform[] picList;
	
	public void  StartShow (){
		Vector3 position=Main.GetSingle().gameRunctrl.end.position;
		HOTween.To(Main.GetSingle().gameRunctrl.carCamera.tkcamera.transform,2,new TweenParms().Prop("position",new Vector3(position.x,position.y,Main.GetSingle().gameRunctrl.carCamera.tkcamera.transform.position.z)).Ease(Holoville.HOTween.EaseType.Linear).Delay(3).OnComplete(Show));
		// The OK handler is attached here, so the button responds only after StartShow has run.
		okButton.ButtonPressedEvent+=OnOk;
	}
	public void  Show (){
		Instantiate(Resources.Load("housead"));
		Main.GetSingle().showads();
		// The reward is distance times distanMoney divided by 4, plus monsterKill, cast to int.
		// Example: distance 1000 at rate 2 with 30 kills gives 500+30 = 530.
		Main.GetSingle().AddMoney((int)(Main.GetSingle().gameRunctrl.gameRunUi.distan*Main.GetSingle().gameRunctrl.distanMoney/4.0f+Main.GetSingle().gameRunctrl.monsterKill));
		Time.timeScale=0;
		transform.localPosition=new Vector3(0,25,0);
		HOTween.To(transform,0.5f,new TweenParms().Prop("localPosition",new Vector3(0,0,0)).Ease(Holoville.HOTween.EaseType.EaseOutBack).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate));
		for(int i=0;i<picList.Length;i++){
			// Pictures past the current level index are hidden; with nowLevel 2, entries 3 onward
			// get zero scale.
			if(i>Main.GetSingle().nowLevel){
				picList[i].localScale= new Vector3(0,0,0);
			}
		}
		text.Text= "Distance:$"+Main.ReturnMoneytxt((int)(Main.GetSingle().gameRunctrl.gameRunUi.distan*Main.GetSingle().gameRunctrl.distanMoney/4.0f))+"\nMonsters Kill:$"+Main.ReturnMoneytxt(Main.GetSingle().gameRunctrl.monsterKill)+"\nTotal Cash:$"+Main.ReturnMoneytxt((int)(Main.GetSingle().gameRunctrl.gameRunUi.distan*Main.GetSingle().gameRunctrl.distanMoney/4.0f+Main.GetSingle().gameRunctrl.monsterKill));
	}
	void  OnOk ( tk2dButton evt  ){
		Main.GetSingle().nowLevel++;
		Main.GetSingle().useAnimate=true;
		Main.GetSingle().Save();
		Time.timeScale=1;
		if(Main.GetSingle().nowLevel>=8){
			SceneChange.ChangeScene("missoncomplete");
		}else{
			SceneChange.ChangeScene("map");
		}
		
	}

}
