/*
 * Engine upgrade button on the car select page. Pressing it shows a ModuleBroad with three engine
 * slots, and each slot's tap buys or installs engine level 0, 1 or 2 on the selected car's
 * CarData. Fresh must run before any tap, because it loads cardata and redraws both this sprite
 * and the board; each tap handler then calls selectpage.FreshList. In story and endless modes a
 * level is paid for once and can then be switched to freely. In championship mode the installed
 * level's price is refunded and the new one charged.
 */
using UnityEngine;

public class EngineUpLevelSprite : UpLevelSpriteCtrl {
	public ModuleBroad broad;
	public CarSelectCtrl selectpage;
	CarData cardata;
	// Use this for initialization
	void Start () {
		GetComponent<tk2dButton>().ButtonDownEvent+=OnDown;
		
		// Parks the board far below the view until its Show moves it in.
		broad.transform.localPosition=new Vector3(0,-10000,0);
		
		broad.list[0].GetComponent<tk2dButton>().ButtonPressedEvent+=OnTap0;
		broad.list[1].GetComponent<tk2dButton>().ButtonPressedEvent+=OnTap1;
		broad.list[2].GetComponent<tk2dButton>().ButtonPressedEvent+=OnTap2;
		

	}

	void OnTap0(tk2dButton evt){
		if(Main.GetSingle().mode==Main.STORY||Main.GetSingle().mode==Main.ENDLESS){
			
			
			// A level not yet owned is bought if money covers its price, and otherwise the
			// need-more-cash prompt shows; an owned level is just installed.
			if(!cardata.engineLevelUnlock[0]){
				if(Main.GetSingle().money>=cardata.engineLevelMoney[0]){
					Main.GetSingle().money-=cardata.engineLevelMoney[0];
					cardata.nowengineLevel=0;
					cardata.engineLevelUnlock[0]=true;
					Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
					Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
				}else{
					NeedMoreCash.Show();
				}
			}else{
				cardata.nowengineLevel=0;
				Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
			}
			
			
		
		}
		if(Main.GetSingle().mode==Main.CHAMPIONSHIP){
			// Trade-in check with the installed level's price as credit. Example: installed price
			// 500, money 300, new price 700 gives 800 > 700, so money becomes 300+500-700 = 100.
			// The test is strict, so funds exactly equal to the price do not buy.
			if(cardata.engineLevelMoney[cardata.nowengineLevel]+Main.GetSingle().money>cardata.engineLevelMoney[0]){
				// Unlock flags are reset so that only level 0 is kept, then the chosen level is
				// marked again, so just one paid level is held at a time.
				cardata.engineLevelUnlock[0]=true;
					cardata.engineLevelUnlock[1]=false;
					cardata.engineLevelUnlock[2]=false;
					Main.GetSingle().money+=cardata.engineLevelMoney[cardata.nowengineLevel];
					Main.GetSingle().money-=cardata.engineLevelMoney[0];
					cardata.nowengineLevel=0;
					cardata.engineLevelUnlock[0]=true;
					Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
					Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
			}
		}
		selectpage.FreshList();
	
	}
	
	void OnTap1(tk2dButton evt){
		if(Main.GetSingle().mode==Main.STORY||Main.GetSingle().mode==Main.ENDLESS){
			if(!cardata.engineLevelUnlock[1]){
				if(Main.GetSingle().money>=cardata.engineLevelMoney[1]){
					Main.GetSingle().money-=cardata.engineLevelMoney[1];
					cardata.nowengineLevel=1;
					cardata.engineLevelUnlock[1]=true;
					Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
					Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
				}else{
					NeedMoreCash.Show();
				}
			}else{
				cardata.nowengineLevel=1;
				Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
			}
			
			
		}
		if(Main.GetSingle().mode==Main.CHAMPIONSHIP){
			if(cardata.engineLevelMoney[cardata.nowengineLevel]+Main.GetSingle().money>cardata.engineLevelMoney[1]){
				cardata.engineLevelUnlock[0]=true;
					cardata.engineLevelUnlock[1]=false;
					cardata.engineLevelUnlock[2]=false;
					Main.GetSingle().money+=cardata.engineLevelMoney[cardata.nowengineLevel];
					Main.GetSingle().money-=cardata.engineLevelMoney[1];
					cardata.nowengineLevel=1;
					cardata.engineLevelUnlock[1]=true;
					Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
					Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
			}
		}
		
		selectpage.FreshList();
	}
	
