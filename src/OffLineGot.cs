/*
 * Popup offering the money earned while away. Show sets the amount and displays it. The C button
 * adds it once, and the X2 button adds it times X only after an ad reports success; either path
 * saves and then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class OffLineGot : SingleMono<OffLineGot>
{
    public Text money;
    public Button C;
    public Button X2;
    public uint add;
    uint X = 2;
    void Start()
    {
        // Random.Range with integer bounds excludes the upper bound, so X is 2, 4 or 8.
        X = (uint)Mathf.Pow(2, Random.Range(1, 4));
        X2.GetComponentInChildren<Text>().text = "收入X" + X;
        C.onClick.AddListener(() =>
        {
            SingleMono<GameManager>.Instance.developData.Money += add;
            SingleMono<GameManager>.Instance.SaveData(true);
            Close();
            TJSDKBase.Instance.AnalyzeEvent("离线弹窗收集", null);
        });
        X2.onClick.AddListener(() =>
        {
            // If no ad is ready, the click does nothing.
            if (TJSDKBase.Instance.IsInsertReady())
            {
                TJSDKBase.Instance.ShowInsert((b) =>
                {
                    if (b)
                    {
                        SingleMono<GameManager>.Instance.developData.Money += add * X;
                        SingleMono<GameManager>.Instance.SaveData(true);
                        Close();
                        TJSDKBase.Instance.AnalyzeEvent("离线弹窗多倍收集", null);
                    }
                });
            }
        });
        // The popup hides itself after wiring the buttons and stays hidden until Show is called.
        Close();
    }
    public void Show(uint add)
    {
        gameObject.SetActive(true);
        this.add = add;
        money.text = MoneyShow.NumberBigToString(add);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
