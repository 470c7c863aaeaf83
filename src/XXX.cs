/*
 * A one-time unlock-all button. All unlocks every character and weapon skin through UnLockManager,
 * adds 900000000 money, saves, and sets the "All" PlayerPrefs flag. Start hides the button
 * whenever that flag exists, so calling Start at the end hides it immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class XXX : MonoBehaviour
{
    void Awake()
    {

    }
    void Start()
    {
        if (PlayerPrefs.HasKey("All"))
        {
            gameObject.SetActive(false);
        }
    }
    public void All()
    {
        foreach (var q in SingleMono<GameManager>.Instance.developData.skinStrs)
        {
            SingleMono<UnLockManager>.Instance.CheckSkinOn(q);
        }
        foreach (var q in SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs)
        {
            SingleMono<UnLockManager>.Instance.CheckSkinWeaponOn(q);
        }
        SingleMono<GameManager>.Instance.developData.Money += 900000000;
        SingleMono<GameManager>.Instance.SaveData(true);
        PlayerPrefs.SetString("All", "A");
        Start();
    }
}
