// Stand-in for the DOTween plug-in: tweens and sequences that really change the transform over
// time on the engine's frame clock (updated once a frame after Update), with eases, delays, loops
// and completion callbacks. A tween whose target is destroyed is dropped, as DOTween's safe mode.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Linear, OutQuad, OutBack }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, LocalAxisAdd }

	public class Tween
	{
		internal Transform mTarget;
		internal float mDuration, mDelay, mOvershoot = 1.70158f;
		internal int mLoops = 1;
		internal LoopType mLoopType;
		internal Ease mEase = Ease.OutQuad;
		internal TweenCallback mOnComplete;
		internal Action mOnStart;
		internal Action<int, float> mApply;
		internal bool mStarted, mKilled;

		/// <summary>Moves to this time from the tween's creation; true when it has ended.</summary>
		internal bool Goto(float time)
		{
			if (mKilled) return true;
			if (!(mTarget is null) && !mTarget) { mKilled = true; return true; }
			float t = time - mDelay;
			if (t < 0) return false;
			if (!mStarted) { mStarted = true; mOnStart?.Invoke(); }
			bool end = mLoops >= 0 && t >= mDuration * mLoops;
			int loop = mDuration <= 0 ? 0 : end ? mLoops - 1 : (int)(t / mDuration);
			float frac = mDuration <= 0 || end ? 1f : (t - loop * mDuration) / mDuration;
			if (mLoopType == LoopType.Yoyo && loop % 2 == 1) frac = 1f - frac;
			mApply?.Invoke(mLoopType == LoopType.Incremental ? loop : 0, Eval(frac));
			if (!end) return false;
			mKilled = true;
			mOnComplete?.Invoke();
			return true;
		}

		float Eval(float x)
		{
			float s = mOvershoot;
			switch (mEase)
			{
				case Ease.Linear: return x;
				case Ease.OutBack: x -= 1; return x * x * ((s + 1) * x + s) + 1;
				default: return 1 - (1 - x) * (1 - x);
			}
		}

		/// <summary>
		/// Empty here, since tweens run from their start and cannot pause, while DOTween's Play
		/// resumes a paused tween.
		/// </summary>
		public void Play() { }
	}

	public class Tweener : Tween { }

	/// <summary>Callbacks and intervals in a row, run on the frame clock.</summary>
	public sealed class Sequence : Tween
	{
		readonly List<(float at, TweenCallback callback)> mItems = new List<(float, TweenCallback)>();

		internal Sequence()
		{
			mEase = Ease.Linear;
			// Each callback is removed once it fires, so with SetLoops the callbacks run on the
			// first pass only, where DOTween runs them on every loop.
			mApply = (loop, f) =>
			{
				foreach (var item in mItems.ToList())
					if (f * mDuration >= item.at) { mItems.Remove(item); DOTween.Call(item.callback); }
			};
		}

		public Sequence AppendInterval(float interval) { mDuration += interval; return this; }
		public Sequence AppendCallback(TweenCallback callback) { mItems.Add((mDuration, callback)); return this; }
	}

	public static class DOTween
	{
		internal static readonly List<(Tween tween, float born)> sTweenList = new List<(Tween, float)>();

		static DOTween() { Engine.OnUpdate += Update; }

		static void Update()
		{
			foreach (var (tween, born) in sTweenList.ToList())
				if (Run(tween, Time.time - born)) sTweenList.Remove((tween, born));
		}

		/// <summary>An exception in a tween's callback is logged and ends that tween; the frame goes on.</summary>
		internal static bool Run(Tween tween, float time)
		{
			try { return tween.Goto(time); }
			catch (Exception e) { Debug.LogException(e); tween.mKilled = true; return true; }
		}

		internal static void Call(TweenCallback callback)
		{
			try { callback(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static T Start<T>(T tween) where T : Tween
		{
			sTweenList.Add((tween, Time.time + Time.deltaTime));
			return tween;
		}

		public static Sequence Sequence() => Start(new Sequence());

		/// <summary>Stops the target's tweens without completing them.</summary>
		internal static void Kill(object target)
		{
			foreach (var (tween, born) in sTweenList)
				if (ReferenceEquals(tween.mTarget, target)) tween.mKilled = true;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.mEase = ease; return t; }
		public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.mEase = ease; t.mOvershoot = overshoot; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.mDelay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.mLoops = loops; t.mLoopType = loopType; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.mOnComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		static Tweener Vector(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
		{
			Vector3 from = Vector3.zero, change = Vector3.zero;
			var t = new Tweener { mTarget = target, mDuration = duration };
			t.mOnStart = () => { from = get(); change = end - from; };
			t.mApply = (loop, f) => set(from + change * (loop + f));
			return DOTween.Start(t);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
		public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) => Vector(target, duration, () => target.position, v => target.position = v, endValue);

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotate(target, endValue, duration, mode, false);
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotate(target, endValue, duration, mode, true);

		static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
		{
			Quaternion from = Quaternion.identity;
			Vector3 fromEuler = Vector3.zero;
			var t = new Tweener { mTarget = target, mDuration = duration };
			t.mOnStart = () => { from = local ? target.localRotation : target.rotation; fromEuler = from.eulerAngles; };
			t.mApply = (loop, f) =>
			{
				// Fast lerps each Euler angle, so a y angle read as 350 that ends at 10 turns 340
				// degrees back through 180, where DOTween's Fast takes the short 20 degrees; the
				// loop count is used only by LocalAxisAdd.
				Quaternion q = mode == RotateMode.LocalAxisAdd ? from * Quaternion.Euler(endValue * (loop + f))
					: Quaternion.Euler(Vector3.Lerp(fromEuler, endValue, f));
				if (local) target.localRotation = q; else target.rotation = q;
			};
			return DOTween.Start(t);
		}

		/// <summary>Shakes the scale by the punch, fading out, and ends where it started.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			Vector3 from = Vector3.zero;
			var t = new Tweener { mTarget = target, mDuration = duration, mEase = Ease.Linear };
			t.mOnStart = () => from = target.localScale;
			// The elasticity argument is not used; the scale swings as a sine with vibrato + 1
			// half-waves that fade linearly to zero at the end.
			t.mApply = (loop, f) => target.localScale = from + punch * ((float)Math.Sin(Math.PI * f * (vibrato + 1)) * (1 - f));
			return DOTween.Start(t);
		}

		public static void DOKill(this Transform target) { DOTween.Kill(target); }
	}
}
