// Stand-in for DOTween: tweens run on a hidden runner object that advances them in its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Unset, OutQuad }

	public class Tweener
	{
		public TweenCallback onComplete;
		internal readonly UnityEngine.Object target;
		readonly float duration;
		readonly Func<Action<float>> start;
		float elapsed;
		internal bool unscaled;
		internal string ease = "easeOutQuad";
		Action<float> apply;

		internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> start)
		{
			this.target = target;
			this.duration = duration;
			this.start = start;
			DOTweenRunner.Add(this);
		}

		// Advances one frame; true when the tween is over (finished or its target destroyed).
		internal bool Step()
		{
			if (target == null)
				return true;
			if (apply == null)
				apply = start();
			elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
			apply(Easing.Ease(ease, t));
			if (t < 1f)
				return false;
			if (onComplete != null)
				onComplete();
			return true;
		}
	}

	class DOTweenRunner : MonoBehaviour
	{
		static DOTweenRunner runner;
		readonly List<Tweener> tweens = new List<Tweener>();

		internal static void Add(Tweener tween)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenRunner>();
			}
			runner.tweens.Add(tween);
		}

		// Removes the tweens on target where they stand; the number removed.
		internal static int Kill(UnityEngine.Object target)
		{
			return runner == null ? 0 : runner.tweens.RemoveAll(t => t.target == target);
		}

		void Update()
		{
			foreach (Tweener tween in tweens.ToArray())
				if (tween.Step())
					tweens.Remove(tween);
		}
	}

	public static class DOTweenExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 from = target.position;
				return e => target.position = from + (endValue - from) * e;
			});
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 from = target.localScale;
				return e => target.localScale = from + (endValue - from) * e;
			});
		}

		// Kills the tweens whose target is this component (for Transform tweens: the transform).
		public static int DOKill(this Component target)
		{
			return DOTweenRunner.Kill(target);
		}

		public static Tweener DOFade(this UnityEngine.UI.Graphic target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Color color = target.color;
				float from = color.a;
				return e =>
				{
					color.a = from + (endValue - from) * e;
					target.color = color;
				};
			});
		}

		public static Tweener SetEase(this Tweener tween, Ease ease)
		{
			tween.ease = "ease" + (ease == Ease.Unset ? Ease.OutQuad : ease);
			return tween;
		}

		// true: the tween runs on unscaled time, so a zero timeScale does not stop it.
		public static Tweener SetUpdate(this Tweener tween, bool isIndependentUpdate)
		{
			tween.unscaled = isIndependentUpdate;
			return tween;
		}
	}
}
