/*
 * Upgrade panel for four persistent stats in GameManager.developData: fire speed, fire damage,
 * money percent and offline money percent. Each stat has a paid entry, an ad entry and a worker
 * method, and all of them go through DevelopPub, which charges the price, raises level and value,
 * refreshes the labels and saves. A coroutine re-checks every half second which upgrades the
 * current money covers. Update hides the ad buttons for a minute after any ad-funded upgrade.
 * Raising fire speed, fire damage and money percent past level 1 reveals the next stat's button,
 * in that order.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class D_Menu : MonoBehaviour
{
    public Text FireSpeed;
    public Text FireDamage;
    public Text MoneyP;
    public Text OffLineMoneyP;

    public Text MoneyNext_FireSpeed;
    public Text MoneyNext_FireDamage;
    public Text MoneyNext_MoneyP;
    public Text MoneyNext_OffLineMoneyP;

    public Animator MoneyEnough_FireSpeed;
    public Animator MoneyEnough_FireDamage;
    public Animator MoneyEnough_MoneyP;
    public Animator MoneyEnough_OffLineMoneyP;

    public Image MoneyEnoughImg_FireSpeed;
    public Image MoneyEnoughImg_FireDamage;
    public Image MoneyEnoughImg_MoneyP;
    public Image MoneyEnoughImg_OffLineMoneyP;

    public GameObject Button_FireDamage;
    public GameObject Button_MoneyP;
    public GameObject Button_OfflineMoneyP;

    public Button[] AdsButtons;


    [Header("PayCoins(n)=8^(0.035*(PayLv(n)-1)+PayCoins(n-1) : '0.035'")]
    public float p = 0.035f;

    /// <summary>
    /// Seconds since the last ad-funded upgrade. Starting above 60 leaves the ad buttons visible at
    /// first, and resetting it to 0 hides them for 60 seconds.
    /// </summary>
    float adsCd = 70;
    Coroutine vMoneyEnoughCheck;
    /// <summary>
    /// Each price is the previous price plus 8^(p*(lv-1)), truncated. With p = 0.035, level 1 adds
    /// 8^0 = 1 and level 11 adds about 2.07, so a stored cost of 100 gives 102.
    /// </summary>
    private int GetCostMoney(int lv, int sourceValue)
    {
        float v = sourceValue + Mathf.Pow(8, (p * (lv - 1)));
        return (int)v;
    }

    /// <summary>
    /// Waits in real seconds, so the affordability markers keep updating even while the time scale
    /// is zero.
    /// </summary>
    IEnumerator MoneyEnoughCheck()
    {
        var d = SingleMono<GameManager>.Instance.developData;
        while (true)
        {
            yield return new WaitForSecondsRealtime(.5f);
            EveryCheck(d.Level_FireSpeed, d.CostMoney_FireSpeed, d.Money, MoneyEnough_FireSpeed, MoneyEnoughImg_FireSpeed);
            EveryCheck(d.Level_FireDamage, d.CostMoney_FireDamage, d.Money, MoneyEnough_FireDamage, MoneyEnoughImg_FireDamage);
            EveryCheck(d.Level_MoneyP, d.CostMoney_MoneyP, d.Money, MoneyEnough_MoneyP, MoneyEnoughImg_MoneyP);
            EveryCheck(d.Level_OffLineMoneyP, d.CostMoney_OffLineMoneyP, d.Money, MoneyEnough_OffLineMoneyP, MoneyEnoughImg_OffLineMoneyP);
        }
    }

    /// <summary>
    /// Computes the same next price DevelopPub would charge and sets the animator's MoneyEnough
    /// flag. The image is hidden when the price is affordable and shown otherwise.
    /// </summary>
    void EveryCheck(int lv, int costCur, ulong money, Animator ani, Image image)
    {
        int c = GetCostMoney(lv, costCur);
        // The int price is cast to uint so it can be compared with the ulong balance.
        if ((uint)c <= money)
        {
            ani.SetBool("MoneyEnough", true);
            image.gameObject.SetActive(false);
        }
        else
        {
            ani.SetBool("MoneyEnough", false);
            image.gameObject.SetActive(true);
        }
    }
    delegate float GetValueUp(float V);
    /// <summary>
    /// 0成功
    /// </summary>
    private int DevelopPub(ref int Value, ref int Level_X, ref int CostMoney_X, Text ShowValue, Text ShowNextCost, GetValueUp valueDeal, string endStr, bool free = false)
    {
        var d = SingleMono<GameManager>.Instance.developData;
        int costMoney = GetCostMoney(Level_X, CostMoney_X);
        if (!free && d.Money < (ulong)costMoney)
        {
            return costMoney - (int)d.Money;
        }
        if (!free)
        {
            // Storing the price just paid as CostMoney_X makes it the base of the next price, so
            // costs keep accumulating level after level.
            CostMoney_X = costMoney;
            d.Money -= (ulong)CostMoney_X;
            Level_X += 1;
            Value = (int)valueDeal(Value);
            ShowValue.text = Value + endStr;
            int costMoneyN = GetCostMoney(Level_X, CostMoney_X);
            ShowNextCost.text = MoneyShow.NumberBigToString(costMoneyN);
        }
        else
        {
            // A free upgrade only applies valueDeal. Level and stored cost stay as they were, so
            // the next paid price does not change and its label needs no refresh.
            Value = (int)valueDeal(Value);
        }
        ShowValue.text = Value + endStr;
        // Every successful upgrade, paid or free, is saved at once.
        SingleMono<GameManager>.Instance.SaveData(true);
        return 0;
    }
    void Update()
    {
        adsCd += Time.deltaTime;
        // All ad buttons share this single cooldown.
        if (adsCd < 60)
        {
            foreach (var i in AdsButtons)
            {
                i.gameObject.SetActive(false);
            }
        }
        else
        {
            foreach (var i in AdsButtons)
            {
                i.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Development mode grants the upgrade directly and skips the ad.
    /// </summary>
    public void DevelopFireSpeed_ByAds()
    {
        if (SingleMono<GameManager>.Instance.DevelopmentMode)
        {
            DevelopFireSpeed_(true);
            adsCd = 0;
            return;
        }
        // When no interstitial ad is ready, the press is dropped with no feedback.
        if (!TJSDKBase.Instance.IsInsertReady())
        {


            return;
        }
        // The upgrade is granted and the cooldown restarted only when the ad callback reports
        // true.
        TJSDKBase.Instance.ShowInsert((b) => {
            if (b)
            {
                DevelopFireSpeed_(true);
                adsCd = 0;
            }
        });
    }

    public void DevelopFireSpeed()
    {
        DevelopFireSpeed_(false);
    }

    public void DevelopFireSpeed_(bool free)
    {
        var d = SingleMono<GameManager>.Instance.developData;

        int suc = DevelopPub(ref d.FireSpeed, ref d.Level_FireSpeed, ref d.CostMoney_FireSpeed, FireSpeed, MoneyNext_FireSpeed, (float v) => v + 1, "/s", free);
        // The reveal check runs even on a failed purchase, since it only reads the current level.
        if (d.Level_FireSpeed > 1)
        {
            Button_FireDamage.SetActive(true);
        }
        // Only a completed upgrade is reported to analytics; a free upgrade always returns 0.
        if (suc == 0)
        {
            TJSDKBase.Instance.AnalyzeEvent("主界面强化射速");
        }
    }

    public void DevelopFireDamage_ByAds()
    {
        if (SingleMono<GameManager>.Instance.DevelopmentMode)
        {
            DevelopFireDamage_(true);
            adsCd = 0;
            return;
        }
        if (!TJSDKBase.Instance.IsInsertReady())
        {

            return;
        }
        TJSDKBase.Instance.ShowInsert((b) => {
            if (b)
            {
                DevelopFireDamage_(true);
                adsCd = 0;
            }
        });
    }

    public void DevelopFireDamage()
    {
        DevelopFireDamage_(false);
    }

    public void DevelopFireDamage_(bool free)
    {
        var d = SingleMono<GameManager>.Instance.developData;

        int suc = DevelopPub(ref d.FireDamage, ref d.Level_FireDamage, ref d.CostMoney_FireDamage, FireDamage, MoneyNext_FireDamage, (float v) => v + 1, string.Empty, free);
        if (d.Level_FireDamage > 1)
        {
            Button_MoneyP.SetActive(true);
        }
        if (suc == 0)
        {
            TJSDKBase.Instance.AnalyzeEvent("主界面强化火力");
        }
    }

    public void DevelopMoneyP_ByAds()
    {
        if (SingleMono<GameManager>.Instance.DevelopmentMode)
        {
            DevelopMoneyP_(true);
            adsCd = 0;
            return;
        }
        if (!TJSDKBase.Instance.IsInsertReady())
        {

            return;
        }
        TJSDKBase.Instance.ShowInsert((b) => {
            if (b)
            {
                DevelopMoneyP_(true);
                adsCd = 0;
            }
        });
    }

    public void DevelopMoneyP()
    {
        DevelopMoneyP_(false);
    }

    public void DevelopMoneyP_(bool free)
    {
        var d = SingleMono<GameManager>.Instance.developData;

        // Money percent grows by 10 per upgrade. Raising its level past 1 reveals the offline
        // money button, the last in the chain.
        int suc = DevelopPub(ref d.MoneyP, ref d.Level_MoneyP, ref d.CostMoney_MoneyP, MoneyP, MoneyNext_MoneyP, (float v) => v + 10, "%", free);
        if (d.Level_MoneyP > 1)
        {
            Button_OfflineMoneyP.SetActive(true);
        }
        if (suc == 0)
        {
            TJSDKBase.Instance.AnalyzeEvent("主界面强化金币");
        }
    }

    public void DevelopOffLineMoneyP_ByAds()
    {
        if (SingleMono<GameManager>.Instance.DevelopmentMode)
        {
            DevelopOffLineMoneyP_(true);
            adsCd = 0;
            return;
        }
        if (!TJSDKBase.Instance.IsInsertReady())
        {

            return;
        }
        TJSDKBase.Instance.ShowInsert((b) => {
            if (b)
            {
                DevelopOffLineMoneyP_(true);
                adsCd = 0;
            }
        });
    }

    public void DevelopOffLineMoneyP()
    {
        DevelopOffLineMoneyP_(false);
    }

    public void DevelopOffLineMoneyP_(bool free)
    {
        var d = SingleMono<GameManager>.Instance.developData;

        // Offline money percent also grows by 10 but reveals nothing further.
        int suc = DevelopPub(ref d.OffLineMoneyP, ref d.Level_OffLineMoneyP, ref d.CostMoney_OffLineMoneyP, OffLineMoneyP, MoneyNext_OffLineMoneyP, (float v) => v + 10, "%", free);
        if (suc == 0)
        {
            TJSDKBase.Instance.AnalyzeEvent("主界面强化离线金币");
        }
    }

    /// <summary>
    /// Any earlier check loop is stopped before a new one starts, so only one runs per enable.
    /// </summary>
    private void OnEnable()
    {
        if (vMoneyEnoughCheck != null)
            StopCoroutine(vMoneyEnoughCheck);
        vMoneyEnoughCheck = StartCoroutine(MoneyEnoughCheck());
    }
    /// <summary>
    /// Fills the value and next-price labels from saved data and reveals again the buttons already
    /// unlocked by earlier upgrades.
    /// </summary>
    void Start()
    {
        var d = SingleMono<GameManager>.Instance.developData;

        FireSpeed.text = d.FireSpeed + "/s";
        FireDamage.text = d.FireDamage + string.Empty;
        MoneyP.text = d.MoneyP + "%";
        OffLineMoneyP.text = d.OffLineMoneyP + "%";

        MoneyNext_FireSpeed.text = MoneyShow.NumberBigToString(GetCostMoney(d.Level_FireSpeed, d.CostMoney_FireSpeed));
        MoneyNext_FireDamage.text = MoneyShow.NumberBigToString(GetCostMoney(d.Level_FireDamage, d.CostMoney_FireDamage));
        MoneyNext_MoneyP.text = MoneyShow.NumberBigToString(GetCostMoney(d.Level_MoneyP, d.CostMoney_MoneyP));
        MoneyNext_OffLineMoneyP.text = MoneyShow.NumberBigToString(GetCostMoney(d.Level_OffLineMoneyP, d.CostMoney_OffLineMoneyP));


        if (d.Level_FireSpeed > 1)
        {
            Button_FireDamage.SetActive(true);
        }
        if (d.Level_FireDamage > 1)
        {
            Button_MoneyP.SetActive(true);
        }
        if (d.Level_MoneyP > 1)
        {
            Button_OfflineMoneyP.SetActive(true);
        }
    }


}
