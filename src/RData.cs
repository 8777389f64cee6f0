using System;
using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// Reference to a resource by its path; two RData with the same path are equal.
    /// </summary>
    [Serializable]
    public class RData
    {
        /// <summary>
        /// Behaviour that runs the load coroutines, since RData is no behaviour.
        /// </summary>
        private class Loader : MonoBehaviour
        {
        }
        
        static private Loader m_Loader;
        
        public string m_Path;
        
        /// <summary>
        /// The loaded asset, null until Load ends and after Dispose, or when the asset is missing.
        /// </summary>
        [NonSerialized]
        public UnityEngine.Object target;
        
        public RData(string aPath)
        {
            m_Path = aPath;
        }
        
        public static bool IsNullOrEmpty(RData aData)
        {
            return aData == null || string.IsNullOrEmpty(aData.m_Path);
        }
        
        public Coroutine Load()
        {
            if (m_Loader == null)
            {
                m_Loader = new GameObject("RDataLoader").AddComponent<Loader>();
            }
            return m_Loader.StartCoroutine(Load_Internal());
        }
        
        private System.Collections.IEnumerator Load_Internal()
        {
            ResourceRequest request = Resources.LoadAsync(m_Path);
            yield return request;
            target = request.asset;
        }
        
        public void Dispose()
        {
            target = null;
        }
        
        public override string ToString()
        {
            return m_Path;
        }
        
        public override bool Equals(object aOther)
        {
            RData other = aOther as RData;
            return !ReferenceEquals(other, null) && other.m_Path == m_Path;
        }
        
        public override int GetHashCode()
        {
            return m_Path == null ? 0 : m_Path.GetHashCode();
        }
        
        public static bool operator ==(RData aLeft, RData aRight)
        {
            return ReferenceEquals(aLeft, null) ? ReferenceEquals(aRight, null) : aLeft.Equals(aRight);
        }
        
        public static bool operator !=(RData aLeft, RData aRight)
        {
            return !(aLeft == aRight);
        }
    }
}
