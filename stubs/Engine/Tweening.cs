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
	public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InBack, OutBack, InOutBack }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public class Tween
	{
		internal Transform mTarget;
		internal float mDuration, mDelay, mElapsed, mOvershoot = 1.70158f;
		internal int mLoops = 1;
		internal LoopType mLoopType;
		internal Ease mEase = Ease.OutQuad;
		internal TweenCallback mOnComplete;
		internal Action mOnStart;
		internal Action<int, float> mApply;
		internal bool mStarted, mKilled, mInSequence;

		internal float FullDuration => mLoops < 0 ? float.PositiveInfinity : mDelay + mDuration * mLoops;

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
				case Ease.InQuad: return x * x;
				case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : 1 - 2 * (1 - x) * (1 - x);
				case Ease.InCubic: return x * x * x;
				case Ease.OutCubic: return 1 - (1 - x) * (1 - x) * (1 - x);
				case Ease.InBack: return x * x * ((s + 1) * x - s);
				case Ease.OutBack: x -= 1; return x * x * ((s + 1) * x + s) + 1;
				case Ease.InOutBack: return x < 0.5f ? 2 * x * x * ((s * 1.525f + 1) * 2 * x - s * 1.525f) : 1 + 2 * (x - 1) * (x - 1) * ((s * 1.525f + 1) * 2 * (x - 1) + s * 1.525f);
				default: return 1 - (1 - x) * (1 - x);
			}
		}

		public void Kill(bool complete = false) { if (!mKilled && complete) mApply?.Invoke(0, 1f); mKilled = true; if (complete) mOnComplete?.Invoke(); }
		public void Play() { }
		public bool IsActive() => !mKilled;
	}

	public class Tweener : Tween { }

	public sealed class Sequence : Tween
	{
		readonly List<(float at, Tween tween, TweenCallback callback)> mItems = new List<(float, Tween, TweenCallback)>();
		float mEnd;

		internal Sequence()
		{
			mEase = Ease.Linear;
			mApply = (loop, f) => Run(f * mDuration);
		}

		void Run(float time)
		{
			foreach (var item in mItems.ToList())
			{
				if (time < item.at) continue;
				if (item.callback != null) { mItems.Remove(item); DOTween.Call(item.callback); }
				else if (DOTween.Run(item.tween, time - item.at)) mItems.Remove(item);
			}
		}

		void Add(float at, Tween tween, TweenCallback callback)
		{
			if (tween != null) { DOTween.sTweens.Remove(tween); tween.mInSequence = true; }
			mItems.Add((at, tween, callback));
			mDuration = Math.Max(mDuration, at + (tween?.FullDuration ?? 0));
		}

		public Sequence Append(Tween t) { Add(mEnd, t, null); mEnd += t.FullDuration; return this; }
		public Sequence Join(Tween t) { Add(mEnd - (mItems.LastOrDefault().tween?.FullDuration ?? 0), t, null); return this; }
		public Sequence Insert(float at, Tween t) { Add(at, t, null); return this; }
		public Sequence AppendInterval(float interval) { mEnd += interval; mDuration = Math.Max(mDuration, mEnd); return this; }
		public Sequence AppendCallback(TweenCallback callback) { Add(mEnd, null, callback); return this; }
		public Sequence InsertCallback(float at, TweenCallback callback) { Add(at, null, callback); return this; }
	}

	public static class DOTween
	{
		internal static readonly List<(Tween tween, float born)> sTweenList = new List<(Tween, float)>();
		internal static readonly HashSet<Tween> sTweens = new HashSet<Tween>();

		static DOTween() { Engine.OnUpdate += Update; }

		static void Update()
		{
			foreach (var (tween, born) in sTweenList.ToList())
				if (!sTweens.Contains(tween) || Run(tween, Time.time - born))
				{
					sTweenList.Remove((tween, born));
					sTweens.Remove(tween);
				}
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
			sTweens.Add(tween);
			sTweenList.Add((tween, Time.time + Time.deltaTime));
			return tween;
		}

		public static Sequence Sequence() => Start(new Sequence());

		public static int Kill(object target, bool complete = false)
		{
			int n = 0;
			foreach (var (tween, born) in sTweenList.ToList())
				if (ReferenceEquals(tween.mTarget, target) && sTweens.Contains(tween)) { tween.Kill(complete); sTweens.Remove(tween); n++; }
			return n;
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
		static Tweener Vector(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
		{
			Vector3 from = Vector3.zero, change = Vector3.zero;
			var t = new Tweener { mTarget = target, mDuration = duration };
			t.mOnStart = () => { from = get(); change = end(from) - from; };
			t.mApply = (loop, f) => set(from + change * (loop + f));
			return DOTween.Start(t);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => Vector(target, duration, () => target.localScale, v => target.localScale = v, s => endValue);
		public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) => Vector(target, duration, () => target.position, v => target.position = v, s => endValue);
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) => Vector(target, duration, () => target.localPosition, v => target.localPosition = v, s => endValue);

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
				Quaternion q = mode == RotateMode.LocalAxisAdd ? from * Quaternion.Euler(endValue * (loop + f))
					: mode == RotateMode.WorldAxisAdd ? Quaternion.Euler(endValue * (loop + f)) * from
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
			t.mApply = (loop, f) => target.localScale = from + punch * ((float)Math.Sin(Math.PI * f * (vibrato + 1)) * (1 - f));
			return DOTween.Start(t);
		}

		/// <summary>Stops the transform's tweens without completing them.</summary>
		public static int DOKill(this Transform target, bool complete = false) => DOTween.Kill(target, complete);
	}
}
