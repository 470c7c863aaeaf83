/*
 * Writes the formatted best score into its Text every frame, so changes to MaxScore show at once.
 */
using UnityEngine.UI;
using UnityEngine;

public class HighScore : MonoBehaviour
{
    Text text;

    void Start()
    {
        text = GetComponent<Text>();
    }

    void FreshScore()
    {
        text.text = MoneyShow.NumberBigToString(SingleMono<GameManager>.Instance.developData.MaxScore);
    }



    void Update()
    {
        FreshScore();
    }
}
