using System;

namespace BelmeZa
{
    /// <summary>
    /// An RData paired with an enum value, whose name the audio manager uses as the category.
    /// </summary>
    [Serializable]
    public class RDataAndEnum<E>
    {
        public RData m_RData;
        public E m_Enum;
        
        public RDataAndEnum(RData aData, E aEnum)
        {
            m_RData = aData;
            m_Enum = aEnum;
        }
    }
}
