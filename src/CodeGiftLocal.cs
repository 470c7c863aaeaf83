/*
 * Redeems a typed gift code. The code picks a GiftType by its five-character head, and its numeric
 * tail must lie in that type's range. Every listed skin and weapon skin is then offered to
 * UnLockManager, and the names it reports as unlocked are collected into a message. The save is
 * written, a copy of info shows the message while a coroutine floats it upward, and then this
 * panel hides itself.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.Linq;

public class CodeGiftLocal: MonoBehaviour
{
    public GameObject info;


    public GiftType[] giftTypes;

    public float speedMove;

    
    [System.Serializable]
    public class GiftType
    {
        public string head;
        [Header("范围")]
        public int codeRangeA;
        [Header("范围")]
        public int codeRangeB;
        [Header("奖励皮肤")]
        public string[] skins;
        [Header("奖励武器皮肤")]
        public string[] skinsWeapon;
    }

    /// <summary>
    /// A code such as "ABCDE00042" splits into head "ABCDE" and value 42. A code is ignored without
    /// feedback if it is not ten characters long, has a non-numeric tail, has an unknown head, or
    /// has a value outside codeRangeA..codeRangeB.
    /// </summary>
    internal void Input(string c)
    {
        if (c.Length != 10)
            return;
        string head = c.Substring(0, 5);
        if (!int.TryParse(c.Substring(5), out int v))
        {
            return;
        }
        var ctCur = giftTypes.FirstOrDefault(q => q.head == head);
        if (ctCur == null)
            return;
        if (ctCur.codeRangeA > v || ctCur.codeRangeB < v)
            return;



        string getStr = string.Empty;
        // Each listed name must exist in skinStrs, because First throws when nothing matches.
        foreach (var skin in ctCur.skins)
        {
            var f = SingleMono<GameManager>.Instance.developData.skinStrs.First(q => q.sceneName == skin);
            if (SingleMono<UnLockManager>.Instance.CheckSkinOn(f))
            {
                getStr += "获得皮肤:" + f.sceneName + "\n";
            }
        }
        foreach (var s in ctCur.skinsWeapon)
        {
            var wp = SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs.First(q => q.sceneName == s);
            if (SingleMono<UnLockManager>.Instance.CheckSkinWeaponOn(wp))
            {
                getStr += "获得皮肤:" + wp.sceneName + "\n";
            }
        }
        SingleMono<GameManager>.Instance.SaveData(true);
        // An empty message means no reward reported a new unlock, so a fallback text is shown
        // instead.
        if (getStr == string.Empty)
            getStr = "已使用该类型礼包";
        GameObject glM = Instantiate(info);
        glM.transform.SetParent(Creater.Instance.canvas.transform);
        glM.SetActive(true);
        glM.transform.position = transform.position;
        glM.transform.localScale = Vector3.one;
        glM.GetComponentInChildren<Text>().text = getStr;
        // The coroutine runs on GameManager because this object is deactivated below, which would
        // stop a coroutine started on it.
        SingleMono<GameManager>.Instance.StartCoroutine(process(glM));
        Destroy(glM, 1);


        gameObject.SetActive(false);
    }

    IEnumerator process(GameObject ins)
    {
        float t = 0;
        while (t < 0.7f)
        {            
            yield return null;
            t += Time.deltaTime;
            ins.transform.position += Time.deltaTime * Vector3.up * speedMove * SizeHelper.OneLength;
        }
        Destroy(ins);
    }
}
