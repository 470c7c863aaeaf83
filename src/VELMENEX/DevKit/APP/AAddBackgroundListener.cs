/*
 * An abstract KBI service that takes an action to register as a background listener.
 */
using UnityEngine;

namespace VELMENEX.DevKit.APP
{
    public abstract class AAddBackgroundListener : KBI<AAddBackgroundListener>
    {
        public abstract void AddBackgroundListener(System.Action a);
    }
}
