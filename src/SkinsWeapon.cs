/*
 * Holds the weapon skins, swaps the player object for the chosen skin's object and remembers the
 * choice in saved data.
 */
using System.Linq;
using UnityEngine;

public class SkinsWeapon : SingleMonoDontDestroyOnLoad<SkinsWeapon>
{
    public SkinsWeaponStr[] skinsWeaponStrs;
    public void SetSkin(string curSkinWeapon)
    {
        // Unknown names and disabled skins are ignored.
        var skinsWeaponStr = skinsWeaponStrs.FirstOrDefault(q => q.sceneName == curSkinWeapon);
        if (skinsWeaponStr == null)
        {
            return;
        }
        SetSkin(skinsWeaponStr);
    }
    public void SetSkin(SkinsWeaponStr s)
    {

        if (!s.Enable)
        {
            return;
        }
        StartCoroutine(Process(s));
    }
    System.Collections.IEnumerator Process(SkinsWeaponStr s)
    {
        // After 0.1 s of real time, the new object takes the old object's parent, position and
        // sibling index. The old object is then destroyed and the skin's sceneName is saved.
        yield return new WaitForSecondsRealtime(.1f);
        var pSource = SingleMono<Player>.Instance.gameObject;
        DestroyImmediate(SingleMono<Player>.Instance);
        var ins = Instantiate(s.skinObj);
        ins.transform.SetParent(pSource.transform.parent);
        ins.transform.position = pSource.transform.position;
        ins.transform.localScale = Vector3.one;
        ins.transform.SetSiblingIndex(pSource.transform.GetSiblingIndex());
        ins.SetActive(true);
        Destroy(pSource);
        SingleMono<GameManager>.Instance.developData.curSkinWeapon = s.sceneName;
        SingleMono<GameManager>.Instance.SaveData(true);
    }
}