	void OnTap2(tk2dButton evt){
		if(Main.GetSingle().mode==Main.STORY||Main.GetSingle().mode==Main.ENDLESS){
			if(!cardata.engineLevelUnlock[2]){
				// Level 2 is buyable only after level 1 is owned; otherwise the tap returns at
				// once, skipping FreshList as well.
				if(!cardata.engineLevelUnlock[1]){return;}
				if(Main.GetSingle().money>=cardata.engineLevelMoney[2]){
					Main.GetSingle().money-=cardata.engineLevelMoney[2];
					cardata.nowengineLevel=2;
					cardata.engineLevelUnlock[2]=true;
					Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
					Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
				}else{
					NeedMoreCash.Show();
				}
			}else{
				cardata.nowengineLevel=2;
				Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
			}
			
			
		}
		
		if(Main.GetSingle().mode==Main.CHAMPIONSHIP){
			if(cardata.engineLevelMoney[cardata.nowengineLevel]+Main.GetSingle().money>cardata.engineLevelMoney[2]){
				cardata.engineLevelUnlock[0]=true;
					cardata.engineLevelUnlock[1]=false;
					cardata.engineLevelUnlock[2]=false;
					Main.GetSingle().money+=cardata.engineLevelMoney[cardata.nowengineLevel];
					Main.GetSingle().money-=cardata.engineLevelMoney[2];
					cardata.nowengineLevel=2;
					cardata.engineLevelUnlock[2]=true;
					Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
					Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
			}
		}
		selectpage.FreshList();
	}
	void FreashModule(){
		
		// Every slot gets its engine image first, and the loop then styles each slot by its unlock
		// flag.
		broad.list[0].SetImage(image.Collection,"v6",5);
		broad.list[1].SetImage(image.Collection,"v8",5);
		broad.list[2].SetImage(image.Collection,"v12",5);
		
		
		for(int i=0;i<cardata.engineLevelUnlock.Length;i++){
			if(cardata.engineLevelUnlock[i]){
				
				broad.list[i].SetNoActive(false);
				broad.list[i].infoText.Text=cardata.engineLevelName[i];
				
				broad.list[i].uptran.localScale=new Vector3(0,0,0);
				broad.list[i].lockMoneyText.Text=string.Empty;
				broad.list[i].titleText.Text="Tap to setup";
				broad.list[i].suo.transform.localScale=new Vector3(0,0,0);
				
			}else{
				
				broad.list[i].SetLock();
				
				broad.list[i].lockMoneyText.Text="$"+Main.ReturnMoneytxt(cardata.engineLevelMoney[i]);
				
				broad.list[i].infoText.Text=cardata.engineLevelName[i];
				
				broad.list[i].uptran.localScale=new Vector3(0,0,0);
				
				// A locked slot is highlighted when the level before it is owned and money
				// strictly exceeds its price; the background lights only for an unlocked car.
				if(cardata.engineLevelUnlock[i-1]&&Main.GetSingle().money>cardata.engineLevelMoney[i]){
					broad.list[i].SetOutLineLightColor();
					if(cardata.isUnlock){
					SetBgLight();
					}
				}
				
			}
		}
		
		// Runs after the loop so the installed level's slot ends up active and labelled Full.
		broad.list[cardata.nowengineLevel].SetActive(true);
		broad.list[cardata.nowengineLevel].titleText.Text="Full";
		
	}
	
	void  OnDown ( tk2dButton evt){
		broad.Show();
	}

	
	 public override void Fresh(){
		// Takes the car currently chosen in carselect; the tap handlers and FreashModule all read
		// this cardata.
		cardata=Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex].cardata;
		switch(cardata.nowengineLevel){
			case 0:
			SetImage(image.Collection,"v6",5);
			break;

			case 1:
			SetImage(image.Collection,"v8",5);
			break;
	
			case 2:
			SetImage(image.Collection,"v12",5);
			break;
		}
		
		
		
		// The price shown is for the next level to buy: level 1 if not owned, otherwise level 2,
		// otherwise Full.
		if(!cardata.engineLevelUnlock[1]){
			SetMoneyText("$"+Main.ReturnMoneytxt(cardata.engineLevelMoney[1]));
		}else if(!cardata.engineLevelUnlock[2]){
			SetMoneyText("$"+Main.ReturnMoneytxt(cardata.engineLevelMoney[2]));
		
		}else{
			SetMoneyText("Full");
		}
		
		SetLevel(cardata.nowengineLevel);
		
		// The background is reset here before FreashModule may light it again.
		SetBgNomral();
		
		FreashModule();
		
		
	}
}
