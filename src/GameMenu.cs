/*
 * Drives the main game UI across three states. GameStart and GameReady ask GameManager to switch
 * state, while OnGameStart, OnGameReady and OnGameResult fire the matching animator triggers and
 * fill labels from developData. The result screen compares progress against the level target from
 * Creater.LevelProcessFact and records a new best score. A new best sets needShowMarking when
 * there have been more than three plays, development mode is off and the player has not rated yet;
 * the next OnGameReady consumes the flag to open the rating prompt once. Rating calls the SDK,
 * marks hasMarking and unlocks the markReward skin.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using BelviNia.Rate;

public class GameMenu : SingleMono<GameMenu>
{
    private Animator animator;

    /// <summary>
    /// Set by OnGameResult and cleared by OnGameReady, so the rating prompt appears at most once
    /// per qualifying result.
    /// </summary>
    bool needShowMarking;

    [Header("评价渠道")]
    public RateApp.Channel channel;
    [Header("评价奖励皮肤")]
    public string markReward;

    public GameResult gameResult;

    public GameObject NewPlayerHelp;
    public GameObject NewPlayerMarking;
    [Space(10)]

    public Text scoreCur;
    public Text LL;
    public Text LR;
    public Slider Process;

    public GameObject voiceOn;
    public GameObject voiceOff;


    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void GameStart()
    {
        SingleMono<GameManager>.Instance.ChangeState(GameManager.GameState.Playing);
    }

    public void GameReady()
    {
        SingleMono<GameManager>.Instance.ChangeState(GameManager.GameState.Ready);
    }

    public void OnGameStart()
    {
        animator.SetTrigger("ToPlaying");

        var d = SingleMono<GameManager>.Instance.developData;

        LL.text = d.GameLevel.ToString();
        LR.text = (d.GameLevel + 1).ToString();
        // Passing false resets the label without firing the ScoreAdd animation.
        SetScore(0, false);
        Process.value = 0;
    }

    public void SetScore(int score, bool triggerAni = true)
    {
        scoreCur.text = MoneyShow.NumberBigToString(score);
        if (triggerAni)
        {
            animator.SetTrigger("ScoreAdd");
        }
    }

    public void NewPlayerHelpEnd()
    {
        SingleMono<GameManager>.Instance.developData.gamePlayCount++; ;
    }

    public void OnGameReady()
    {
        animator.SetTrigger("ToReady");

        // gamePlayCount rises on each result and in NewPlayerHelpEnd, so this help and its one
        // bonus coin appear only while the count is exactly 1.
        if (SingleMono<GameManager>.Instance.developData.gamePlayCount == 1)//1st
        {
            SingleMono<GameManager>.Instance.developData.Money += 1;
            NewPlayerHelp.gameObject.SetActive(true);
        }
        if (needShowMarking)
        {
            needShowMarking = false;
            NewPlayerMarking.gameObject.SetActive(true);
        }

        bool isVoiceMute = SingleMono<GameManager>.Instance.developData.voiceMute;

        voiceOn.SetActive(!isVoiceMute);
        voiceOff.SetActive(isVoiceMute);

        // Applies the saved mute again so the game's sound matches the toggle shown.
        if (isVoiceMute)
        {
            VoiceOff();
        }
    }

    public void OnGameResult()
    {
        SingleMono<GameManager>.Instance.developData.gamePlayCount++;
        animator.SetTrigger("ToResult");

        var pFact = Creater.Instance.LevelProcessFact;
        // x is the progress reached and y the level target; x below y means the level was not
        // cleared.
        if (pFact.x < pFact.y)
        {
            gameResult.Up.gameObject.SetActive(true);
            gameResult.Down.gameObject.SetActive(true);

            gameResult.score.text = MoneyShow.NumberBigToString((int)pFact.x);
            if (pFact.x > SingleMono<GameManager>.Instance.developData.MaxScore)
            {
                SingleMono<GameManager>.Instance.developData.MaxScore = (int)pFact.x;
                gameResult.scoreMax.text = "新纪录!" + MoneyShow.NumberBigToString(SingleMono<GameManager>.Instance.developData.MaxScore);
                if (!SingleMono<GameManager>.Instance.DevelopmentMode && !SingleMono<GameManager>.Instance.developData.hasMarking && SingleMono<GameManager>.Instance.developData.gamePlayCount > 3)
                {
                    needShowMarking = true;
                }
            }
            else
            {
                gameResult.scoreMax.text = "最高分:" + MoneyShow.NumberBigToString(SingleMono<GameManager>.Instance.developData.MaxScore);
            }

            gameResult.LL.text = SingleMono<GameManager>.Instance.developData.GameLevel.ToString();
            gameResult.LR.text = (SingleMono<GameManager>.Instance.developData.GameLevel + 1).ToString();
            // Fraction completed: x = 30 and y = 120 give 0.25, shown as "25%" because the "0."
            // format rounds to a whole number.
            float h = pFact.x / pFact.y;
            gameResult.PercentFinish.text = string.Format("{0}%已完成", (h * 100).ToString("0."));
            gameResult.Process.value = h;

            TJSDKBase.Instance.AnalyzeEvent("结算_没过关,完成度:" + h);
        }
        else
        {
            // On a cleared level only the lower result panel stays visible, and the bar is full.
            gameResult.Up.gameObject.SetActive(false);
            gameResult.Down.gameObject.SetActive(true);

            gameResult.LL.text = SingleMono<GameManager>.Instance.developData.GameLevel.ToString();
            gameResult.LR.text = (SingleMono<GameManager>.Instance.developData.GameLevel + 1).ToString();
            gameResult.PercentFinish.text = string.Format("第{0}关通过", SingleMono<GameManager>.Instance.developData.GameLevel);
            gameResult.Process.value = 1;

            TJSDKBase.Instance.AnalyzeEvent("结算_过关:" + SingleMono<GameManager>.Instance.developData.GameLevel);
        }
    }

    public void Marking()
    {
        TJSDKBase.Instance.RateGame(channel);
        SingleMono<GameManager>.Instance.developData.hasMarking = true;
        SingleMono<UnLockManager>.Instance.CheckSkinOn(markReward);
    }

    public void VoiceOn()
    {
        SingleMono<GameManager>.Instance.VoiceOn();
    }
    public void VoiceOff()
    {
        SingleMono<GameManager>.Instance.VoiceOff();
    }
}
