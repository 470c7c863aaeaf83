/*
 * An abstract KBI service that displays a message string.
 */
using VELMENEX.DevKit.APP;
using UnityEngine;

namespace VELMENEX.DevKit.APP
{
    public abstract class AShowMessage : KBI<AShowMessage>
    {
        public abstract void ShowMessage(string msg);
    }
}
