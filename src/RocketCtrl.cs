using UnityEngine;

/// <summary>
/// Rocket of the rocket gun: flies at the speed it is given and blows up the zombies around the first
/// one it meets; it is gone after lifeTime seconds otherwise.
/// </summary>
public class RocketCtrl : MonoBehaviour {
	public float lifeTime = 3;
	public float radius = 10;
	public float force = 500;
	bool exploded;

	public void setSpeed(Vector2 speed)
	{
		rigidbody2D.velocity = speed;
	}

	void Update()
	{
		lifeTime -= Time.deltaTime;
		if (lifeTime <= 0)
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (exploded || other.gameObject.layer != 9)
		{
			return;
		}
		exploded = true;
		Main.GetSingle().PlaySoundEffect("boom", 1, 1, 0, 0);
		foreach (Zombie zombie in FindObjectsOfType(typeof(Zombie)))
		{
			if (Vector2.Distance(zombie.transform.position, transform.position) < radius)
			{
				zombie.rigidbody2D.AddExplosionForce(force, transform.position, radius);
				zombie.Shot();
			}
		}
		Destroy(gameObject);
	}
}
