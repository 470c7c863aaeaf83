/*
 * Scrolling skin picker used for both character skins and weapon skins. Each instance registers
 * itself in a static field according to skinType and starts hidden. Each time it is enabled, it
 * rebuilds one button per skin, marks the locked ones and shows how many are unlocked. The scroll
 * position snaps to one step per skin, and GetCurSelect maps that position back to the index that
 * Sure applies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SkinSelect : MonoBehaviour
{
    public SkinType skinType;
    public GameObject skinPrefab;
    [Space(10)]
    public Text countSkin;
    public static SkinSelect InstanceSkin;
    public static SkinSelect InstanceSkinWeapon;
    ScrollRect scrollRect;
    float StepF;
    public Text unlockInfo;
    public GameObject NewSkinObj;
    public GameObject randomSkinOn;
    public GameObject randomSkinOff;
    public Text passWord;
    public enum SkinType { Skin, SkinWeapon }
    List<GameObject> skinIns = new List<GameObject>();
    void Awake()
    {
        switch (skinType)
        {
            case SkinType.Skin:
                InstanceSkin = this;
                break;
            case SkinType.SkinWeapon:
                InstanceSkinWeapon = this;
                break;
            default:
                break;
        }

        scrollRect = GetComponent<ScrollRect>();
        // Hidden at once; OnEnable builds the list when the picker is opened.
        gameObject.SetActive(false);
    }
    void Start()
    {
        scrollRect.horizontalNormalizedPosition = 0;
    }
    void OnDisable()
    {
        scrollRect.horizontalNormalizedPosition = 0;
    }
    void OnEnable()
    {
        NewSkinObj.SetActive(false);
        var skins = skinType == SkinType.Skin ? SingleMono<GameManager>.Instance.skinStrs_.Select(q => (SkinBase)q).ToArray() : SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs.Select(q => (SkinBase)q).ToArray();

        // Earlier buttons are destroyed first, so reopening the picker does not duplicate the
        // list.
        foreach (var i in skinIns)
        {
            Destroy(i);
        }
        skinIns.Clear();

        int count = 0;

        for (int i = 0; i < skins.Length; i++)
        {
            if (i == 0)
            {
                unlockInfo.text = skins[i].info;
            }
            // Clones are placed under skinPrefab's parent, and skinPrefab itself stays as the
            // template.
            var tGO = Instantiate(skinPrefab);
            tGO.SetActive(true);
            tGO.transform.SetParent(skinPrefab.transform.parent);
            tGO.GetComponent<Image>().sprite = skins[i].sprite;
            // Copied into locals so each click handler keeps its own index and text instead of the
            // loop's final values.
            var iClone = i;
            var sInfo = skins[i].info;
            tGO.GetComponent<Button>().onClick.AddListener(() =>
            {
                Move(iClone);
                unlockInfo.text = sInfo;
            });
            tGO.transform.localScale = Vector3.one;

            skinIns.Add(tGO);

            if (!skins[i].Enable)
            {
                // Child 0 of the item is shown for locked skins.
                tGO.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                ++count;
            }

        }
        // Distance between neighbouring steps in normalized scroll position: 5 skins give 0.25, so
        // skin i sits at i × 0.25.
        StepF = 1 / ((float)skins.Length - 1);
        scrollRect.horizontalScrollbar.numberOfSteps = skins.Length;
        countSkin.text = string.Format("{0}/{1}", count, skins.Length);
        if (skinType == SkinType.Skin)
        {
            if (SingleMono<GameManager>.Instance.developData.randomSkin)
            {
                randomSkinOn.SetActive(true);
                randomSkinOff.SetActive(false);
            }
            else
            {
                randomSkinOn.SetActive(false);
                randomSkinOff.SetActive(true);
            }
        }

        // Outside development mode, an interstitial ad is shown each time the picker opens, if one
        // is ready.
        if (!SingleMono<GameManager>.Instance.DevelopmentMode && TJSDKBase.Instance.IsInsertReady())
        {
            TJSDKBase.Instance.ShowInsert(null);
        }
    }
    /// <summary>
    /// Each click moves one step toward i, however far away i is.
    /// </summary>
    public void Move(int i)
    {
        var cur = GetCurSelect();

        if (i == cur)
        {
            return;
        }
        if (i > cur)
        {
            scrollRect.horizontalNormalizedPosition += StepF;
        }
        else
        {
            scrollRect.horizontalNormalizedPosition -= StepF;
        }
    }
    public void Sure()
    {
        if (skinType == SkinType.Skin)
        {
            var tSingleMono = SingleMono<GameManager>.Instance;
            var curSelect = tSingleMono.skinStrs_[GetCurSelect()];
            // Locked character skins are ignored here; for weapon skins, SkinsWeapon.SetSkin
            // itself ignores disabled entries.
            if (curSelect.Enable)
            {
                tSingleMono.SetSkin(curSelect);
            }

        }
        else if (skinType == SkinType.SkinWeapon)
        {
            var tSingleMono = SingleMono<SkinsWeapon>.Instance;
            var curSelect = tSingleMono.skinsWeaponStrs[GetCurSelect()];
            tSingleMono.SetSkin(curSelect);
        }
    }
    int GetCurSelect()
    {
        float numberSteps = scrollRect.horizontalScrollbar.numberOfSteps;
        // The tolerance is a fifth of 1/steps. Example: with 5 steps, position 0.5 gives nowA 2
        // and a tolerance of 0.04, so the result is index 2; position 0.45 gives 1.8, matches no
        // index and falls back to 0.
        float error = 1 / numberSteps * .2f;
        float now = scrollRect.horizontalNormalizedPosition;
        float nowA = (numberSteps - 1) * now;

        for (int i = 0; i < scrollRect.horizontalScrollbar.numberOfSteps; i++)
        {
            if (Mathf.Abs(nowA - i) < error)
            {
                return i;
            }
        }
        return 0;
    }
    public void NewSkin()
    {
        NewSkinObj.SetActive(true);
    }
    public void RandomSkinTrun(bool State)
    {
        SingleMono<GameManager>.Instance.developData.randomSkin = State;
        SingleMono<GameManager>.Instance.SaveData(true);
    }
    public void PassWordTry()
    {
        GetComponent<CodeGiftLocal>().Input(passWord.text);
    }
}
