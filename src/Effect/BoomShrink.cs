/*
 * Shrinks a bar's RectTransform width linearly from its starting width to minLength over
 * ShrinkTime seconds, then destroys it DestroyAfterShrink seconds later.
 */
using UnityEngine;

namespace Effect
{
public class BoomShrink : MonoBehaviour
{
    RectTransform rectTransform;
    public float ShrinkTime = 1;

    float max;
    public float minLength = 7;

    public float DestroyAfterShrink = 0.5f;
    float t;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        // The width is read once, here, so any width the spawner set before this Start runs
        // becomes the starting width.
        max = rectTransform.sizeDelta.x;
    }

    void Update()
    {
        t += Time.deltaTime;
        var t2 = rectTransform.sizeDelta;
        // Lerp clamps t / ShrinkTime to 1, so the width holds at minLength for the remaining
        // DestroyAfterShrink time.
        t2.x = Mathf.Lerp(max, minLength, t / ShrinkTime);
        rectTransform.sizeDelta = t2;

        if (t > ShrinkTime + DestroyAfterShrink)
        {
            Destroy(gameObject);
        }
    }
}
}
