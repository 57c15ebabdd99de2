/*
 * Drives the look of one car tile through HOTween color and scale tweens. SetLock, SetActive,
 * SetNoActive and SetUnLock first kill the tweens on the shared sprites and text, so only one
 * state animates at a time. Each of them records the outline color that a press release returns
 * to. Presses on the background button flash the outline red, and release tweens it back to that
 * recorded color. SetImage and SetLevel fill in the car sprite and level markers separately from
 * the state methods.
 */
using UnityEngine;

public class CarModule : MonoBehaviour 
{
	public tk2dSlicedSprite bg;
	public tk2dSlicedSprite outline;
	public tk2dSlicedSprite title;
	public EasyFontTextMesh titleText;
	public tk2dSprite image;
	public tk2dSprite imageShadow;
	public EasyFontTextMesh infoText;
	public EasyFontTextMesh needMoneyText;
	public EasyFontTextMesh lockMoneyText;
	public tk2dSprite[] levels;
	public tk2dSprite suo;
	public Transform uptran;
	public tk2dButton cancelButton;
	/// <summary>
	/// UpEvent tweens back to this outline color; each state method overwrites it, so a press after
	/// a state change returns to the new state's outline.
	/// </summary>
	[HideInInspector]public Color oldOutLineColor;

	void Start ()
	{
		// Sprite scale is reset to 1 because SetImage shrinks through the transform instead, so
		// the two factors don't multiply.
		image.scale = new Vector3(1,1,1);
		imageShadow.scale = new Vector3(1,1,1);
		// Zero scale hides the cancel button without disabling it.
		cancelButton.transform.localScale = new Vector3(0,0,0) ;
		// Only x changes, which centers the lock icon horizontally in the tile.
		suo.transform.localPosition = new Vector3(0,suo.transform.localPosition.y,suo.transform.localPosition.z);
		// Captures the outline color set in the scene, before any state method has run.
		oldOutLineColor = outline.color ;

		bg.GetComponent<tk2dButton>().ButtonDownEvent += DownEvent;
		bg.GetComponent<tk2dButton>().ButtonUpEvent += UpEvent;
		// The shadow shows the same sprite as the image, drawn opaque black.
		imageShadow.color = new Color(0,0,0,1);
	}

	public void SetImage(tk2dSpriteCollectionData data,string spriteName,float size = 5)
	{
		image.SetSprite(data,spriteName);
		imageShadow.SetSprite(data,spriteName);
		// Oversized sprites are scaled down and never enlarged. With size 5 and an untrimmed width
		// of 10, v is 0.5; a width of 4 leaves the scale as it is. Image and shadow share the
		// factor so they stay aligned.
		if(size < image.CurrentSprite.GetUntrimmedBounds().size.x)
		{
			float v = size / image.CurrentSprite.GetUntrimmedBounds().size.x ;
			image.transform.localScale = new Vector3(v,v,1);
			imageShadow.transform.localScale = new Vector3(v,v,1);
		}

	}

	public void SetLevel(int level)
	{
		for(int i = 0 ; i < levels.Length ; i++)
		{
			// Markers 0 through level turn white and the rest black; level 2 with five markers
			// lights three. A negative level darkens all of them.
			if(i<=level)
				levels[i].color = new Color(1,1,1,1);
			else
				levels[i].color = new Color(0,0,0,1);
		}
	}

