// Stand-in for the HOTween tweening library. It does not animate: To applies the end values at once
// and then calls the step-complete callback.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseInSine, EaseOutSine }

    public class TweenParms
    {
        internal readonly List<(string name, object value, bool relative)> props = new List<(string, object, bool)>();
        internal TweenDelegate.TweenCallback onStepComplete;
        public TweenParms Prop(string name, object endValue, bool relative = false) { props.Add((name, endValue, relative)); return this; }
        /// <summary>
        /// The ease type is ignored here; HOTween uses it to shape the motion over the duration.
        /// </summary>
        public TweenParms Ease(EaseType ease) => this;
        public TweenParms OnStepComplete(TweenDelegate.TweenCallback callback) { onStepComplete = callback; return this; }
    }

    public static class HOTween
    {
        public static void To(object target, float duration, TweenParms parms)
        {
            foreach (var (name, value, relative) in parms.props)
            {
                var p = target.GetType().GetProperty(name);
                var f = p == null ? target.GetType().GetField(name) : null;
                object now = p != null ? p.GetValue(target) : f.GetValue(target), end = value;
                if (now is Quaternion q && value is Vector3 e) end = relative ? q * Quaternion.Euler(e) : Quaternion.Euler(e);
                else if (relative && value is Vector3 v) end = (Vector3)now + v;
                if (p != null) p.SetValue(target, end); else f.SetValue(target, end);
            }
            parms.onStepComplete?.Invoke();
        }
    }
}

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}
