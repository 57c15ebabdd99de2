// Replacement for iTween's ShakePosition: shakes the object by up to the amount for the time (after
// the delay), then puts it back. Like iTween, it runs as a component added to the object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 amount, origin;
	float time, delay, elapsed;
	bool shaking;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Vector3 amount = new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z"));
		Shake(target, amount, Number(args, "time"), Number(args, "delay"));
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Shake(target, amount, time, 0);
	}

	static float Number(Hashtable args, string key)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0;
	}

	static void Shake(GameObject target, Vector3 amount, float time, float delay)
	{
		iTween shake = target.AddComponent<iTween>();
		shake.amount = amount;
		shake.time = time;
		shake.delay = delay;
	}

	void Update()
	{
		if (delay > 0) { delay -= Time.deltaTime; return; }
		if (!shaking) { origin = transform.localPosition; shaking = true; }
		elapsed += Time.deltaTime;
		if (elapsed >= time)
		{
			transform.localPosition = origin;
			Destroy(this);
			return;
		}
		float left = 1 - elapsed / time;
		transform.localPosition = origin + new Vector3(Random.Range(-1f, 1f) * amount.x, Random.Range(-1f, 1f) * amount.y, Random.Range(-1f, 1f) * amount.z) * left;
	}
}
