using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Delayed messages and slow motion, both counted in real (unscaled) seconds so they run while the
/// game is slowed or paused.
/// </summary>
public class TimeManagerCtrl : MonoBehaviour {
	class DelayFunction
	{
		public string fun;
		public GameObject target;
		public float time;
	}

	List<DelayFunction> delayList = new List<DelayFunction>();
	bool slowMotion;
	float slowTime;
	float backSpeed;

	public static TimeManagerCtrl Init()
	{
		return new GameObject("TimeManager").AddComponent<TimeManagerCtrl>();
	}

	/// <summary>
	/// Sends fun to target after that many real seconds, unless the target is gone by then.
	/// </summary>
	public void AddDelayFunction(string fun, GameObject target, float time)
	{
		delayList.Add(new DelayFunction { fun = fun, target = target, time = time });
	}

	/// <summary>
	/// Slows time to scale for the given real seconds, then brings it back to 1 at speed per second.
	/// </summary>
	public void SlowMotion(float scale, float time, float speed)
	{
		Time.timeScale = scale;
		slowTime = time;
		backSpeed = speed;
		slowMotion = true;
	}

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		foreach (DelayFunction d in delayList.ToArray())
		{
			d.time -= delta;
			if (d.time <= 0)
			{
				delayList.Remove(d);
				if (d.target)
				{
					d.target.SendMessage(d.fun);
				}
			}
		}

		if (slowMotion)
		{
			// A menu that paused the game keeps its pause.
			if (Time.timeScale == 0)
			{
				slowMotion = false;
			}
			else if (slowTime > 0)
			{
				slowTime -= delta;
			}
			else
			{
				Time.timeScale = Mathf.Min(1, Time.timeScale + backSpeed * delta);
				slowMotion = Time.timeScale < 1;
			}
		}
	}
}
