using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// A MonoBehaviour that makes itself the static Instance when it awakes.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        public static T Instance { get; private set; }

        protected void Awake()
        {
            Instance = (T)this;
            Init();
        }

        /// <summary>
        /// Called from Awake once Instance is set.
        /// </summary>
        protected virtual void Init()
        {
            
        }

        protected void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