	void DownEvent(tk2dButton evt)
	{
		// Killing first stops an unfinished release tween or a looping highlight from competing
		// with the red flash.
		Holoville.HOTween.HOTween.Kill(outline);
		Holoville.HOTween.HOTween.To(outline,0.1f,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(255,0,0,255)));
	}

	void UpEvent(tk2dButton evt)
	{
		Holoville.HOTween.HOTween.Kill(outline);
		Holoville.HOTween.HOTween.To(outline,0.1f,new Holoville.HOTween.TweenParms().Prop("color",oldOutLineColor));
	}
	
	
	public void SetLock()
	{
		// Every target is cleared first because SetOutLineLightColor leaves endless loops running
		// on outline and title.
		Holoville.HOTween.HOTween.Kill(bg);
		Holoville.HOTween.HOTween.Kill(outline);
		Holoville.HOTween.HOTween.Kill(title);
		Holoville.HOTween.HOTween.Kill(suo.transform);
		Holoville.HOTween.HOTween.Kill(titleText);
		Holoville.HOTween.HOTween.Kill(titleText);

		// Values are set directly, without tweens, so the locked look appears at once. The lock
		// icon shows at full scale and uptran is hidden.
		bg.color = new Color(0,0,0,0);
		outline.color = ReturnColor(150,150,150,255);
		title.color = ReturnColor(255,134,0,0);
		titleText.Text = "Tap to Buy";
		titleText.FontColorTop = new Color(1,1,1,1);
		titleText.FontColorBottom = new Color(1,1,1,1);
		suo.color = new Color(1,1,1,1);
		suo.transform.localScale = new Vector3(1,1,1);
		uptran.localScale = new Vector3(0,0,0);
		infoText.Text = string.Empty;
		lockMoneyText.Text = string.Empty ;
		needMoneyText.Text = string.Empty ;
		// Stored after the grey outline is assigned, so a release restores grey.
		oldOutLineColor = outline.color ;
	}

	public void SetOutLineLightColor()
	{
		// Only STORY and ENDLESS tiles pulse; in other modes the call changes nothing.
		if(Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.ENDLESS)
		{
			Holoville.HOTween.HOTween.Kill(outline);
			Holoville.HOTween.HOTween.Kill(title);
			outline.color = ReturnColor(150,150,150,255);
		// The title starts at alpha 100, and the yoyo loop (-1 means endless) swings it to 255 and
		// back every 0.5 seconds while the outline swings between grey and white.
		title.color = ReturnColor(255,135,6,100);
		
		Holoville.HOTween.HOTween.To(title,0.5f,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(255,135,6,255)).
		                             Loops(-1,Holoville.HOTween.LoopType.YoyoInverse));
		
		Holoville.HOTween.HOTween.To(outline,0.5f,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(255,255,255,255)).
		                             Loops(-1,Holoville.HOTween.LoopType.YoyoInverse));
		}
	}
	
	public void SetActive(bool hasAnimate = false)
	{
		Holoville.HOTween.HOTween.Kill(bg);
		Holoville.HOTween.HOTween.Kill(outline);
		Holoville.HOTween.HOTween.Kill(title);
		Holoville.HOTween.HOTween.Kill(suo.transform);
		Holoville.HOTween.HOTween.Kill(titleText);
		Holoville.HOTween.HOTween.Kill(titleText);
		
		// Both branches aim at the same colors. hasAnimate only chooses between 0.5-second fades
		// and zero-duration tweens that land on the target at once.
		if(hasAnimate)
		{
			Holoville.HOTween.HOTween.To(bg,0.5f,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(0,0,0,85)));
			Holoville.HOTween.HOTween.To(outline,0.5f,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(255,255,255,255)));
			Holoville.HOTween.HOTween.To(title,0.5f,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(255,135,0,204)));

			// The lock icon shrinks to zero over zero seconds in either branch, so it vanishes
			// immediately.
			Holoville.HOTween.HOTween.To(suo.transform,0f,new Holoville.HOTween.TweenParms().Prop("localScale",new Vector3(0,0,0)).
			                             Ease(Holoville.HOTween.EaseType.EaseInBack));

			
			// Active tiles get grey title text.
			Holoville.HOTween.HOTween.To(titleText,0.5f,new Holoville.HOTween.TweenParms().Prop("FontColorTop",ReturnColor(150,150,150,255)));
			Holoville.HOTween.HOTween.To(titleText,0.5f,new Holoville.HOTween.TweenParms().Prop("FontColorBottom",ReturnColor(150,150,150,255)));
		}
		else
		{
			Holoville.HOTween.HOTween.To(bg,0,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(0,0,0,85)));
			Holoville.HOTween.HOTween.To(outline,0,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(255,255,255,255)));
			Holoville.HOTween.HOTween.To(title,0,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(255,135,0,204)));
			
			Holoville.HOTween.HOTween.To(suo.transform,0,new Holoville.HOTween.TweenParms().Prop("localScale",new Vector3(0,0,0)).
			                             Ease(Holoville.HOTween.EaseType.EaseInBack));
			
			
			Holoville.HOTween.HOTween.To(titleText,0,new Holoville.HOTween.TweenParms().Prop("FontColorTop",ReturnColor(150,150,150,255)));
			Holoville.HOTween.HOTween.To(titleText,0,new Holoville.HOTween.TweenParms().Prop("FontColorBottom",ReturnColor(150,150,150,255)));
		}
		
		oldOutLineColor = ReturnColor(255,255,255,255);
	}
	
	public void SetNoActive(bool hasAnimate = false)
	{
		Holoville.HOTween.HOTween.Kill(bg);
		Holoville.HOTween.HOTween.Kill(outline);
		Holoville.HOTween.HOTween.Kill(title);
		Holoville.HOTween.HOTween.Kill(suo.transform);
		Holoville.HOTween.HOTween.Kill(titleText);
		Holoville.HOTween.HOTween.Kill(titleText);
		
		Holoville.HOTween.HOTween.To(suo.transform,0f,new Holoville.HOTween.TweenParms().Prop("localScale",new Vector3(0,0,0)).
		                             Ease(Holoville.HOTween.EaseType.EaseInBack));

		// Inactive tiles get a darker background (alpha 175 against 85 for active ones), a grey
		// outline and a half-transparent title.
		Holoville.HOTween.HOTween.To(bg,0.5f,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(0,0,0,175)));
		Holoville.HOTween.HOTween.To(outline,0.5f,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(150,150,150,255)));
		Holoville.HOTween.HOTween.To(title,0.5f,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(255,135,0,100)));
		
		
		Holoville.HOTween.HOTween.To(titleText,0.5f,new Holoville.HOTween.TweenParms().Prop("FontColorTop",ReturnColor(255,255,255,255)));
		Holoville.HOTween.HOTween.To(titleText,0.5f,new Holoville.HOTween.TweenParms().Prop("FontColorBottom",ReturnColor(255,255,255,255)));
		// A release then returns to grey, matching the outline target above.
		oldOutLineColor = ReturnColor(150,150,150,255);
	}
				
	public void SetUnLock(bool hasAnimate = false)
	{
		Holoville.HOTween.HOTween.Kill(bg);
		Holoville.HOTween.HOTween.Kill(outline);
		Holoville.HOTween.HOTween.Kill(title);
		Holoville.HOTween.HOTween.Kill(suo.transform);
		Holoville.HOTween.HOTween.Kill(titleText);
		Holoville.HOTween.HOTween.Kill(titleText);

		// Same targets as SetActive, except that the non-animated path turns the title text white
		// instead of grey.
		if(hasAnimate)
		{
			Holoville.HOTween.HOTween.To(bg,0.5f,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(0,0,0,85)));
			Holoville.HOTween.HOTween.To(outline,0.5f,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(255,255,255,255)));
			Holoville.HOTween.HOTween.To(title,0.5f,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(255,135,0,204)));

			Holoville.HOTween.HOTween.To(suo.transform,0f,new Holoville.HOTween.TweenParms().Prop("localScale",new Vector3(0,0,0)).
			                             Ease(Holoville.HOTween.EaseType.EaseInBack));

			
			Holoville.HOTween.HOTween.To(titleText,0.5f,new Holoville.HOTween.TweenParms().Prop("FontColorTop",ReturnColor(150,150,150,255)));
			Holoville.HOTween.HOTween.To(titleText,0.5f,new Holoville.HOTween.TweenParms().Prop("FontColorBottom",ReturnColor(150,150,150,255)));
		}
		else
		{
			Holoville.HOTween.HOTween.To(bg,0,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(0,0,0,85)));
			Holoville.HOTween.HOTween.To(outline,0,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(255,255,255,255)));
			Holoville.HOTween.HOTween.To(title,0,new Holoville.HOTween.TweenParms().Prop("color",ReturnColor(255,135,0,204)));

			Holoville.HOTween.HOTween.To(suo.transform,0,new Holoville.HOTween.TweenParms().Prop("localScale",new Vector3(0,0,0)).
			                             Ease(Holoville.HOTween.EaseType.EaseInBack));
			
			
			Holoville.HOTween.HOTween.To(titleText,0,new Holoville.HOTween.TweenParms().Prop("FontColorTop",ReturnColor(255,255,255,255)));
			Holoville.HOTween.HOTween.To(titleText,0,new Holoville.HOTween.TweenParms().Prop("FontColorBottom",ReturnColor(255,255,255,255)));
		}

		oldOutLineColor = ReturnColor(255,255,255,255);
	}

	
	
	

	// Color Set Component function 
	public Color ReturnColor(int r , int g, int b, int a)
	{
		// Converts 0–255 channels to Unity's 0–1 floats; ReturnColor(255,135,0,204) gives roughly
		// (1, 0.53, 0, 0.8). Values outside 0–255 are passed through unclamped.
		return new Color(r/255.0f,g/255.0f,b/255.0f,a/255.0f);
	}
	
}
