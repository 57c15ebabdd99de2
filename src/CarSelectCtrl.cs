/*
 * Runs the car selection screen. It registers itself on the Main singleton, loads car data for the
 * current mode and slides a strip of cars 40 units per index, keeping nowIndex and nowCar in step.
 * STORY and ENDLESS use every car, saved in story.txt, with the shared money. CHAMPIONSHIP fixes
 * one car and a per-level money pool kept with ES2. Leaving the screen copies the chosen car into
 * Main and changes scene through SceneChange, naming SaveAllData. Update redraws the money label
 * and button visibility every frame.
 */
using UnityEngine;
using System.Collections;

public class CarSelectCtrl : MonoBehaviour 
{											  
	public tk2dButton rightButton;
	public tk2dButton leftButton;
	public tk2dButton mapButton;
	public tk2dButton goButton;
	public tk2dButton shopButton;
	public Transform carsTransform;
	public Transform mainView;	
	/// <summary>
	/// Positions in this array match nowIndex and Main.carid.
	/// </summary>
	public CarSelectSprite[] cars;
	public UpLevelSpriteCtrl[] upList;
	public int nowIndex = 0;
	public EasyFontTextMesh moneyText;
	public CarData nowCar;
	/// <summary>
	/// Both arrays are indexed by championlevel: this one picks the car, the next the starting
	/// money.
	/// </summary>
	public int[] championcaridlist;
	public int[] championmoneylise;
	/// <summary>
	/// Set once OnMap has requested a scene change; secloadcheck reads it.
	/// </summary>
	bool loaded;
	
	void Awake()
	{
		// CarLock and NeedMoreCash reach this screen through carselect, so this assignment must
		// happen before they use it.
		Main.GetSingle().carselect = this;
		Main.GetSingle().PlayMyMusic("music",2);
		
		if(Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.ENDLESS)
		{
			shopButton.ButtonPressedEvent += OnShop;

			for(int a = 0; a  < cars.Length; a++)
			{
				cars[a].cardata.LoadData("story.txt");
				cars[a].Init();
			}
			
			nowIndex = Main.GetSingle().carid;
			
			// A zero-duration tween places the strip at once; nowIndex 3 puts it at x = -120.
			Holoville.HOTween.HOTween.To(carsTransform,0,new Holoville.HOTween.TweenParms().
			                             Prop("localPosition",new Holoville.HOTween.Plugins.PlugVector3X(-nowIndex*40)).
			                             Ease(Holoville.HOTween.EaseType.EaseOutExpo));
			
			nowCar = cars[nowIndex].cardata;
		}
		
		if(Main.GetSingle().mode == Main.CHAMPIONSHIP)
		{
			// Zero scale hides the shop button and both arrows, so the championship car can't be
			// changed.
			shopButton.transform.localScale = new Vector3(0,0,0);
			leftButton.gameObject.transform.localScale = new Vector3(0,0,0);
			rightButton.gameObject.transform.localScale = new Vector3(0,0,0);
			nowIndex = championcaridlist[Main.GetSingle().championlevel];
			cars[nowIndex].cardata.CpLoadData();
			cars[nowIndex].Init();
			// Money is kept per championship level under a tag built from the level; level 1 uses
			// "cp.txt?tag=1money". The first visit seeds it from championmoneylise and saves it.
			if(!ES2.Exists("cp.txt?tag=" + Main.GetSingle().championlevel + "money"))
			{
				Main.GetSingle().money = championmoneylise[Main.GetSingle().championlevel];
				ES2.Save(Main.GetSingle().money,"cp.txt?tag=" + Main.GetSingle().championlevel + "money");
			}
			else
			{
				Main.GetSingle().money = ES2.Load<int>("cp.txt?tag=" + Main.GetSingle().championlevel + "money");
			}
			
			Holoville.HOTween.HOTween.To(carsTransform,0,new Holoville.HOTween.TweenParms().
			                             Prop("localPosition",new Holoville.HOTween.Plugins.PlugVector3X(-nowIndex*40)).
			                             Ease(Holoville.HOTween.EaseType.EaseOutExpo));
			
			nowCar = cars[nowIndex].cardata;
		}
		
		
		
		// Filled only when empty, so a car chosen earlier is kept.
		if(Main.GetSingle().nowcarData == null)
		{
			Main.GetSingle().nowcarData = nowCar;
		}
		
		FreshList();
		
	}

	public void OnShop(tk2dButton evt)
	{
		// Records the current scene name in Shop.oldscene before switching to the shop.
		Shop.oldscene = Application.loadedLevelName ;
		
		SceneChange.ChangeSceneWithFun("shop","SaveAllData",this.gameObject);

	}
	public void FreshList()
	{
		print("fresh list");
		for(int a = 0; a < upList.Length; a++)
		{		
			upList[a].Fresh();
		}
	}
	
	public void SaveAllData()
	{
		if(Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.ENDLESS)
		{
			for(int a = 0; a  < cars.Length; a++)
			{
				cars[a].cardata.SaveData("story.txt");
			}
		
			Main.GetSingle().Save();
		}
		
		if(Main.GetSingle().mode == Main.CHAMPIONSHIP)
		{
			// In championship, only this level's money and the shown car are saved.
			ES2.Save(Main.GetSingle().money,"cp.txt?tag=" + Main.GetSingle().championlevel + "money");
			cars[nowIndex].cardata.CpSaveData();
		}
	}
	
