/*
 * Scrolls the background pieces by moveSpeed per second. Every 2 s, any piece less than maxDis
 * units above this object is moved to 500 units above the highest piece, with SizeHelper.OneLength
 * as the unit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkyControl : MonoBehaviour
{
    public Vector2 moveSpeed;
    public Transform[] targets;
    public float maxDis = 1000;
    IEnumerator Start()
    {
        while (true)
        {
            foreach (var t in targets)
            {
                if (t.position.y - transform.position.y < maxDis * SizeHelper.OneLength)
                {
                    var tPos = t.position;
                    tPos.y = targets.Select(q => q.position.y).Max() + 500 * SizeHelper.OneLength;
                    t.position = tPos;
                }
            }
            yield return new WaitForSeconds(2);
        }
    }
    void Update()
    {
        foreach (var t in targets)
        {
            t.Translate(moveSpeed * Time.deltaTime);
        }
    }
}
