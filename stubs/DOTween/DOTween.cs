// Replaces DOTween: the DOTween class, for a tween of any float and for the tweens running.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return ShortcutExtensions.Float(null, duration, () => getter(), v => setter(v), endValue);
        }

        public static List<Tween> TweensById(object id)
        {
            var found = TweenRunner.Running.FindAll(t => !t.killed && Equals(t.id, id));
            return found.Count > 0 ? found : null;
        }

        public static int KillAll(bool complete = false)
        {
            return TweenRunner.Kill(t => true);
        }
    }
}
