// Stand-in for the DOTween library (namespace DG.Tweening): transform.DOScale(endValue, duration), a real tween.
// Tweens are advanced each frame by a hidden runner component on a DontDestroyOnLoad object ("[DOTween]"),
// on scaled frame time (Time.deltaTime). The start scale is taken on the tween's first update; the ease is
// out-quadratic (DOTween's default). A tween whose target is destroyed is dropped.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Scales the transform to (endValue, endValue, endValue) over duration seconds.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            var t = new Tweener(target, new Vector3(endValue, endValue, endValue), duration);
            TweenManager.Add(t);
            return t;
        }
    }

    /// <summary>A tween of a transform's localScale.</summary>
    public class Tweener
    {
        bool complete;
        readonly Transform target;
        readonly Vector3 to;
        readonly float duration;
        Vector3 from;
        float elapsed;
        bool started;

        internal Tweener(Transform target, Vector3 to, float duration)
        {
            this.target = target;
            this.to = to;
            this.duration = duration;
        }

        /// <summary>Advances by dt seconds; false once the tween is over.</summary>
        internal bool Advance(float dt)
        {
            if (complete || target == null) return false;
            if (!started) { from = target.localScale; started = true; }
            elapsed += dt;
            float t = duration <= 0f || elapsed >= duration ? 1f : elapsed / duration;
            float e = t * (2f - t);
            target.localScale = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
            if (t >= 1f) complete = true;
            return !complete;
        }
    }

    static class TweenManager
    {
        static readonly List<Tweener> active = new List<Tweener>();
        static GameObject runner;

        internal static void Add(Tweener t)
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(runner);
                runner.AddComponent<DOTweenRunner>();
            }
            active.Add(t);
        }

        internal static void Update(float dt)
        {
            Tweener[] now = active.ToArray();
            foreach (Tweener t in now)
                if (!t.Advance(dt)) active.Remove(t);
        }

        internal static void Reset()
        {
            active.Clear();
        }
    }

    /// <summary>The hidden component that advances every tween once per frame (stand-in's own).</summary>
    public sealed class DOTweenRunner : MonoBehaviour
    {
        void Update() { TweenManager.Update(Time.deltaTime); }
    }
}
