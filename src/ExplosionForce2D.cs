/*
 * A static helper pushes a body away from a point, with force falling linearly from expForce at
 * the center to zero at expRadius.
 */
using UnityEngine;

public class ExplosionForce2D : MonoBehaviour
{
    public float Power;
    public float Radius;

    public static void AddExplosionForce(Rigidbody2D body, float expForce, Vector3 expPosition,
                                                     float expRadius)
    {
        var dir = (body.transform.position - expPosition);
        // For example, radius 10 at distance 4 gives calc 0.6; beyond the radius calc is clamped
        // to 0.
        float calc = 1 - (dir.magnitude / expRadius);
        if (calc <= 0)
        {
            calc = 0;
        }

        body.AddForce(dir.normalized * expForce * calc);
    }
}
