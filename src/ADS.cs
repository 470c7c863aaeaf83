/*
 * Persistent singleton that initializes the TJSDKBase SDK once, when its Start runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ADS : SingleMonoDontDestroyOnLoad<ADS>
{
    private void Start()
    {
        TJSDKBase.Instance.Setup();
    }

    void SS()
    {
    }
}
