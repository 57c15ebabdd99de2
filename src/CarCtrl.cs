using UnityEngine;

/// <summary>
/// The car in a race: FixData takes the fitted levels of Main's nowcarData, StupCar shows the fitted
/// parts, and while the race runs gas and nitro push it forward and burn fuel and nitro.
/// </summary>
public class CarCtrl : MonoBehaviour {
	public Vector2 cameraAnchor = new Vector2(5, 3);
	public GameObject[] wheels;
	public Transform gunPosition;
	public GameObject[] saws;
	public GameObject gun;
	public GameObject nos;

	public float fuel;
	public float boostTime;
	public bool boosCanUse;
	public bool boostOpen;
	public int dir;
	public int gaspress;
	public bool gunOpen;
	public int gunNumber;

	public float engineForce;
	public float gearbox;
	public float grip;

	public void FixData()
	{
		CarData data = Main.GetSingle().nowcarData;
		fuel = data.firstgas + data.addgas * data.nowgasLevel;
		boostTime = data.firstTime + data.addTime * data.nowboostLevel;
		gunNumber = data.firstGun + data.addGun * data.nowgunLevel;
		// After a restart Main.Load gives nowcarData only the car's name and levels; the bonus run
		// only shows the car, so it needs none of the figures below.
		if (data.engineLevelData == null)
		{
			return;
		}
		engineForce = data.engineLevelData[data.nowengineLevel];
		gearbox = data.gearboxLevelData[data.nowgearboxLevel];
		grip = data.wheelLevelData[data.nowwheelLevel];
	}

	/// <summary>
	/// Fits the saw, gun, nitro and wheels that nowcarData says; the bonus run only shows the car.
	/// </summary>
	public void StupCar(bool onlyShow)
	{
		CarData data = Main.GetSingle().nowcarData;
		for (int i = 0; i < saws.Length; i++)
		{
			saws[i].SetActive(!onlyShow && data.weaponEquip && i == data.nowweaponLevel);
		}
		gunOpen = !onlyShow && data.gunEquip;
		boosCanUse = !onlyShow && data.boostEquip;
		gun.SetActive(gunOpen);
		nos.SetActive(boosCanUse);
		for (int i = 0; i < wheels.Length; i++)
		{
			wheels[i].GetComponent<tk2dSprite>().SetSprite("wheel" + (data.nowwheelLevel + 1));
		}
	}

	/// <summary>
	/// Holds the car at the start until the first press of gas or nitro releases it.
	/// </summary>
	public void SetStop()
	{
		rigidbody2D.isKinematic = true;
		rigidbody2D.velocity = new Vector2(0, 0);
	}

	void FixedUpdate()
	{
		GameRunCtrl run = Main.GetSingle().gameRunctrl;
		if (!run || run.car != this || run.gameState != GameRunCtrl.run)
		{
			return;
		}
		float push = 0;
		if (gaspress == 1)
		{
			push += engineForce * grip;
			fuel -= Time.deltaTime;
		}
		if (boosCanUse && boostOpen && boostTime > 0)
		{
			push += engineForce * grip;
			boostTime -= Time.deltaTime;
		}
		// The gearbox sets the top speed; nitro may pass it.
		if (push > 0 && (rigidbody2D.velocity.x < gearbox || boostOpen && boostTime > 0))
		{
			rigidbody2D.AddForce(new Vector2(push * rigidbody2D.mass, 0));
		}
	}
}
