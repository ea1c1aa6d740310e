/*
 * Adds a Shaker to the target on first use and runs one coroutine that wobbles localPosition
 * around a saved rest position, then restores it. The stored handle marks a shake in progress, so
 * a repeat call keeps the saved rest position.
 */
using System.Collections;
using UnityEngine;

namespace Extend
{
    /// <summary>
    /// Shakes a transform for a moment, then puts it back where it was.
    /// </summary>
    public class Shaker : MonoBehaviour
    {
        private const float CST_Duration = 0.4f;
        private const float CST_Amplitude = 10f;

        private Vector3 origin;
        private IEnumerator CoroutineHandle_Shake;

        public static void Shake(Transform target)
        {
            Shaker shaker = target.GetComponent<Shaker>();
            if (shaker == null)
                shaker = target.gameObject.AddComponent<Shaker>();
            // A shake during a shake restarts it around the first one's rest position.
            if (shaker.CoroutineHandle_Shake != null)
                shaker.StopCoroutine(shaker.CoroutineHandle_Shake);
            else
                shaker.origin = target.localPosition;
            shaker.CoroutineHandle_Shake = shaker.Coroutine_Shake();
            shaker.StartCoroutine(shaker.CoroutineHandle_Shake);
        }

        private IEnumerator Coroutine_Shake()
        {
            // Uses scaled frame time, so the shake lasts 0.4 s of game time.
            for (float time = 0f; time < CST_Duration; time += Time.deltaTime)
            {
                // Falls linearly from 10 to 0; at 0.2 s it is 5.
                float amplitude = CST_Amplitude * (1f - time / CST_Duration);
                // Different sine rates and a phase offset keep x and y out of step; z stays put.
                transform.localPosition = origin + new Vector3(Mathf.Sin(time * 90f), Mathf.Sin(time * 70f + 1f), 0f) * amplitude;
                yield return null;
            }
            // The last frame still leaves a small offset, so the rest position is set exactly.
            transform.localPosition = origin;
            // Clearing the handle makes the next Shake record a fresh rest position.
            CoroutineHandle_Shake = null;
        }
    }
}
