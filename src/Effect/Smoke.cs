/*
 * Each time it is enabled, it scatters BlockCount randomly sized and rotated blocks outward from
 * the centre. Each block is moved by a Mover added at runtime, and the whole object is destroyed
 * after DestroyTime seconds.
 */
using UnityEngine;

namespace Effect
{
public class Smoke : MonoBehaviour
{
    public GameObject BlockPrefab;
    public int BlockCount = 5;
    public Vector2 BlockPosRange = new Vector2(10, 30);
    public Vector2 BlockSizeRange = new Vector2(10, 30);

    public float DestroyTime = 0.6f;

    private void OnEnable()
    {
        transform.localScale = Vector3.one;

        for (int i = 0; i < BlockCount; i++)
        {
            GameObject ins = Instantiate(BlockPrefab);
            ins.gameObject.SetActive(true);
            ins.transform.SetParent(transform);

            var g = ins.AddComponent<Mover>();
            g.a = transform.position;
            // Each block travels a random distance in BlockPosRange, times OneLength, in a random
            // direction.
            g.b = transform.position + Tools.RandomDir() * Random.Range(BlockPosRange.x, BlockPosRange.y) * SizeHelper.OneLength;
            // Movement ends 0.1 s before destruction; with the default 0.6 s, a block travels for
            // 0.5 s.
            g.During = DestroyTime - 0.1f;

            ins.transform.GetComponent<RectTransform>().sizeDelta
                = Vector2.one * Random.Range(BlockSizeRange.x,
                    BlockSizeRange.y);

            ins.transform.rotation = Quaternion.Euler(Vector3.forward * Random.Range(0, 180));
            ins.transform.localScale = Vector3.one;
        }

        // Destroys this object through a coroutine running on this component.
        Tools.DestroyDelayT(this, DestroyTime);
    }
}
}
