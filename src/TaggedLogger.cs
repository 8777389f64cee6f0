/*
 * Puts a bracketed tag before each message and passes it to Debug at the matching level. Get
 * builds a new logger on every call.
 */
using UnityEngine;

namespace BelmeZa.Logging
{
    /// <summary>
    /// Writes each message through Debug with its tag in front.
    /// </summary>
    public class TaggedLogger
    {
        private string m_Tag;
        
        private TaggedLogger(string aTag)
        {
            m_Tag = aTag;
        }
        
        public static TaggedLogger Get(string aTag)
        {
            return new TaggedLogger(aTag);
        }
        
        public void Log(string aMessage)
        {
            // A logger with tag "Audio" writes "x" as "[Audio] x".
            Debug.Log(string.Format("[{0}] {1}", m_Tag, aMessage));
        }
        
        public void LogWarning(string aMessage)
        {
            Debug.LogWarning(string.Format("[{0}] {1}", m_Tag, aMessage));
        }
        
        public void LogError(string aMessage)
        {
            Debug.LogError(string.Format("[{0}] {1}", m_Tag, aMessage));
        }
    }
}
