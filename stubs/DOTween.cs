// Stand-in for DOTween (DG.Tweening): DOMoveY with SetLoops, a small tween that the frame loop
// advances as a component of the moved object.
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }

    public class Tween : MonoBehaviour
    {
        internal float from, to, duration, elapsed;
        int loops = 1;
        LoopType loopType;

        /// <summary>loops -1 repeats forever; Yoyo plays every second loop backwards.</summary>
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        void Update()
        {
            elapsed += Time.deltaTime;
            int loop = (int)(elapsed / duration);
            float f = elapsed / duration - loop;
            if (loops >= 0 && loop >= loops) { loop = loops - 1; f = 1; }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
            var p = transform.position;
            p.y = from + (to - from) * f;
            transform.position = p;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            var tween = target.gameObject.AddComponent<Tween>();
            tween.from = target.position.y;
            tween.to = endValue;
            tween.duration = duration;
            return tween;
        }
    }
}
