// Replacement for DOTween (DG.Tweening), not the library: DOTween.To moves a value from the
// getter's value to the end value over the duration, one step each frame of the stand-in engine.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public static class DOTween
    {
        static readonly List<System.Func<float, bool>> tweens = new List<System.Func<float, bool>>();

        static DOTween()
        {
            Engine.FrameUpdate += dt => tweens.RemoveAll(step => step(dt));
        }

        public static void To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = getter();
            float elapsed = 0;
            tweens.Add(dt =>
            {
                elapsed += dt;
                setter(duration <= 0 ? endValue : Vector3.Lerp(start, endValue, elapsed / duration));
                return elapsed >= duration;
            });
        }
    }
}
