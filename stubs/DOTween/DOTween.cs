// DOTween stand-in: tweens, sequences and the shortcuts the scripts start, run on the engine stand-in's clock
// (Engine.Tick). Each tween reaches its exact end value after its duration, then runs OnComplete.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback ();
	/// <summary>
	/// This stub has only five eases, where DOTween defines many more; in Eased, Unset gets the
	/// OutQuad curve, which is also DOTween's default ease.
	/// </summary>
	public enum Ease { Unset, Linear, OutQuad, OutBack, InOutBack }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public abstract class Tween
	{
		internal float duration, delay, elapsed, overshoot = 1.70158f;
		internal Ease ease = Ease.OutQuad;
		internal bool autoKill = true, started, completed, killed;
		internal object target;
		internal TweenCallback onComplete;

		protected Tween () { Engine.Tick += Step; }
		internal float fullDuration { get { return delay + duration; } }

		void Step ()
		{
			elapsed += Time.deltaTime;
			Goto (elapsed);
			if (completed && autoKill)
				Kill ();
		}

		/// <summary>Moves the tween to time t (from its start, delay included); a destroyed target kills it silently.</summary>
		internal virtual void Goto (float t)
		{
			if (killed || completed || t < delay)
				return;
			if (target is UnityEngine.Object o && o == null) {
				Kill ();
				return;
			}
			if (!started) {
				started = true;
				Startup ();
			}
			float p = duration <= 0 ? 1 : Math.Min (1, (t - delay) / duration);
			Apply (p >= 1 ? 1 : Eased (p), p >= 1);
			if (p >= 1) {
				completed = true;
				if (onComplete != null)
					Engine.Guard (() => onComplete ());
			}
		}
		internal virtual void Startup () { }
		internal virtual void Apply (float eased, bool end) { }

		float Eased (float t)
		{
			float s = overshoot;
			switch (ease) {
			case Ease.Linear: return t;
			case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
			case Ease.InOutBack:
				s *= 1.525f;
				t *= 2;
				if (t < 1)
					return 0.5f * t * t * ((s + 1) * t - s);
				t -= 2;
				return 0.5f * (t * t * ((s + 1) * t + s) + 2);
			default: return 1 - (1 - t) * (1 - t);
			}
		}

		public void Kill (bool complete = false)
		{
			if (killed)
				return;
			if (complete && !completed)
				Goto (float.MaxValue);
			killed = true;
			Engine.Tick -= Step;
			if (this is Sequence seq)
				seq.items.ForEach (i => i.Value.Kill ());
		}
		internal void Nest () { Engine.Tick -= Step; }
	}

	public class Tweener : Tween
	{
		internal Tweener () { }
		internal Action startup;
		internal Action<float, bool> apply;
		internal override void Startup () { startup (); }
		internal override void Apply (float eased, bool end) { apply (eased, end); }

		/// <summary>A tween of a value from its value at startup to end; lerp(start, end, t).</summary>
		internal static Tweener Make<T> (object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
		{
			var t = new Tweener { target = target, duration = duration };
			T start = default (T);
			t.startup = () => start = get ();
			t.apply = (p, atEnd) => set (atEnd ? end : lerp (start, end, p));
			return t;
		}
	}

	public sealed class Sequence : Tween
	{
		internal readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>> ();
		float lastStart;
		internal Sequence () { ease = Ease.Linear; }

		public Sequence Append (Tween t) { return Insert (duration, t); }
		public Sequence Join (Tween t) { return Insert (lastStart, t); }
		public Sequence Insert (float atPosition, Tween t)
		{
			t.Nest ();
			items.Add (new KeyValuePair<float, Tween> (atPosition, t));
			lastStart = atPosition;
			duration = Math.Max (duration, atPosition + t.fullDuration);
			return this;
		}

		internal override void Apply (float eased, bool end)
		{
			float t = end ? float.MaxValue : eased * duration;
			foreach (var i in items.ToArray ())
				i.Value.Goto (t - i.Key);
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence () { return new Sequence (); }
		public static Tweener To<T1, T2, TPlugOptions> (ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration) where TPlugOptions : struct
		{
			var t = new Tweener { duration = duration };
			T1 start = default (T1);
			t.startup = () => start = getter ();
			t.apply = (p, end) => setter (plugin.Evaluate (start, endValue, end ? 1 : p));
			return t;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetAutoKill<T> (this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
		public static T SetEase<T> (this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetEase<T> (this T t, Ease ease, float overshoot) where T : Tween { t.ease = ease; t.overshoot = overshoot; return t; }
		public static T SetDelay<T> (this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T OnComplete<T> (this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		static float Snap (float v, bool snapping) { return snapping ? (float)Math.Round (v) : v; }

		public static Tweener DOAnchorPos (this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Tweener.Make (target, () => target.anchoredPosition, v => target.anchoredPosition = new Vector2 (Snap (v.x, snapping), Snap (v.y, snapping)), endValue, duration, (a, b, t) => a + (b - a) * t);
		}
		public static Tweener DOMove (this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tweener.Make (target, () => target.position, v => target.position = new Vector3 (Snap (v.x, snapping), Snap (v.y, snapping), Snap (v.z, snapping)), endValue, duration, Vector3.LerpUnclamped);
		}
		public static Tweener DOLocalMoveY (this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tweener.Make (target, () => target.localPosition.y, y => {
				var p = target.localPosition;
				target.localPosition = new Vector3 (p.x, Snap (y, snapping), p.z);
			}, endValue, duration, (a, b, t) => a + (b - a) * t);
		}
		/// <summary>
		/// The mode argument is ignored in this stub: each axis always takes the shorter way round
		/// (see Turn), so a FastBeyond360 turn of 0 to 450 moves 90 degrees here, while in DOTween
		/// it makes the full 450.
		/// </summary>
		public static Tweener DOLocalRotate (this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Tweener.Make (target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, (a, b, t) =>
				new Vector3 (a.x + Turn (a.x, b.x) * t, a.y + Turn (a.y, b.y) * t, a.z + Turn (a.z, b.z) * t));
		}
		static float Turn (float from, float to)
		{
			float d = (to - from) % 360;
			return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
		}
		/// <summary>Shakes the scale by punch, dying out, and ends back at the start scale.</summary>
		public static Tweener DOPunchScale (this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			// The elasticity argument is ignored in this stub: the scale swings evenly on both
			// sides of its start, fading linearly, while DOTween uses elasticity to set how far it
			// goes back past the start.
			var t = new Tweener { target = target, duration = duration, ease = Ease.Linear };
			var start = Vector3.zero;
			t.startup = () => start = target.localScale;
			t.apply = (p, end) => target.localScale = end ? start : start + punch * ((1 - p) * Mathf.Sin (p * Mathf.PI * (vibrato + 1)));
			return t;
		}
		public static Tweener DOFade (this Graphic target, float endValue, float duration)
		{
			return Tweener.Make (target, () => target.color.a, a => {
				var c = target.color;
				target.color = new Color (c.r, c.g, c.b, a);
			}, endValue, duration, (a, b, t) => a + (b - a) * t);
		}
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T> ();
	public delegate void DOSetter<in T> (T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
	public struct NoOptions { }
}

namespace DG.Tweening.Plugins.Core
{
	/// <summary>Stand-in simplification: a plugin only evaluates the value at eased progress t (0..1).</summary>
	public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
	{
		public abstract T1 Evaluate (T1 startValue, T2 endValue, float t);
	}
}
