using UnityEngine;

/// <summary>
/// A coin of the bonus run: the car takes it once, adding MiniGameCtrl's howmach to the bonus.
/// </summary>
public class MiniGameMoney : MonoBehaviour {

	void Awake()
	{
		// MiniGameCtrl spares objects named "Money".
		gameObject.name = "Money";
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.layer != 8)
		{
			return;
		}
		MiniGameCtrl miniGame = Main.GetSingle().miniGame;
		miniGame.money += miniGame.howmach;
		miniGame.PlayEatEffect();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the coin again once it has been moved ahead.
	/// </summary>
	public void Reset()
	{
		gameObject.SetActive(true);
	}
}
