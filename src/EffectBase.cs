/*
 * Empty abstract base type for effect components such as Boom.
 */
using UnityEngine;

public abstract class EffectBase : MonoBehaviour
{
}
