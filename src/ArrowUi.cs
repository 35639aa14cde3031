/*
 * Every frame, copies the rotation of the scene object named "arrow" onto this object, so it
 * mirrors that object's pointing direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowUi : MonoBehaviour
{
    GameObject arrowHelper;
    void Start()
    {
        arrowHelper = GameObject.Find("arrow");
        StartCoroutine(Direction());
    }

    IEnumerator Direction()
    {
        while (true)
        {
            yield return null;
            gameObject.transform.rotation = arrowHelper.transform.rotation;
        }
    }
}
