/*
 * On Awake, picks one color at random from colors and applies it to every target Image, keeping
 * each image's own alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomColor : MonoBehaviour
{
    public Image[] targets;
    public Color[] colors;

    private void Awake()
    {
        var t = colors[Random.Range(0, colors.Length)];
        foreach (var item in targets)
        {
            t.a = item.color.a;
            item.color = t;
        }
    }
}
