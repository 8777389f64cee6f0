using System.Collections;
using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// Waits for several coroutines that already run side by side.
    /// </summary>
    public static class MultiRoutine
    {
        /// <summary>
        /// The returned coroutine, started on aOwner, ends once every given routine has ended.
        /// </summary>
        public static Coroutine StartCoroutines(MonoBehaviour aOwner, Coroutine[] aRoutines)
        {
            return aOwner.StartCoroutine(WaitAll(aRoutines));
        }
        
        private static IEnumerator WaitAll(Coroutine[] aRoutines)
        {
            foreach (Coroutine routine in aRoutines)
            {
                yield return routine;
            }
        }
    }
}
