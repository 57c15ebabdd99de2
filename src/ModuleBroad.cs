/*
 * Slide-up board that holds the CarModule choices. Show does nothing for a locked car; otherwise
 * it raises the board from below, darkens a backdrop and lifts the main car-select view. Hide,
 * which the OK button also calls, reverses this, and when its tween completes HideOver parks the
 * board far off-screen.
 */
using UnityEngine;
using Holoville.HOTween;

public class ModuleBroad : MonoBehaviour {
	public CarModule[] list;
	public tk2dSlicedSprite blackBg;
	public Transform board;
	public tk2dButton okButton;
	// Use this for initialization
	void  Start (){
		okButton.ButtonDownEvent+=OnOk;
	}
	void  OnOk ( tk2dButton evt  ){
		
		this.Hide();
		
	}
	public void  Hide (){
		
		// Killing the running tweens first keeps a Show still in progress from fighting the hide.
		HOTween.Kill(blackBg);
		HOTween.Kill(board);
		
		Main.GetSingle().PlaySoundEffect("hide",1,1,0,0);
		
		HOTween.To(blackBg,0.6f,new TweenParms().Prop("color", new Color (0,0,0,0)));
		Main.GetSingle().carselect.MainViewMove(new Vector3 (0,0,0),Holoville.HOTween.EaseType.EaseInBack);
		
		
		HOTween.To(transform,0.6f,new TweenParms().Prop("localPosition", new Vector3 (0,-25,-1)).Ease(Holoville.HOTween.EaseType.EaseInBack).OnComplete(HideOver));
	}
	public void  Show (){
		
		if(!Main.GetSingle().carselect.nowCar.isUnlock){
			return;
		}
		
		
		Main.GetSingle().PlaySoundEffect("show",1,1,0,0);
		
		transform.localPosition=new Vector3(0,-25,-1);
		blackBg.color=new Color(0,0,0,0);
		Main.GetSingle().carselect.MainViewMove(new Vector3 (0,25,0),Holoville.HOTween.EaseType.EaseOutBack);
		HOTween.To(blackBg,0.6f,new TweenParms().Prop("color", new Color (0,0,0,0.5f)));
		HOTween.To(transform,0.6f,new TweenParms().Prop("localPosition", new Vector3 (0,0,0)).Ease(Holoville.HOTween.EaseType.EaseOutBack));
	}
	public void  HideOver (){
		transform.localPosition=new Vector3(0,-1000,-1);
	}
}
