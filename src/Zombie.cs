using UnityEngine;

/// <summary>
/// An enemy on the road. It dies once, shot or hit by the car, and counts toward the win pay.
/// </summary>
public class Zombie : MonoBehaviour {
	public float blood = 0.5f;
	bool dead;

	public void Shot()
	{
		Die(null);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Layer 8 is the car and its parts; its saw leaves blood on the blade.
		if (other.gameObject.layer == 8)
		{
			Die(other.GetComponent<SawCtrl>());
		}
	}

	void Die(SawCtrl saw)
	{
		if (dead)
		{
			return;
		}
		dead = true;
		Main.GetSingle().gameRunctrl.monsterKill++;
		Main.GetSingle().gameRunctrl.gameRunUi.AddText();
		if (saw)
		{
			saw.AddBlood(blood);
		}
		Destroy(gameObject);
	}
}
