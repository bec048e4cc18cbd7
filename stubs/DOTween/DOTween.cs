// A small working replacement of DOTween: the calls the scripts make.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public enum LoopType { Incremental }
	public enum RotateMode { LocalAxisAdd }

	public class Tween {
		internal Transform _target;
		internal Action<float> _apply;
		internal Action _complete;
		internal float _duration, _elapsed;
		internal int _loops = 1;
		internal bool _unscaled;

		public Tween SetUpdate(bool isIndependentUpdate) { _unscaled = isIndependentUpdate; return this; }
		/// <summary>
		/// loopType is ignored here. A count of -1, infinite in DOTween, ends the tween on its
		/// first step.
		/// </summary>
		public Tween SetLoops(int loops, LoopType loopType) { _loops = loops; return this; }
		public Tween OnComplete(Action action) { _complete = action; return this; }
	}

	public static class DOTween {
		internal static List<Tween> _tweens = new();

		internal static void Step() {
			foreach(var t in _tweens.ToArray()) {
				t._elapsed += t._unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
				float p = Math.Min(t._elapsed / t._duration, t._loops);
				t._apply(p);
				if(p < t._loops) continue;
				_tweens.Remove(t);
				t._complete?.Invoke();
			}
		}

		static Tween start(Transform target, float duration, Action<float> apply) {
			_tweens.Add(new Tween { _target = target, _duration = duration, _apply = apply });
			return _tweens[^1];
		}

		public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration) {
			float from = getter();
			return start(null, duration, p => setter(from + (endValue - from) * p));
		}

		public static Tween DOFade(this CanvasGroup target, float endValue, float duration) => To(() => target.alpha, alpha => target.alpha = alpha, endValue, duration);

		public static Tween DORotate(this Transform target, Vector3 endValue, float duration) {
			Vector3 from = target.rotation.eulerAngles;
			return start(target, duration, p => target.rotation = Quaternion.Euler(from + (endValue - from) * p));
		}

		public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) {
			Quaternion from = target.localRotation;
			return start(target, duration, p => target.localRotation = from * Quaternion.Euler(endValue * p));
		}

		public static Tween DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut) {
			Vector3 from = target.localScale;
			// A fixed sine wave here; randomness is ignored, whereas DOTween's shake is random.
			return start(target, duration, p => target.localScale = from * (1f + strength * (fadeOut ? 1f - p : 1f) * MathF.Sin(p * vibrato * MathF.PI)));
		}

		public static int DOKill(this Transform target) => _tweens.RemoveAll(t => t._target == target);
	}
}
