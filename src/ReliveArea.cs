/*
 * Runs the revive countdown after the player dies. Enter freezes game time and starts Process,
 * which drains imageProcess over WaitDeathTime seconds of real time. ToWaitAlive pauses the
 * countdown while a rewarded ad plays; development mode skips the ad. On success the state becomes
 * Live and Process revives the player; on failure it returns to WaitDeath and the countdown
 * resumes. GiveUp, a timeout or having no tries left leads to the result screen.
 */
using System.Collections;
using System.Collections.Generic;
using BelviNia.TJIOS;
using UnityEngine;
using UnityEngine.UI;

public class ReliveArea : SingleMono<ReliveArea>
{
    public Image imageProcess;
    public int leftTryCount;
    public float WaitDeathTime = 5;
    public bool hasBenUseRelive;
    public enum PlayerState { Live, WaitDeath, WaitAlive, Death }
    PlayerState playerState;
    void Start()
    {
        gameObject.SetActive(false);
    }
    public void Enter()
    {
        gameObject.SetActive(true);
        StartCoroutine(Process());
    }
    void Exit()
    {
        gameObject.SetActive(false);
    }
    public void ToWaitAlive()
    {
        StartCoroutine(ToWaitAliveI());
    }
    public void GiveUp()
    {
        playerState = PlayerState.Death;
        TJSDKBase.Instance.AnalyzeEvent("复活_放弃复活", null);
    }
    public void OnGameStart()
    {
        leftTryCount = 1;
        hasBenUseRelive = false;
    }
    IEnumerator ToWaitAliveI()
    {
        playerState = PlayerState.WaitAlive;
        if (SingleMono<GameManager>.Instance.DevelopmentMode)
        {
            yield return null;
            hasBenUseRelive = true;
            leftTryCount--;
            playerState = PlayerState.Live;
            yield break;
        }
        if (!TJSDKBase.Instance.IsIncentReady())
        {
            playerState = PlayerState.WaitDeath;
            yield break;
        }
        TJSDKBase.Instance.ShowIncent((b) =>
        {
            if (b)
            {
                hasBenUseRelive = true;
                leftTryCount--;
                playerState = PlayerState.Live;
                TJSDKBase.Instance.AnalyzeEvent("复活_看了广告复活", null);
            }
            else
            {
                playerState = PlayerState.WaitDeath;
            }
        });
    }
    IEnumerator Process()
    {
        // With timeScale at 0, the countdown has to use unscaled time.
        Time.timeScale = 0;
        playerState = PlayerState.WaitDeath;
        float t = 0;
        // With no tries left, the loop exits on its first pass.
        if (leftTryCount <= 0)
        {
            playerState = PlayerState.Death;
        }
        while (true)
        {
            yield return null;
            t += Time.unscaledDeltaTime;
            // The fill goes from 1 to 0; with WaitDeathTime 5, it reads 0.6 after 2 s.
            imageProcess.fillAmount = 1 - t / WaitDeathTime;
            if (t > WaitDeathTime || playerState == PlayerState.Death)
            {
                Time.timeScale = 1;
                // Progress is capped at 99% of the target; for example, a y of 100 caps x at 99.
                if (SingleMono<Creater>.Instance.LevelProcessFact.x >= SingleMono<Creater>.Instance.LevelProcessFact.y)
                {
                    SingleMono<Creater>.Instance.LevelProcessFact.x = SingleMono<Creater>.Instance.LevelProcessFact.y * 0.99f;
                }
                SingleMono<GameManager>.Instance.ChangeState(GameManager.GameState.Result);
                Exit();
                yield break;
            }
            // t is not advanced in this loop, so time spent watching the ad does not count against
            // the countdown.
            while (playerState == PlayerState.WaitAlive)
            {
                yield return null;
                if (playerState == PlayerState.Live)
                {
                    Time.timeScale = 1;
                    SingleMono<Creater>.Instance.ToDropBalls();
                    SingleMono<Player>.Instance.Relive();
                    Exit();
                    yield break;
                }
            }
        }
    }
}
