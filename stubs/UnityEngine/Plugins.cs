// Stand-in for the engine plug-ins the scripts use: DOTween (DG.Tweening), VRTK, the Post-Processing Stack
// (UnityEngine.PostProcessing) and Beebyte.Obfuscator's attributes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>A tween reaches its end value after its duration in game time, then runs OnComplete.</summary>
    public class Tween
    {
        private static readonly List<Tween> s_active = new List<Tween>();
        private static bool s_hooked;
        private readonly Action<float> m_apply;
        private readonly float m_duration;
        private float m_elapsed, m_delay;
        private TweenCallback m_onComplete;
        internal object m_target;
        public bool active { get; private set; }

        internal Tween(object target, float duration, Action<float> apply)
        {
            m_target = target;
            m_duration = duration;
            m_apply = apply;
            active = true;
            s_active.Add(this);
            if (!s_hooked)
            {
                s_hooked = true;
                Scene.AfterUpdate += UpdateAll;
            }
        }

        private static void UpdateAll()
        {
            foreach (var t in s_active.ToArray())
                t.Step(Time.deltaTime);
        }

        private void Step(float dt)
        {
            if (!active)
                return;
            if (m_target is UnityEngine.Object o && !o)
            {
                Kill();
                return;
            }
            if (m_delay > 0)
            {
                m_delay -= dt;
                return;
            }
            m_elapsed += dt;
            float t = m_duration <= 0 ? 1f : Mathf.Clamp01(m_elapsed / m_duration);
            m_apply(t);
            if (t >= 1f)
            {
                Kill();
                m_onComplete?.Invoke();
            }
        }

        public void Kill(bool complete = false)
        {
            if (complete && active)
                m_apply(1f);
            active = false;
            s_active.Remove(this);
        }

        internal Tween Complete(TweenCallback action)
        {
            m_onComplete = action;
            return this;
        }
    }

    public sealed class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action<float> apply) : base(target, duration, apply)
        {
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.Complete(action);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return new Tweener(target, duration, t =>
            {
                var c = target.color;
                c.a = Mathf.Lerp(start, endValue, t);
                target.color = c;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = target.localPosition.y;
            return new Tweener(target, duration, t =>
            {
                var p = target.localPosition;
                p.y = Mathf.Lerp(start, endValue, t);
                target.localPosition = p;
            });
        }
    }
}

namespace VRTK
{
    /// <summary>The headset SDK manager; no headset is attached here.</summary>
    public class VRTK_SDKManager : MonoBehaviour
    {
        public static VRTK_SDKManager instance { get; private set; }

        public bool loaded { get; private set; }

        private void Awake()
        {
            instance = this;
            loaded = true;
        }

        private void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        public void UnloadSDKSetup(bool disableVR = false)
        {
            loaded = false;
        }
    }
}

namespace UnityEngine.PostProcessing
{
    /// <summary>The post-processing stack on a camera; nothing is drawn here.</summary>
    public class PostProcessingBehaviour : MonoBehaviour
    {
    }
}

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public class SkipAttribute : Attribute
    {
    }
}
