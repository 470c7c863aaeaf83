/*
 * Spawns a one-shot explosion on a UI canvas. It triggers a horizontal screen shake and scatters
 * the Cicles transforms around the centre. It then instantiates radial bars that shrink and move
 * outward, followed by square blocks that may fly outward through Mover. Instances are created in
 * batches of three per frame, and every offset is multiplied by SizeHelper.OneLength. DestroyTime
 * seconds after the last batch, the effect and its children are destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Effect
{
public class Boom : EffectBase
{
    public Transform[] Cicles;

    [Space(30)]
    public BoomShrink boomShrinkPrefab;
    public Vector2 BarLengthRange;

    [Space(30)]
    public GameObject BlockPrefab;

    public float CirclesOffset = 1;

    public int ShrinkBarCount = 12;
    public float BarMinPos = 30;
    public float BarMovePos = 30;

    public int BlockCount = 12;
    public Vector2 BlockPosRange = new Vector2(0, 10);
    public Vector2 BlockSizeRange = new Vector2(20, 60);

    public float DestroyTime = 2;

    /// <summary>
    /// Unity runs Start as a coroutine here, so the yields below spread spawning over several
    /// frames.
    /// </summary>
    IEnumerator Start()
    {
        transform.localScale = Vector3.one;

        SingleMono<Effect.ShockManager>.Instance.Excute();

        foreach (var c in Cicles)
        {
            // Each circle is placed CirclesOffset lengths from the centre, in a direction from
            // Tools.RandomDir.
            c.transform.position = transform.position + Tools.RandomDir() * CirclesOffset * SizeHelper.OneLength;
        }

        for (int i = 0; i < ShrinkBarCount; i++)
        {
            // Waits a frame before bars 0, 3, 6, 9 and so on, so the default 12 bars appear over
            // four frames.
            if (i % 3 == 0) yield return null;

            BoomShrink ins = Instantiate(boomShrinkPrefab);
            var rectTransform = ins.GetComponent<RectTransform>();
            var ss = rectTransform.sizeDelta;
            ss.x = Random.Range(BarLengthRange.x, BarLengthRange.y);
            rectTransform.sizeDelta = ss;

            ins.transform.SetParent(transform);
            ins.transform.localScale = Vector3.one;

            Vector3 dir = Tools.RandomDir();
            ins.transform.position = transform.position;

            Mover m = ins.GetComponent<Mover>();
            // A bar starts its own width plus BarMinPos from the centre and travels BarMovePos
            // further; for example, width 40 with the defaults 30 and 30 gives a at 70 and b at
            // 100 units along dir, each times OneLength.
            m.a = transform.position + dir * (ss.x + BarMinPos) * SizeHelper.OneLength;
            m.b = transform.position + dir * (ss.x + BarMinPos + BarMovePos) * SizeHelper.OneLength;

            // Replaces the centre position set above, so the bar starts at its Mover start point.
            ins.transform.position = m.a;

            Vector2 p1 = transform.position;
            Vector2 p2 = transform.position + dir * (ss.x + BarMinPos) * SizeHelper.OneLength;
            // p2 minus p1 is dir scaled by a positive amount, so theta is simply dir's angle in
            // degrees, which turns the bar's x axis outward.
            float angle = Mathf.Atan2(p2.y - p1.y, p2.x - p1.x);
            float theta = angle * 180 / Mathf.PI;
            ins.transform.rotation = Quaternion.Euler(Vector3.forward * theta);

            ins.gameObject.SetActive(true);
        }

        for (int i = 0; i < BlockCount; i++)
        {
            if (i % 3 == 0) yield return null;

            GameObject ins = Instantiate(BlockPrefab);

            ins.transform.SetParent(transform);
            ins.transform.rotation = Quaternion.Euler(Vector3.forward * (Random.Range(0, 180)));
            ins.transform.position = transform.position;

            Vector3 dir = Tools.RandomDir();
            Vector2 p1 = transform.position;
            Vector2 p2 = transform.position + dir * SizeHelper.OneLength;
            float angle = Mathf.Atan2(p2.y - p1.y, p2.x - p1.x);
            float theta = angle * 180 / Mathf.PI;
            ins.transform.rotation = Quaternion.Euler(Vector3.forward * theta);

            Mover m = ins.GetComponent<Mover>();
            // Blocks travel only when BlockPosRange is longer than 10; the default (0, 10) has
            // length exactly 10, so its Mover is disabled and the block stays at the centre.
            if (BlockPosRange.magnitude > 10)
            {
                m.a = transform.position;
                m.b = transform.position + dir * Random.Range(BlockPosRange.x, BlockPosRange.y) * SizeHelper.OneLength;
            }
            else
            {
                m.enabled = false;
            }

            // Blocks are square, with a random side length in BlockSizeRange.
            ins.GetComponent<RectTransform>().sizeDelta = Vector2.one * Random.Range(BlockSizeRange.x, BlockSizeRange.y);
            ins.transform.localScale = Vector3.one;
            ins.gameObject.SetActive(true);
        }

        // The wait starts after the last block batch, not at spawn time.
        yield return new WaitForSeconds(DestroyTime);
        Destroy(gameObject);
    }
}
}
