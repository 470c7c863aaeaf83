using System.Linq;
using UnityEngine;

/// <summary>
/// Unlocks skins and weapon skins: by the rules below when the level rises or the money spent
/// grows, or when a caller asks for one (gift codes, rating, unlock all). The callers save.
/// </summary>
public class UnLockManager : SingleMono<UnLockManager>
{
    [System.Serializable]
    public class UnLockRule
    {
        public SkinSelect.SkinType skinType;
        [Header("皮肤名(sceneName)")]
        public string name;
        [Header("达到等级解锁(0不按等级)")]
        public int level;
        [Header("累计花费金币解锁(0不按花费)")]
        public ulong moneyCost;
    }

    public UnLockRule[] rules;

    /// <summary>
    /// Unlocks each rule whose level lies in (oldLevel, newLevel].
    /// </summary>
    public void OnLevelChange(int oldLevel, int newLevel)
    {
        foreach (var rule in rules.Where(q => q.level > oldLevel && q.level <= newLevel))
        {
            UnLock(rule);
        }
    }

    /// <summary>
    /// Unlocks each rule whose cost is covered by the money spent so far; an unlocked one stays
    /// as it is.
    /// </summary>
    public void OnMoneyCost(ulong moneyCostAll)
    {
        foreach (var rule in rules.Where(q => q.moneyCost > 0 && q.moneyCost <= moneyCostAll))
        {
            UnLock(rule);
        }
    }

    void UnLock(UnLockRule rule)
    {
        if (rule.skinType == SkinSelect.SkinType.Skin)
        {
            CheckSkinOn(rule.name);
        }
        else
        {
            var weapon = SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs.FirstOrDefault(q => q.sceneName == rule.name);
            if (weapon != null)
            {
                CheckSkinWeaponOn(weapon);
            }
        }
    }

    /// <summary>
    /// A name that is not among the skins unlocks nothing.
    /// </summary>
    public bool CheckSkinOn(string sceneName)
    {
        var skin = SingleMono<GameManager>.Instance.developData.skinStrs.FirstOrDefault(q => q.sceneName == sceneName);
        return skin != null && CheckSkinOn(skin);
    }

    /// <summary>
    /// Unlocks a locked skin and shows the picker's badge; false when it was unlocked already.
    /// </summary>
    public bool CheckSkinOn(GameManager.SkinStr skinStr)
    {
        if (skinStr.Enable)
        {
            return false;
        }
        skinStr.Enable = true;
        SkinSelect.InstanceSkin.NewSkin();
        return true;
    }

    public bool CheckSkinWeaponOn(SkinsWeaponStr skinsWeaponStr)
    {
        if (skinsWeaponStr.Enable)
        {
            return false;
        }
        skinsWeaponStr.Enable = true;
        SkinSelect.InstanceSkinWeapon.NewSkin();
        return true;
    }
}
