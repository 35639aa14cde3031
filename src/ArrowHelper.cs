/*
 * Each frame, turns this object in 2D to face whichever Enemy-tagged object lies nearest the
 * Player-tagged object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowHelper : MonoBehaviour
{
    GameObject[] Enemy;

    void Start()
    {
        StartCoroutine(Retarget());
    }

    IEnumerator Retarget()
    {
        while (true)
        {
            yield return null;
            // The search runs again every frame, so enemies spawned or destroyed since the last
            // frame are taken into account.
            Enemy = GameObject.FindGameObjectsWithTag("Enemy");
            if (GetClosestEnemy(Enemy)==null)
            {
                continue;
            }

            gameObject.transform.LookAt2D(GetClosestEnemy(Enemy).transform);
        }
    }

    GameObject GetClosestEnemy(GameObject[] enemies)
    {
        GameObject tMin = null;
        float minDist = Mathf.Infinity;
        // Distance is measured from the player, not from this object, so the arrow points at the
        // enemy nearest the player.
        Vector3 currentPos = GameObject.FindGameObjectWithTag("Player").transform.position;
        foreach (GameObject t in enemies)
        {
            // A destroyed entry compares equal to null and makes the whole search return null, so
            // Retarget keeps the previous rotation for that frame.
            if(t== null)
            {
                return null;
            }
            float dist = Vector3.Distance(t.transform.position, currentPos);
            // A strict comparison keeps the first of two equally near enemies; with an empty array
            // tMin stays null.
            if (dist < minDist)
            {
                tMin = t;
                minDist = dist;
            }
        }
        return tMin;
    }

}
