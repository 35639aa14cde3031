/*
 * Networked player body: only the local player reads the on-screen controls into pos, and each
 * physics step applies pos as an impulse, so remote copies keep pos at zero.
 */
using UnityEngine;
using UnityEngine.Networking;
using CnControls;

public class raggyonline : NetworkBehaviour  
{
    Rigidbody2D myrb;
    Vector3 pos;


    void Start()
    {
        myrb = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        pos = new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"), 0);
        

    }
    void FixedUpdate()
    {
        myrb.AddForce(pos * 3, ForceMode2D.Impulse);
    }

}
