using UnityEngine;

namespace Example
{
    /// <summary>
    /// The game's sound-bank component: keeps what the manager sets on it.
    /// </summary>
    public class SoundBank : MonoBehaviour
    {
        public float m_Volume;
        public bool m_Paused;
        /// <summary>
        /// The fade the bank was stopped with; null while it has not been stopped.
        /// </summary>
        public float? m_StopFade;
    }
}
