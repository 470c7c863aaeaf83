/*
 * Lets callers recolor this object's Image or Text from a hex string given without the leading #.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHelpFunc : MonoBehaviour
{
    Image image;
    Text text;

    public bool imageOn = true;
    public bool textOn = false;

    /// <summary>
    /// Components are fetched only here, so imageOn and textOn must be set before Start runs.
    /// </summary>
    void Start()
    {
        if (imageOn)
        {
            image = GetComponent<Image>();
        }

        if (textOn)
        {
            text = GetComponent<Text>();
        }
    }

    /// <summary>
    /// Ignored when imageOn is false; a string that fails to parse, such as "zz0000", leaves the
    /// color unchanged, while forms like "FF0000" or "FF000080" are accepted.
    /// </summary>
    public void SetImageColor(string c)
    {
        if (!imageOn)
        {
            return;
        }

        Color color;
        if (ColorUtility.TryParseHtmlString("#" + c, out color))
        {
            image.color = color;
        }
    }

    public void SetTextColor(string c)
    {
        if (!textOn)
        {
            return;
        }

        Color color;
        if (ColorUtility.TryParseHtmlString("#" + c, out color))
        {
            text.color = color;
        }
    }
}
