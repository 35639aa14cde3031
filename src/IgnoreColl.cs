/*
 * On start, turns off collisions between objects on layer 8 for the whole physics world.
 */
using UnityEngine;

public class IgnoreColl : MonoBehaviour
{
    void Start()
    {
        Physics2D.IgnoreLayerCollision(8, 8, true);
    }
}
