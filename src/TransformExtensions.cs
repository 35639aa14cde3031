/*
 * Provides 2D rotation helpers: each resets the rotation and turns it about the z axis by the
 * angle of the vector from the target to this transform. LookAt2D subtracts 180 degrees so the
 * transform faces the target; LookAwayFrom2D uses the angle unchanged so it faces away.
 */
using UnityEngine;

public static class TransformExtensions
{

    public static void LookAt2D(this Transform t, Vector3 worldPosition)
    {
        t.rotation = Quaternion.identity;
        // Atan2 of the target-to-self vector points away from the target; for a target directly to
        // the right it gives 180, and subtracting 180 leaves 0, so the transform faces +x.
        t.Rotate(Vector3.forward, Mathf.Atan2(t.position.y - worldPosition.y, t.position.x - worldPosition.x) * Mathf.Rad2Deg - 180);
    }

    public static void LookAt2D(this Transform t, Transform target)
    {
        t.rotation = Quaternion.identity;
        t.Rotate(Vector3.forward, Mathf.Atan2(t.position.y - target.position.y, t.position.x - target.position.x) * Mathf.Rad2Deg - 180);
    }

    public static void LookAwayFrom2D(this Transform t, Vector3 worldPosition)
    {
        t.rotation = Quaternion.identity;
        t.Rotate(Vector3.forward, Mathf.Atan2(t.position.y - worldPosition.y, t.position.x - worldPosition.x) * Mathf.Rad2Deg);
    }

    public static void LookAwayFrom2D(this Transform t, Transform target)
    {
        t.rotation = Quaternion.identity;
        t.Rotate(Vector3.forward, Mathf.Atan2(t.position.y - target.position.y, t.position.x - target.position.x) * Mathf.Rad2Deg);
    }
}