	public void MainViewMove(Vector3 vec,Holoville.HOTween.EaseType f)
	{
		Holoville.HOTween.HOTween.To(mainView,0.6f,new Holoville.HOTween.TweenParms().
		                             Prop("localPosition",vec).
		                             Ease(f));
	}
	
	void Start () 
	{
		
		rightButton.ButtonDownEvent += OnRight;
		leftButton.ButtonDownEvent += OnLeft;
		
		mapButton.ButtonPressedEvent += OnMap;
		goButton.ButtonPressedEvent += OnGo;
		Holoville.HOTween.HOTween.To(carsTransform,0.1f,new Holoville.HOTween.TweenParms().
		                             Prop("localPosition",new Holoville.HOTween.Plugins.PlugVector3X(-nowIndex*40)).
		                             Ease(Holoville.HOTween.EaseType.EaseOutExpo));
	}
	
	void OnMap(tk2dButton evt)
	{
		// Started before the branches. loaded is set as soon as a branch has requested its scene,
		// so after three seconds the coroutine changes scene only if neither branch ran.
		StartCoroutine(secloadcheck());
		
		if(Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.CHAMPIONSHIP)
		{
			SaveAllData();
			
			
			
			Main.GetSingle().useAnimate = false;
			Main.GetSingle().nowcarData = nowCar;
			Main.GetSingle().carid = nowIndex;

			SceneChange.ChangeSceneWithFun("map","SaveAllData",this.gameObject);
			loaded = true;
		}
		
		if(Main.GetSingle().mode == Main.ENDLESS)
		{
			SaveAllData();
			Main.GetSingle().useAnimate = false;
			Main.GetSingle().nowcarData = nowCar;
			
			Main.GetSingle().carid = nowIndex;

			SceneChange.ChangeSceneWithFun("gamestart","SaveAllData",this.gameObject);
			loaded = true;
		}
	}

	IEnumerator secloadcheck()
	{
		yield return new WaitForSeconds(3);
		
		
		if(!loaded)
		{
			
			if(Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.CHAMPIONSHIP)
			{
				SceneChange.ChangeScene("map");
			}
			
			else
			{
				SceneChange.ChangeScene("gamestart");
			}
		}
	}
	
	void OnGo(tk2dButton evt)
	{
		if(Main.GetSingle().mode == Main.CHAMPIONSHIP)
		{
			Main.GetSingle().nowcarData = nowCar;
			// Scene names count from one: championlevel 0 loads "level1". STORY below uses
			// nowLevel the same way.
			SceneChange.ChangeSceneWithFun("level" + (Main.GetSingle().championlevel + 1),"SaveAllData",this.gameObject);			
		}
		
		if(Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.ENDLESS)
		{
			Main.GetSingle().nowcarData = nowCar;
			Main.GetSingle().carid = nowIndex;
			
			if( Main.GetSingle().mode == Main.STORY  )
				SceneChange.ChangeSceneWithFun("level" + (Main.GetSingle().nowLevel + 1),"SaveAllData",this.gameObject);

			if(Main.GetSingle().mode == Main.ENDLESS)
				SceneChange.ChangeSceneWithFun("endless","SaveAllData",this.gameObject);
			
		}
		
	}
	
	void OnRight(tk2dButton evt)
	{
		// The bound keeps nowIndex within 0 to cars.Length-1; Update also hides the arrow at each
		// end.
		if(nowIndex < cars.Length -1)
		{
			nowIndex++;
			// Killing the running slide lets a quick second press restart from the current
			// position.
			Holoville.HOTween.HOTween.Kill(carsTransform);
			Holoville.HOTween.HOTween.To(carsTransform,1f,new Holoville.HOTween.TweenParms().
			                             Prop("localPosition",new Holoville.HOTween.Plugins.PlugVector3X(-nowIndex*40)).
			                             Ease(Holoville.HOTween.EaseType.EaseOutExpo));
			
			nowCar = cars[nowIndex].cardata;
			
			FreshList();
		}
	}
	
	void OnLeft(tk2dButton evt)
	{
		if(nowIndex > 0)
		{
			nowIndex--;
			Holoville.HOTween.HOTween.Kill(carsTransform);
			Holoville.HOTween.HOTween.To(carsTransform,1f,new Holoville.HOTween.TweenParms().
			                             Prop("localPosition",new Holoville.HOTween.Plugins.PlugVector3X(-nowIndex*40)).
			                             Ease(Holoville.HOTween.EaseType.EaseOutExpo));

			nowCar = cars[nowIndex].cardata;
			
			FreshList();
		}
	}
	
	void Update () 
	{
		moneyText.Text = "$" + Main.ReturnMoneytxt(Main.GetSingle().money) ;
		if(Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.ENDLESS)
		{
			// The go button is hidden while the selected car is locked.
			if(!nowCar.isUnlock)
			{
				goButton.transform.localScale = new Vector3(0,0,0) ;
			}
			else
			{
				goButton.transform.localScale = new Vector3(1,1,1) ;
			}

			// With a single car, nowIndex 0 also equals Length-1, so this first branch wins and
			// only the left arrow shows.
			if(nowIndex == cars.Length - 1)
			{
				
				leftButton.transform.localScale = new Vector3(1,1,1) ;
				rightButton.transform.localScale = new Vector3(0,0,0) ;
			}
			else if(nowIndex == 0 )
			{
				rightButton.transform.localScale = new Vector3(1,1,1) ;
				leftButton.transform.localScale = new Vector3(0,0,0) ;
			}
			else
			{
				rightButton.transform.localScale = new Vector3(1,1,1) ;
				leftButton.transform.localScale = new Vector3(1,1,1) ;
			}
		}
	}
}
