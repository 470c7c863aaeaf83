/*
 * Scene singleton that plays a vertical or horizontal screen shake by setting the ShockV or ShockH
 * trigger on its Animator.
 */
using DG.Tweening;
using UnityEngine;

namespace Effect
{
public class ShockManager : SingleMono<ShockManager>
{
    Animator animator;
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Defaults to horizontal, and needs Start to have run first so that animator is set.
    /// </summary>
    public void Excute(bool EffectV = false)
    {
        if (EffectV)
        {
            animator.SetTrigger("ShockV");
        }
        else
        {
            animator.SetTrigger("ShockH");
        }
    }
}
}
