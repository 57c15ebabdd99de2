// Replacement for the HOTween tweening library (no package serves it): moves a named field or property
// of a target (float, Vector3, Color) from its value at start to the end value over time, with eases,
// delays, loops, callbacks, scaled or unscaled updates, Kill, sequences and the overwrite manager.
// A behaviour of its own, kept across scene loads, drives every tween each frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
	/// <summary>
	/// Eight ease types are known here; HOTween itself offers many more, such as the Quad, Cubic,
	/// Circ and Bounce families, and the Ease switch below treats any value it does not list as
	/// EaseOutQuart.
	/// </summary>
	public enum EaseType { Linear, EaseInOutSine, EaseOutQuart, EaseInExpo, EaseOutExpo, EaseInBack, EaseOutBack, EaseOutElastic }
	/// <summary>
	/// HOTween's LoopType also has a plain Yoyo, which this enum lacks.
	/// </summary>
	public enum LoopType { Restart, YoyoInverse, Incremental }
	/// <summary>
	/// HOTween's UpdateType also has LateUpdate and FixedUpdate; here only these two exist, and
	/// TimeScaleIndependentUpdate is driven by Time.unscaledDeltaTime.
	/// </summary>
	public enum UpdateType { Update, TimeScaleIndependentUpdate }

	public static class HOTween
	{
		internal static readonly List<Tweener> tweens = new List<Tweener>();
		internal static readonly List<Sequence> sequences = new List<Sequence>();
		internal static bool overwrite;
		static HOTweenDriver driver;

		public static void EnableOverwriteManager(bool on) { overwrite = on; }

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener t = new Tweener(target, duration, parms);
			if (duration <= 0 && parms.delay <= 0)
			{
				t.Advance(0);
				return t;
			}
			tweens.Add(t);
			EnsureDriver();
			return t;
		}

		/// <summary>Stops every tween on the target, and the sequences that hold one.</summary>
		public static void Kill(object target)
		{
			foreach (Tweener t in tweens.ToArray())
				if (t.target == target) t.Kill();
			foreach (Sequence s in sequences.ToArray())
				if (s.items.Exists(t => t.target == target)) s.Kill();
		}

		internal static void EnsureDriver()
		{
			if (driver) return;
			GameObject go = new GameObject("HOTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			driver = go.AddComponent<HOTweenDriver>();
		}

		internal static void Update()
		{
			foreach (Tweener t in tweens.ToArray())
				if (!t.killed) t.Advance(t.parms.updateType == UpdateType.Update ? Time.deltaTime : Time.unscaledDeltaTime);
			foreach (Sequence s in sequences.ToArray())
				if (!s.killed) s.Advance(s.updateType == UpdateType.Update ? Time.deltaTime : Time.unscaledDeltaTime);
		}

		// With the overwrite manager on, a tween that starts takes its properties from older tweens on the same target.
		internal static void Overwrite(Tweener by)
		{
			if (!overwrite) return;
			foreach (Tweener t in tweens.ToArray())
			{
				if (t == by || t.killed || t.target != by.target || !t.begun) continue;
				t.props.RemoveAll(p => by.props.Exists(q => q.name == p.name));
				if (t.props.Count == 0) t.Kill();
			}
		}
	}

	public class HOTweenDriver : MonoBehaviour
	{
		void Update() { HOTween.Update(); }
	}

	public class TweenParms
	{
		internal readonly List<PropSpec> props = new List<PropSpec>();
		internal EaseType ease = EaseType.EaseOutQuart;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Action onStart, onComplete;
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;

		public TweenParms Prop(string name, object end) { return Prop(name, end, false); }
		public TweenParms Prop(string name, object end, bool relative)
		{
			props.Add(new PropSpec { name = name, end = end, relative = relative });
			return this;
		}
		public TweenParms Ease(EaseType e) { ease = e; return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		public TweenParms Loops(int count, LoopType type) { loops = count; loopType = type; return this; }
		public TweenParms OnStart(Action callback) { onStart = callback; return this; }
		public TweenParms OnComplete(Action callback) { onComplete = callback; return this; }
		public TweenParms UpdateType(UpdateType type) { updateType = type; return this; }
	}

	internal class PropSpec
	{
		internal string name;
		internal object end;
		internal bool relative;
	}

	internal class TweenProp
	{
		internal string name;
		internal MemberInfo member;
		internal object from, to;
	}

	public class Tweener
	{
		internal readonly object target;
		internal readonly TweenParms parms;
		internal readonly float duration;
		internal readonly List<TweenProp> props = new List<TweenProp>();
		internal bool killed, begun, complete;
		internal Sequence sequence;
		float delayLeft, elapsed;
		int loopsDone;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			delayLeft = parms.delay;
		}

		/// <summary>
		/// Kill is internal here, so game code can stop a tween only through HOTween.Kill(target);
		/// in HOTween a Tweener also has a public Kill.
		/// </summary>
		internal void Kill()
		{
			killed = true;
			HOTween.tweens.Remove(this);
		}

		bool TargetGone { get { UnityEngine.Object o = target as UnityEngine.Object; return (object)o != null && !o; } }

		// Moves the tween on by dt seconds; returns the time left over once it is complete.
		internal float Advance(float dt)
		{
			if (TargetGone) { Kill(); return 0; }
			if (delayLeft > 0)
			{
				delayLeft -= dt;
				if (delayLeft > 0) return -1;
				dt = -delayLeft;
			}
			if (!begun) Begin();
			elapsed += dt;
			while (!complete && duration > 0 && elapsed >= duration && (parms.loops < 0 || loopsDone + 1 < parms.loops))
			{
				elapsed -= duration;
				loopsDone++;
				if (parms.loopType == LoopType.Incremental)
					foreach (TweenProp p in props)
					{
						object step = Sub(p.to, p.from);
						p.from = p.to;
						p.to = Add(p.to, step);
					}
			}
			if (duration <= 0 || elapsed >= duration)
			{
				Apply(Backwards ? 0 : 1);
				complete = true;
				Kill();
				if (parms.onComplete != null) parms.onComplete();
				return duration <= 0 ? dt : elapsed - duration;
			}
			float t = elapsed / duration;
			Apply(Backwards ? Ease(parms.ease, 1 - t) : Ease(parms.ease, t));
			return -1;
		}

		bool Backwards { get { return parms.loopType == LoopType.YoyoInverse && loopsDone % 2 == 1; } }

		void Begin()
		{
			begun = true;
			foreach (PropSpec spec in parms.props)
			{
				Type type = target.GetType();
				MemberInfo m = (MemberInfo)type.GetProperty(spec.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					?? type.GetField(spec.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) throw new ArgumentException("HOTween: " + type.Name + " has no property " + spec.name);
				TweenProp p = new TweenProp { name = spec.name, member = m, from = Get(m) };
				object end = spec.end;
				PlugVector3Axis plug = end as PlugVector3Axis;
				if (plug != null)
				{
					Vector3 v = (Vector3)p.from;
					float axis = plug.y ? v.y : v.x;
					axis = plug.relative || spec.relative ? axis + plug.value : plug.value;
					end = plug.y ? new Vector3(v.x, axis, v.z) : new Vector3(axis, v.y, v.z);
				}
				else if (spec.relative) end = Add(p.from, end);
				p.to = end;
				props.Add(p);
			}
			HOTween.Overwrite(this);
			if (parms.onStart != null) parms.onStart();
		}

		object Get(MemberInfo m)
		{
			PropertyInfo pi = m as PropertyInfo;
			return pi != null ? pi.GetValue(target) : ((FieldInfo)m).GetValue(target);
		}

		void Apply(float t)
		{
			foreach (TweenProp p in props)
			{
				object v = Lerp(p.from, p.to, t);
				PropertyInfo pi = p.member as PropertyInfo;
				if (pi != null) pi.SetValue(target, v);
				else ((FieldInfo)p.member).SetValue(target, v);
			}
		}

		/// <summary>
		/// Only float, Vector3 and Color values can be tweened here, and any other type throws once
		/// the tween first applies a value; HOTween itself also tweens int, Vector2, Quaternion,
		/// Rect, string and more through its plugins.
		/// </summary>
		static object Lerp(object a, object b, float t)
		{
			if (a is float) return (float)a + ((float)b - (float)a) * t;
			if (a is Vector3) return Vector3.Lerp((Vector3)a, (Vector3)b, t);
			if (a is Color) return Color.Lerp((Color)a, (Color)b, t);
			throw new ArgumentException("HOTween: cannot tween a " + a.GetType().Name);
		}
		static object Add(object a, object b)
		{
			if (a is float) return (float)a + (float)b;
			if (a is Vector3) return (Vector3)a + (Vector3)b;
			Color p = (Color)a, q = (Color)b;
			return new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
		}
		static object Sub(object a, object b)
		{
			if (a is float) return (float)a - (float)b;
			if (a is Vector3) return (Vector3)a - (Vector3)b;
			Color p = (Color)a, q = (Color)b;
			return new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a);
		}

		internal static float Ease(EaseType e, float t)
		{
			const float back = 1.70158f;
			switch (e)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseInOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2;
				case EaseType.EaseInExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
				case EaseType.EaseOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
				case EaseType.EaseInBack: return t * t * ((back + 1) * t - back);
				case EaseType.EaseOutBack: t -= 1; return t * t * ((back + 1) * t + back) + 1;
				case EaseType.EaseOutElastic:
					if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
					return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1);
				default: t -= 1; return 1 - t * t * t * t;
			}
		}
	}

	public class SequenceParms
	{
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;
		public SequenceParms UpdateType(UpdateType type) { updateType = type; return this; }
	}

	/// <summary>Plays its tweens one after another.</summary>
	public class Sequence
	{
		internal readonly List<Tweener> items = new List<Tweener>();
		internal readonly UpdateType updateType;
		internal bool killed;
		bool playing;
		int current;

		public Sequence(SequenceParms parms) { updateType = parms.updateType; }

		public void Append(Tweener t)
		{
			HOTween.tweens.Remove(t);
			t.sequence = this;
			items.Add(t);
		}

		public void Play()
		{
			if (playing) return;
			playing = true;
			HOTween.sequences.Add(this);
			HOTween.EnsureDriver();
		}

		internal void Kill()
		{
			killed = true;
			HOTween.sequences.Remove(this);
		}

		internal void Advance(float dt)
		{
			while (!killed && current < items.Count)
			{
				float left = items[current].Advance(dt);
				if (items[current].killed && !items[current].complete) break;
				if (!items[current].complete) return;
				current++;
				dt = Math.Max(left, 0);
			}
			Kill();
		}
	}
}

namespace Holoville.HOTween.Plugins
{
	/// <summary>
	/// HOTween also has PlugVector3Z; here only the x or the y axis can be tweened on its own.
	/// </summary>
	public abstract class PlugVector3Axis
	{
		internal float value;
		internal bool relative, y;
	}
	/// <summary>Tweens only the x of a Vector3.</summary>
	public class PlugVector3X : PlugVector3Axis
	{
		public PlugVector3X(float end) : this(end, false) { }
		public PlugVector3X(float end, bool relative) { value = end; this.relative = relative; }
	}
	/// <summary>Tweens only the y of a Vector3.</summary>
	public class PlugVector3Y : PlugVector3Axis
	{
		public PlugVector3Y(float end) : this(end, false) { }
		public PlugVector3Y(float end, bool relative) { value = end; this.relative = relative; y = true; }
	}
}
