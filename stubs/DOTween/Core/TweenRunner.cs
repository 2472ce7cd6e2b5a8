// Replaces DOTween: the frame driver, a behaviour on an object of its own that advances the tweens
// each frame of the engine. It is made again when the engine has been reset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        static TweenRunner Instance
        {
            get
            {
                if (instance == null) instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                return instance;
            }
        }

        internal static List<Tween> Running { get { return Instance.tweens; } }

        internal static void Add(Tween tween) { Running.Add(tween); }

        internal static int Kill(Predicate<Tween> which)
        {
            var killing = Running.FindAll(t => !t.killed && which(t));
            foreach (var t in killing) t.killed = true;
            return killing.Count;
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray()) tween.Advance(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }
}
