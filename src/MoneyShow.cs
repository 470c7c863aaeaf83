/*
 * Displays the player's money in abbreviated form and animates changes to it. OnAdd starts a count
 * from one value to another over During seconds, and Update draws the interpolated value. A
 * background coroutine resyncs the text with the saved money whenever no count is running.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoneyShow : SingleMono<MoneyShow>
{
    Text text;
    Animator animator;
    ulong sour;
    ulong tar;
    public float During = 1;
    /// <summary>
    /// Starts above During, so no count animation runs until OnAdd resets it to 0.
    /// </summary>
    float t = 2;
    void Start()
    {
        text = GetComponentInChildren<Text>();
        animator = GetComponent<Animator>();

        StartCoroutine(UpdateInfo());
    }
    /// <summary>
    /// Every half second of real time, unless a count animation runs, re-reads the saved money and
    /// snaps both ends of the animation to it. This keeps the text in sync even if nothing calls
    /// OnAdd or SetValue.
    /// </summary>
    IEnumerator UpdateInfo()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(.5f);
            if (t / During <= 1) continue;
            text.text = NumberBigToString(SingleMono<GameManager>.Instance.developData.Money);
            sour = tar = SingleMono<GameManager>.Instance.developData.Money;
        }
    }
    void Update()
    {
        t += Time.deltaTime;
        if (t / During <= 1)
        {
            // Mathf.Lerp works in float, so very large amounts lose precision during the
            // animation. Example: sour 100, tar 200, During 1 and t 0.5 show 150.
            text.text = NumberBigToString((ulong)Mathf.Lerp(sour, tar, t / During));
        }
    }
    public void OnAdd(ulong sValue, ulong tValue)
    {
        animator.SetTrigger("Add");
        t = 0;
        sour = sValue;
        tar = tValue;
    }
    public void SetValue(ulong v)
    {
        // Setting both ends makes an animation that is still running end on v.
        sour = tar = v;
        text.text = NumberBigToString(v);
    }
    public static string NumberBigToString(int n)
    {
        return NumberBigToString((ulong)n);
    }
    public static string NumberBigToString(ulong n)
    {
        // The suffix is chosen by the number of decimal digits, and the value is divided down and
        // shown with two decimals: 1500 gives "1.50K" and 1234567 gives "1.23M".
        string s = n.ToString();
        if (s.Length > 21)
        {
            return ((float)n / Mathf.Pow(10, 21)).ToString("0.00") + "B";
        }
        else if (s.Length > 18)
        {
            return ((float)n / Mathf.Pow(10, 18)).ToString("0.00") + "E";
        }
        else if (s.Length > 15)
        {
            return ((float)n / Mathf.Pow(10, 15)).ToString("0.00") + "P";
        }
        else if (s.Length > 12)
        {
            return ((float)n / Mathf.Pow(10, 12)).ToString("0.00") + "T";
        }
        else if (s.Length > 9)
        {
            return ((float)n / Mathf.Pow(10, 9)).ToString("0.00") + "G";
        }
        else if (s.Length > 6)
        {
            return ((float)n / Mathf.Pow(10, 6)).ToString("0.00") + "M";
        }
        else if (s.Length > 3)
        {
            return ((float)n / Mathf.Pow(10, 3)).ToString("0.00") + "K";
        }
        else
        {
            return s;
        }
    }
}
