/*
 * Collectible that bobs upward until an object on layer 8 touches it while the game is running. It
 * then plays a fade-and-grow end tween and an eat sound, and refills either the car's boost or its
 * fuel to the RunnerCtrl maximum, depending on itemname.
 */
using UnityEngine;

public class EndLessItem1 : MonoBehaviour {
	public bool isOver=false;	
	public string itemname="nos";
	void  Start (){
		StartAnimat();		
	}

	void  EndAnimat (){
		// Stops the looping rise on the transform before the end tween fades and scales the
		// sprite.
		Holoville.HOTween.HOTween.Kill(transform);
		Holoville.HOTween.HOTween.To(GetComponent<tk2dSprite>(),1,new Holoville.HOTween.TweenParms().Prop("color",new Color(1,1,1,0f)).Prop("scale",new Vector3(2,2,2)).Delay(0.0f).UpdateType(Holoville.HOTween.UpdateType.Update).Ease(Holoville.HOTween.EaseType.EaseOutExpo));
	}
	void StartAnimat(){
		// An incremental loop of a relative 10-unit Y move keeps climbing each cycle instead of
		// returning to the start.
		Holoville.HOTween.HOTween.To(transform,1,new Holoville.HOTween.TweenParms().Prop("position",new Holoville.HOTween.Plugins.PlugVector3Y(10f,true),true).Delay(0.0f).UpdateType(Holoville.HOTween.UpdateType.Update).Loops(-1,Holoville.HOTween.LoopType.Incremental).Ease(Holoville.HOTween.EaseType.EaseInOutSine));
	}
	void  OnTriggerEnter2D ( Collider2D   other  ){
		
		// isOver makes the pickup count only once, so contacts during the fade-out are ignored.
		if(isOver){return ;}
		if(Main.GetSingle().gameRunctrl.gameState!=GameRunCtrl.run){return;}
		

		if(other.gameObject.layer==8){
			isOver=true;
			EndAnimat();
			Main.GetSingle().PlaySoundEffect2("eat");
			if(itemname=="nos"){
				Main.GetSingle().gameRunctrl.car.boostTime=GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>().carmaxboost;
			}
			
			if(itemname=="fuel"){
				Main.GetSingle().gameRunctrl.car.fuel=GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>().carmaxfuel;
			}
		
		}
		
	}
}
