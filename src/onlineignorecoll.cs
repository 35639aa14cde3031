/*
 * Only on the local player's instance, disables collisions between objects on layer 8.
 */
using UnityEngine;
using UnityEngine.Networking;

public class onlineignorecoll : NetworkBehaviour
{
    void Start()
    {
        if(!isLocalPlayer)
        {
            return;
        }

        Physics2D.IgnoreLayerCollision(8, 8, true);
    }

}
