/*
 * A UI object whose RootTransform is its RectTransform and whose Parent is a logical parent kept
 * apart from the transform hierarchy. Extension methods read and write a RectTransform's anchored
 * position, z rotation and x-y scale.
 */
using UnityEngine;

namespace Norvelix.Pretend
{
    public class PtdObject : MonoBehaviour
    {
        public RectTransform RootTransform
        {
            // The cast throws when the transform is not a RectTransform.
            get { return (RectTransform)transform; }
        }

        public PtdObject Parent { get; private set; }

        public void SetParent(PtdObject parent)
        {
            Parent = parent;
        }
    }

    public class BaseSenderEv
    {
    }

    public static class RectTransformExtensions
    {
        public static Vector2 Pos(this RectTransform transform)
        {
            return transform.anchoredPosition;
        }

        public static void SetPos(this RectTransform transform, Vector2 pos)
        {
            transform.anchoredPosition = pos;
        }

        public static float Rotation(this RectTransform transform)
        {
            return transform.localEulerAngles.z;
        }

        public static void SetRotation(this RectTransform transform, float rotation)
        {
            // Only z changes; x and y keep their current Euler angles.
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, rotation);
        }

        public static void SetScale(this RectTransform transform, Vector2 scale)
        {
            // z scale is always set to 1.
            transform.localScale = new Vector3(scale.x, scale.y, 1f);
        }
    }
}
