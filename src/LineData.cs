/*
 * Drives one route on the map. Show pops its points in one by one, 0.2 s apart. The tween for each
 * point starts Playeffect, which plays a sound with rising pitch and calls mapCtrl.ShowLan once
 * the last point has started. In championship mode its button sets championlevel.
 */
using UnityEngine;
using Holoville.HOTween;

public class LineData : MonoBehaviour 
{
	public tk2dButton button;
	public Transform[] point;
	public int level;
	
	int playtime = 0;
	
	// Use this for initialization
	void Start () 
	{
		
		
		if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
		{
			button.ButtonPressedEvent += OnLevel;
		}
	}
	
	public void Show()
	{
		for(int i=0;i<point.Length;i++)
		{
			HOTween.To(point[i], 0.5f, new TweenParms().Prop("localScale", new Vector3(1,1,1)).Ease(EaseType.EaseOutElastic).Delay(0 + i*0.2f).OnStart(Playeffect));	
		}
	}
	
	void OnLevel(tk2dButton evt)
	{
		Main.GetSingle().championlevel = level;
	}
	
	void Playeffect()
	{
		Main.GetSingle().PlaySoundEffect("move",1 + playtime*0.1f,1,0,0);
		playtime ++;
		// playtime never resets, so ShowLan fires only once, on this object's first full Show.
		if(playtime == point.Length) {
			Main.GetSingle().mapCtrl.ShowLan();
		}
	}
	
	public void Hide()
	{

		
		for(int i=0;i<point.Length;i++)
		{
			
			point[i].localScale = new Vector3(0,0,0);	
		}
	}
	
	public void ShowWithoutAni()
	{
		
		
		for(int i=0;i<point.Length;i++)
		{
			
			point[i].localScale = new Vector3(1,1,1);	
		}
	}
}
