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
    public sealed class Tweener
    {
        private static readonly List<Tweener> s_active = new List<Tweener>();
        private static bool s_hooked;
        private readonly object m_target;
        private readonly Action<float> m_apply;
        private readonly float m_duration;
        private float m_elapsed;
        private bool m_active = true;
        internal TweenCallback m_onComplete;

        internal Tweener(object target, float duration, Action<float> apply)
        {
            m_target = target;
            m_duration = duration;
            m_apply = apply;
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

        /// <summary>A tween whose target is destroyed stops.</summary>
        private void Step(float dt)
        {
            if (!m_active)
                return;
            if (m_target is UnityEngine.Object o && !o)
            {
                Stop();
                return;
            }
            m_elapsed += dt;
            // The value moves linearly with elapsed time in this stub, while DOTween eases by
            // default (OutQuad), so values midway through a tween differ from DOTween's.
            float t = m_duration <= 0 ? 1f : Mathf.Clamp01(m_elapsed / m_duration);
            m_apply(t);
            if (t >= 1f)
            {
                Stop();
                m_onComplete?.Invoke();
            }
        }

        private void Stop()
        {
            m_active = false;
            s_active.Remove(this);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener OnComplete(this Tweener t, TweenCallback action)
        {
            t.m_onComplete = action;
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

        /// <summary>
        /// snapping is ignored here; DOTween rounds the moved value to whole numbers when it is
        /// true.
        /// </summary>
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

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        /// <summary>
        /// Does nothing in this stub, unlike VRTK, which unloads the SDK setup that is loaded.
        /// </summary>
        public void UnloadSDKSetup(bool disableVR = false)
        {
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
