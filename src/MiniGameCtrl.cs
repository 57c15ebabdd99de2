/*
 * Runs the bonus minigame. Start spawns the selected car if none is set, moves the shadow parent
 * under it, makes its body kinematic, and shows how-to-play on the first visit. Once started,
 * Update speeds the car up to carMaxSpeed, holds it for carMaxSpeedkeepTime, then slows it to
 * zero; tilt steers it vertically within 8 to 42. Pickups spawn along a drifting lane (pan), and
 * background tiles are recycled. At zero speed the bonus panel appears, and OK adds the money,
 * saves and returns to carselect.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class MiniGameCtrl : MonoBehaviour {

	
	public tk2dButton okButton;
	
	public tk2dButton learnokButton;
	public Transform howtoplay;
	public Transform bonus;
	
	public EasyFontTextMesh bonustxt;
	
	public ParticleSystem eatPar;
	
	public GameObject Car; 
	public GameObject board;
	public List<GameObject> bg = new List<GameObject>();
	
	public List<GameObject> moneyList = new List<GameObject>();
	public List<GameObject> dollList = new List<GameObject>();
	
	
	public GameObject pre;
	public GameObject firstpre;
	public GameObject lastpre;
	
	public AudioSource motoSound;
	
	public List<float> shadowscale = new List<float>();
	
	public float carSpeed = 10;
	public float carYSpeed = 10;
	public float carYMaxSpeed = 20;
	
	public float carASpeed = 10;
	public float carMaxSpeed = 50;
	
	public float carMaxSpeedkeepTime = 10;

	public float addDis = 1;
	public float addYDis = 1;
	
	public float addoffet = 10;
	public float pan = 18;
	
	int dir;
	GameObject[] wheels;
	
	float oldDis = 1;
	
	Vector3 carPosition;
	
	bool canAdd = true;
	public int money;
	
	
	public int howmach;
	
	bool istartGame;
	
	// Use this for initialization
	void Start () {
		
		Main.GetSingle().miniGame = this;
		if(Car==null) {
			Car = (GameObject)Instantiate(Resources.Load("Car/"+Main.GetSingle().nowcarData.carName+"/"+Main.GetSingle().nowcarData.carName));
			Car.gameObject.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			Car.gameObject.transform.position = transform.parent.position;
			Car.GetComponent<CarCtrl>().FixData();
			Car.GetComponent<CarCtrl>().StupCar(true);
		}
		
		// The shadow's x scale comes from shadowscale by car id, so the list needs an entry for
		// every id.
		transform.parent.gameObject.GetComponent<tk2dSprite>().scale = new Vector3(shadowscale[Main.GetSingle().nowcarData.id],0.4381557f,1);
		wheels = Car.GetComponent<CarCtrl>().wheels;
		
		carPosition = Car.transform.position;
		eatPar.renderer.sortingLayerName = "Effect";
		
		// The shadow parent becomes a child of the car and follows it; x and y are zeroed and z is
		// kept.
		transform.parent.parent = Car.transform;
		transform.parent.localPosition = new Vector3(0,0,transform.parent.localPosition.z);
		
		// Kinematic so that physics does not move the car; Update sets its position directly.
		Car.rigidbody2D.isKinematic = true;
		
		// x at the last spawn; a new pickup comes once the car has moved addDis beyond it.
		oldDis = transform.position.x;
		Main.GetSingle().PlayMyMusic("gbmusic",1);
		
		if(Main.GetSingle().isSoundOn) {
			motoSound.Play();
			motoSound.pitch = 0;
		}
		
		howtoplay.position = new Vector3(0,25f,0);
		bonus.position = new Vector3(0,25f,0);
		learnokButton.ButtonPressedEvent += OnLearnOK;
		okButton.ButtonPressedEvent += OnOK;
		
		if(!ES2.Exists("story.txt?tag=minigamefirst")) {
			ES2.Save(true, "story.txt?tag=minigamefirst");
			istartGame = false;
			HOTween.To(howtoplay, 0.5f, new TweenParms().Prop("position", new Vector3(0,0,0)).Delay(0.5f));
		} else {
			istartGame = true;
		}
		
	}
	
	void OnOK( tk2dButton evt) {
		Main.GetSingle().AddMoney(money);
		Main.GetSingle().Save();
		SceneChange.ChangeScene("carselect");
	}
	
	void OnLearnOK( tk2dButton evt)
	{
		howtoplay.position = new Vector3(0,25,0);
		istartGame = true;
	}
	
	public void PlayEatEffect()
	{
		eatPar.Stop();
		eatPar.Play();
	}
	
	 void MapWheel()
	{
		
		for(int i=0;i<wheels.Length;i++) {
			// Wheel spin scales with speed and turns negative around z.
			wheels[i].transform.Rotate(0,0,- carSpeed * Time.deltaTime * 20);
		}
	}
	
	void MotoSoundCtrl()
	{
		// Pitch runs from 0 when stopped to 1.2 at carMaxSpeed.
		motoSound.pitch = carSpeed / carMaxSpeed * 1.2f;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!istartGame)
			return;
		
		MotoSoundCtrl();
		MapWheel();
		
		// Tilt within plus or minus 0.1 counts as no steering.
		if(Input.acceleration.x > 0.1f)
		{
			dir = 1;
		}
		else if(Input.acceleration.x < - 0.1f)
		{
			dir = -1;
		}
		else
		{
			dir = 0;
		}
		
		if(canAdd) {
		
			if(transform.position.x - oldDis >= addDis) {
				
				if(dollList.Count > 0) {
					// The oldest doll is destroyed once it is 50 units behind; at most one per
					// spawn step.
					if( dollList[0].transform.position.x < transform.position.x - 50)
					{
						Destroy(dollList[0]);
						dollList.RemoveAt(0);
					}
				}
				
				oldDis = transform.position.x;
				
				// A 10% chance reverses the lane drift. pan is then reflected inside 8 to 42, the
				// car's range: e.g. pan 41 with drift 2 goes to 43, so the next step sets it to 42
				// with drift -2 and moves it to 40.
				if( Random.Range(0,100) < 10 )
					addYDis = - addYDis;
				
				if( pan > 42 ) {
					addYDis = - Mathf.Abs(addYDis);
					pan = 42;
				}
				if( pan < 8 ) {
					addYDis = Mathf.Abs(addYDis);
					pan = 8;
				}	
				
				pan += addYDis;
				
				// 15% spawn a doll. Otherwise, once more than 20 coins exist, the oldest is moved
				// ahead, Reset and rotated to the end instead of making a new one.
				if( Random.Range(0,100) < 15 ) {
					dollList.Add( (GameObject)Instantiate(firstpre, new Vector3(transform.position.x + addoffet,pan,-5), Quaternion.Euler(0,0,0)));
				}
				else if(moneyList.Count > 20)
				{
					moneyList[0].transform.position = new Vector3(transform.position.x + addoffet,pan,-5);
					moneyList[0].GetComponent<MiniGameMoney>().Reset();
					GameObject go = moneyList[0];
					moneyList.RemoveAt(0);
					moneyList.Add(go);
				}
				else
				{
					moneyList.Add((GameObject)Instantiate(pre, new Vector3(transform.position.x + addoffet,pan,-5), Quaternion.Euler(0,0,0)));
				}
			}
		}
		
		carSpeed += carASpeed * Time.deltaTime;
		// Vertical speed scales with forward speed: at half of carMaxSpeed it is half of
		// carYMaxSpeed.
		carYSpeed = carYMaxSpeed * (Mathf.Abs(carSpeed) / carMaxSpeed);
		
		if(carSpeed >= carMaxSpeed) {
			carSpeed = carMaxSpeed;
			
			carMaxSpeedkeepTime -= Time.deltaTime;
			
			if(carMaxSpeedkeepTime <= 0) 
			{
				// When the hold time runs out the acceleration flips sign; the next frame drops
				// below max, so the flip happens once.
				carASpeed = - carASpeed;
			}
		}
		
		// Clamping at exactly 0 is what lets the carSpeed == 0 check below end the run.
		if(carASpeed < 0 && carSpeed <= 0) {
			carSpeed = 0;
		}
		
		// Below 20 while slowing, spawning stops and the board is moved to the car's height.
		if(carSpeed < 20 && carASpeed < 0){
			canAdd = false;
			board.transform.position = new Vector3(board.transform.position.x,carPosition.y,board.transform.position.z);
		}
		
		carPosition.x += carSpeed * Time.deltaTime;
		
		if(dir == 1) {
			carPosition.y += carYSpeed * Time.deltaTime;
		}
		if(dir == -1) {
			carPosition.y -= carYSpeed * Time.deltaTime;
		}
		
		if(carPosition.y > 42)
			carPosition.y = 42;
		if(carPosition.y < 8)
			carPosition.y = 8;
		
		Car.transform.position = carPosition;
		
		// Three tiles 30 wide rotate: when the first is 30 behind, it jumps 90 ahead and goes to
		// the end of the list.
		if(transform.position.x - bg[0].transform.position.x > 30)
		{
			bg[0].transform.Translate(30 * 3,0,0);
			bg.Add(bg[0]);
			bg.RemoveAt(0);
		}
		
		
		// The bonus tween starts once, since clearing istartGame makes every later Update return
		// early.
		if(carSpeed == 0) {
			bonustxt.Text = "Bonus:$" + Main.ReturnMoneytxt( money );
			HOTween.To(bonus, 0.5f, new TweenParms().Prop("position", new Vector3(0,0,0)).Delay(0.5f));
			istartGame = false;
		}
	}
	
	void OnTriggerEnter2D( Collider2D other )
	{
		if(other.name =="Money")
		{
			
		}
		else
		{
			// Any trigger not named Money is treated as a doll and taken out of dollList before
			// being destroyed.
			dollList.Remove(other.gameObject);
			Destroy(other.gameObject);
		}
		
	}
}
