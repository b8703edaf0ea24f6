using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UnityApp.Foundation
{
    /// <summary>
    /// Tweens run as coroutines of the given behaviour; each step gets t from 0 and last exactly 1.
    /// </summary>
    public static class Helper
    {
        public static void Animate(MonoBehaviour mono, float duration, Action<float> step)
        {
            mono.StartCoroutine(Run(duration, step, null));
        }

        static IEnumerator Run(float duration, Action<float> step, Action done)
        {
            for (float t = 0; t < 1; t += Time.deltaTime / duration)
            {
                step(t);
                yield return null;
            }
            step(1);
            done?.Invoke();
        }

        /// <summary>
        /// Counts the label from one number to the other.
        /// </summary>
        public static void Animate(Text text, MonoBehaviour mono, float duration, int from, int to)
        {
            Animate(mono, duration, t => text.text = ((int)Math.Round(Mathf.Lerp(from, to, t))).ToString());
        }

        /// <summary>
        /// From the first value to the middle one, then on to the last, each over duration.
        /// </summary>
        public static void Animate(MonoBehaviour mono, Vector2 from, Vector2 mid, Vector2 to, float duration, Action<Vector2, float> step)
        {
            Animate(mono, duration * 2, t => step(t < 0.5f ? Vector2.Lerp(from, mid, t * 2) : Vector2.Lerp(mid, to, t * 2 - 1), t));
        }

        /// <summary>
        /// Swings between start and end count times, duration each, then rests at init.
        /// </summary>
        public static void Shake(RectTransform rect, MonoBehaviour mono, Vector2 init, Vector2 start, Vector2 end, float duration, int count, Action done)
        {
            mono.StartCoroutine(Run(duration * count, t =>
            {
                rect.anchoredPosition = t >= 1 ? init : Vector2.Lerp(start, end, (Mathf.Sin(t * count * 2 * (float)Math.PI) + 1) / 2);
            }, done));
        }
    }
}
