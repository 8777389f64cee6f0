/*
 * Forwards to Transform.SetParent with the same arguments.
 */
using UnityEngine;

namespace BelmeZa.Extension.Unity
{
    public static class TransformExtension
    {
        public static void ChangeParentExt(this Transform aTransform, Transform aParent, bool aWorldPositionStays)
        {
            aTransform.SetParent(aParent, aWorldPositionStays);
        }
    }
}
