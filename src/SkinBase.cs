/*
 * Data for one selectable skin. SkinsWeaponStr adds the object to spawn and a constructor that
 * copies every field from another instance.
 */
using UnityEngine;

public class SkinBase
{
    public string sceneName;
    public string info;
    public bool Enable;
    public Sprite sprite;
}
[System.Serializable]
public class SkinsWeaponStr : SkinBase
{
    public GameObject skinObj;
    public SkinsWeaponStr(SkinsWeaponStr skinsWeaponStr)
    {
        sceneName = skinsWeaponStr.sceneName;
        info = skinsWeaponStr.info;
        Enable = skinsWeaponStr.Enable;
        sprite = skinsWeaponStr.sprite;
        skinObj = skinsWeaponStr.skinObj;
    }
}
