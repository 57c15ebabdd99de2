/*
 * Ends a run when a collider enters this trigger in the run or gameover state. Story sets win and
 * opens the win menu, championship sets win and opens the race-complete menu, and other modes do
 * nothing.
 */
using UnityEngine;
/// <summary>
/// trigger of winning 
/// </summary>
public class TargetBuilDing : MonoBehaviour {


	void OnTriggerEnter2D (Collider2D other)
	{
		if(Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.run ||
		   Main.GetSingle().gameRunctrl.gameState ==  GameRunCtrl.gameover)
		{
			if(Main.GetSingle().mode == Main.STORY)
			{
				Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.win);
				Main.GetSingle().gameRunctrl.gameRunUi.winmenu.StartShow();				
			}
			if(Main.GetSingle().mode == Main.CHAMPIONSHIP)
			{
				Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.win);
				Main.GetSingle().gameRunctrl.gameRunUi.racecompletemenu.StartShow();
			}
		}
	}
}
