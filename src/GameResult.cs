using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Holds the result panel's UI references; GameMenu fills them in.
/// </summary>
public class GameResult : MonoBehaviour
{
    public Text score;
    public Text scoreMax;
    public Text LL;
    public Text LR;

    public Text PercentFinish;
    public Slider Process;

    public Transform Up;
    public Transform Down;

    // Start is called before the first frame update
    void Start()
    {

    }

    void Update()
    {

    }

}
