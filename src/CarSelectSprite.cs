using UnityEngine;

/// <summary>
/// One car in the garage row: its data, its lock while it is not bought, and the parts it shows.
/// </summary>
public class CarSelectSprite : MonoBehaviour {
	public CarData cardata;
	public CarLock carLock;
	public tk2dSprite[] wheels;
	public GameObject gun;
	public GameObject boost;
	public GameObject[] weapons;

	/// <summary>
	/// A locked car shows its price on the lock; a bought one has no lock.
	/// </summary>
	public void Init()
	{
		if (cardata.isUnlock)
		{
			if (carLock)
			{
				Destroy(carLock.gameObject);
			}
		}
		else
		{
			carLock.Init(cardata.money, cardata);
		}
	}

	public void SetGun(bool show)
	{
		gun.SetActive(show);
	}

	public void SetBoost(bool show)
	{
		boost.SetActive(show);
	}

	/// <summary>
	/// Shows the saw of that level; -1 shows none.
	/// </summary>
	public void SetWeapon(int level)
	{
		for (int i = 0; i < weapons.Length; i++)
		{
			weapons[i].SetActive(i == level);
		}
	}

	public void SetWheel(string sprite)
	{
		for (int i = 0; i < wheels.Length; i++)
		{
			wheels[i].SetSprite(sprite);
		}
	}
}
