/*
 * Popup for a car the player can't afford. Show spawns it only in STORY mode, and Start scales it
 * in before the camera. Yes opens the shop through the selector; no closes the popup.
 */
using UnityEngine;

public class NeedMoreCash : MonoBehaviour 
{
	public tk2dButton yes;
	public tk2dButton no;

	public static void Show()
	{
		
		if(Main.GetSingle().mode == Main.STORY)
		{
		Instantiate(Resources.Load("needcash"));
		}
	}

	void Start()
	{
		Vector3 vec = Camera.main.gameObject.transform.position ;
		// z = -5 keeps the camera's x and y but puts the popup in front of the scene.
		vec.z = -5;
		transform.localScale = new Vector3(0,0,0);
		Holoville.HOTween.HOTween.To(transform,0.5f,new Holoville.HOTween.TweenParms().
		                             Prop("localScale",new Vector3(1,1,1)).
		                             Ease(Holoville.HOTween.EaseType.EaseOutExpo));
		
		transform.position = vec;
		yes.ButtonPressedEvent += OnYes;
		no.ButtonPressedEvent += OnNo ;
	}
	
	void OnYes(tk2dButton evt)
	{
		Main.GetSingle().carselect.OnShop(null);
	}
	
	void OnNo(tk2dButton evt)
	{
		Destroy(this.gameObject);
	}
}
