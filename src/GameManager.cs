/*
 * Persistent singleton that owns the saved game data and drives the Ready, Playing and Result
 * states. Start loads the SkinsWeapon scene additively and merges the JSON saved in PlayerPrefs
 * into the default skin and weapon lists. It then picks a skin scene, enters Ready and offers
 * offline earnings. Each state change notifies the GameMenu, Creater, Player and ReliveArea
 * singletons, then the GameStart, GameReady and GameResult actions. InitFinish keeps the Money and
 * GameLevel setters from touching the UI or unlocks until loading has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#region GLOBAL

public class GameManager : SingleMonoDontDestroyOnLoad<GameManager>
{
	/// <summary>
	/// Checks once per real-time second: if the state is Playing but the Player component is
	/// disabled, it reruns the start sequence without changing gameState.
	/// </summary>
	IEnumerator gameHelpProcess()
	{
		while (true)
		{
			yield return new WaitForSecondsRealtime(1);

			if (gameState == GameState.Playing && !SingleMono<Player>.Instance.enabled)
			{
				ToGameStart();
			}
		}
	}

	/// <summary>
	/// The order matters: the weapon list can be copied only after SkinsWeapon has loaded, and skin
	/// selection runs only after the merge.
	/// </summary>
	IEnumerator Start()
	{
		StartCoroutine(gameHelpProcess());

		// Waits for the additive SkinsWeapon scene, because the merge below reads the SkinsWeapon
		// singleton's list.
		yield return SceneManager.LoadSceneAsync("SkinsWeapon", LoadSceneMode.Additive);

		StartCoroutine(SaveDayTime());

		// On a first run there is no saved string, so the inspector defaults stay as they are.
		string savedData = PlayerPrefs.GetString("developData");
		if (!string.IsNullOrEmpty(savedData))
		{
			// Copies the default entries before they are overwritten, so saved JSON only supplies
			// Enable flags for sceneNames that still exist; saved entries with unknown names are
			// dropped, and new defaults keep their default flags, sprite and info.
			var tempStrs = new SkinStr[developData.skinStrs.Length];
			for (int i = 0; i < tempStrs.Length; i++)
			{
				tempStrs[i] = new SkinStr(developData.skinStrs[i]);
			}

			var tempWeaponStrs = new SkinsWeaponStr[SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs.Length];
			for (int i = 0; i < tempWeaponStrs.Length; i++)
			{
				tempWeaponStrs[i] = new SkinsWeaponStr(SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs[i]);
			}

			// JsonUtility writes fields only, so money and gameLevel are restored directly without
			// running the property setters.
			JsonUtility.FromJsonOverwrite(savedData, developData);

			foreach (var skinStr in developData.skinStrs)
			{
				// Matching is by sceneName; with duplicate names, only the first default entry is
				// updated.
				var tt = tempStrs.FirstOrDefault((q) => { return q.sceneName == skinStr.sceneName; });
				if (tt != null)
				{
					tt.Enable = skinStr.Enable;
				}
			}

			foreach (var weaponStr in developData.skinsWeaponStrs)
			{
				var tt = tempWeaponStrs.FirstOrDefault((q) => { return q.sceneName == weaponStr.sceneName; });
				if (tt != null)
				{
					tt.Enable = weaponStr.Enable;
				}
			}

			developData.skinStrs = tempStrs;
			// The merged weapon list lives on SkinsWeapon, and SaveData copies it back into
			// developData.
			SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs = tempWeaponStrs;
		}

		// From here on, Money and GameLevel changes notify MoneyShow and UnLockManager.
		InitFinish = true;

		if (developData.randomSkin)
		{
			var t = skinStrs_.Where((q) => { var e = true; return q.Enable == e; }).ToArray();

			// Yielding the returned Coroutine waits for the scene load; when SetSkin returns null
			// because the skin is already active, this waits only a frame.
			yield return RandomSkin(t);
		}
		else
		{
			// If curSkin is empty or matches no skin, the current scene is kept.
			if (!string.IsNullOrEmpty(developData.curSkin))
			{
				var find = skinStrs_.FirstOrDefault((q) => { return q.sceneName == developData.curSkin; });
				if (find != null)
				{
					yield return SetSkin(find);
				}
			}
		}

		ToGameReady();

		DateTime lastGameDataTime;

		if (!string.IsNullOrEmpty(developData.LastGameDataTime)
			&& DateTime.TryParse(developData.LastGameDataTime, out lastGameDataTime))
		{
			// Offline time is measured from the last time stamp saved.
			TimeSpan now_last = DateTime.Now - lastGameDataTime;

			// Assigning Money to itself runs the setter's equal-value branch, which sets MoneyShow
			// to the current amount and sends the unchanged MoneyCostAll to UnLockManager.
			developData.Money = developData.Money;
			// A negative span, when the clock is earlier than the stamp, counts as 0 minutes.
			ulong v = now_last.TotalMinutes > 0 ? (ulong)now_last.TotalMinutes : 0;

			if (v != 0)
			{
				// Offline time is capped at 360 minutes.
				v = v > 360 ? 360 : v;

				// Minutes times MoneyP percent times OffLineMoneyP percent; for example, 120
				// minutes with MoneyP 100 and OffLineMoneyP 150 gives 120 × 100 / 100 × 150 / 100
				// = 180.
				uint v2 = (uint)((float)(v * (uint)developData.MoneyP) / 100f
					* (float)(uint)developData.OffLineMoneyP / 100);

				SingleMono<OffLineGot>.Instance.Show(v2);
			}
		}
	}

	/// <summary>
	/// Every 10 real seconds it saves and refreshes the time stamp used for offline earnings.
	/// </summary>
	IEnumerator SaveDayTime()
	{
		while (true)
		{
			yield return new WaitForSecondsRealtime(10);

			SaveData();
		}
	}

	/// <summary>
	/// Logs an analytics event naming the target scene, then loads that scene in place of the
	/// active one.
	/// </summary>
	public UnityEngine.Coroutine SetSkin(SkinStr skinStr)
	{
		// Returns null when the skin is already the active scene, so nothing loads.
		if (skinStr.sceneName == SceneManager.GetActiveScene().name)
		{
			return null;
		}
		TJSDKBase.Instance.AnalyzeEvent("切换皮肤到" + skinStr.sceneName);
		return StartCoroutine(SetSkinI(skinStr));
	}

	IEnumerator SetSkinI(SkinStr skinStr)
	{
		developData.curSkin = skinStr.sceneName;


		// Saving without the time stamp keeps the offline-earnings start time unchanged.
		SaveData(false);

		yield return SceneManager.LoadSceneAsync(skinStr.sceneName);

        // The Ready notifications go out only after this short real-time wait following the load.
        yield return new WaitForSecondsRealtime(0.1f);

		ToGameReady();
	}

	/// <summary>
	/// Deletes every PlayerPrefs key, not only developData; the in-memory developData stays as it
	/// is until the next save writes it back.
	/// </summary>
	[ContextMenu("ResetDevelopData")]
	public void ResetDevelopData()
	{
		PlayerPrefs.DeleteAll();
	}

    /// <summary>
    /// gameState changes only after the handlers run, so they still see the previous state.
    /// </summary>
    public void ChangeState(GameState t)
	{
		switch (t)
		{
			case GameState.Playing:

				ToGameStart();

				break;

			case GameState.Ready:

				ToGameReady();

				break;

			case GameState.Result:

				// A Result request is ignored unless the game is Playing, and gameState then stays
				// the same.
				if (gameState != GameState.Playing)
				{
					return;
				}

				ToGameResult();

				break;
		}

		gameState = t;
	}

	/// <summary>
	/// Starts a timed analytics event keyed by the current level, which ToGameResult ends with the
	/// same key.
	/// </summary>
	private void ToGameStart()
	{
        TJSDKBase.Instance.AnalyzeEventBegin("gameProcess" + developData.GameLevel);

		SingleMono<GameMenu>.Instance.OnGameStart();
		SingleMono<Creater>.Instance.OnGameStart();
		SingleMono<Player>.Instance.OnGameStart();
		SingleMono<ReliveArea>.Instance.OnGameStart();

		GameStart?.Invoke();
	}

	/// <summary>
	/// Draws again until the pick differs from the active scene; a one-entry list goes straight to
	/// SetSkin.
	/// </summary>
	UnityEngine.Coroutine RandomSkin(SkinStr[] r)
	{
		if (r.Length == 1)
		{
			return SetSkin(r[0]);
		}

		var s = r[UnityEngine.Random.Range(0, r.Length)];

		if (s.sceneName == SceneManager.GetActiveScene().name)
		{
			return RandomSkin(r);
		}

		return SetSkin(s);
	}

	/// <summary>
	/// Editor helper that stamps the last save 20 days back, so the next launch hits the 360-minute
	/// offline cap.
	/// </summary>
	[ContextMenu("SetDaTime")]
	public void SetDaTime()
	{
		developData.LastGameDataTime = DateTime.Now.AddDays(-20).ToString();
		PlayerPrefs.SetString("developData", JsonUtility.ToJson(developData));
		PlayerPrefs.Save();
	}

    /// <summary>
    /// Applies the saved weapon skin, performs any skin switch requested at the last result, and
    /// then notifies the scene singletons.
    /// </summary>
    private void ToGameReady()
	{
		SingleMono<SkinsWeapon>.Instance.SetSkin(developData.curSkinWeapon);

		// The flag is cleared before switching, because the switch's SetSkinI calls ToGameReady
		// again after loading and must not switch a second time.
		if (needRandom)
		{
			needRandom = false;

			var try_ = skinStrs_.Where((q) => { var e = true; return q.Enable == e; }).ToArray();

			RandomSkin(try_);
		}

		SingleMono<Player>.Instance.OnGameReady();
		SingleMono<Creater>.Instance.OnGameReady();
		SingleMono<GameMenu>.Instance.OnGameReady();

		GameReady?.Invoke();

		// Interstitials run only when the relive was not used. The counter starts at 0, so the
		// first eligible Ready shows an ad when one is ready and resets the counter to 2. After
		// that it counts 1, then 0, so an ad shows every third time; DevelopmentMode or an unready
		// ad only counts down.
		if (!SingleMono<ReliveArea>.Instance.hasBenUseRelive)
		{
			if (!DevelopmentMode && AdsCount <= 0
				&& TJSDKBase.Instance.IsInsertReady())
			{
				AdsCount = 2;

				TJSDKBase.Instance.ShowInsert((bool b) =>
				{
				}, new BelviNia.TJIOS.CallBackInfo());

			}
            else
            {
                AdsCount--;
            }
		}
	}

	private void ToGameResult()
	{
        SingleMono<Creater>.Instance.OnGameResult();
		SingleMono<GameMenu>.Instance.OnGameResult();
		SingleMono<Player>.Instance.OnGameResult();

		GameResult?.Invoke();

		// x below y in LevelProcessFact counts as a failure; anything else counts as a level
		// finish.
		var p = SingleMono<Creater>.Instance.LevelProcessFact;

		// Ends the timed event using the level from before any increment, matching the key from
		// ToGameStart.
		TJSDKBase.Instance.AnalyzeEventEnd("gameProcess" + developData.GameLevel);

		if (p.x < p.y)
        {
            developData.TryMoreHelp++;
            TJSDKBase.Instance.AnalyzeEvent("gameFail" + developData.GameLevel);
        }
		else
		{
			// Setting GameLevel notifies UnLockManager, so the finish event below logs the new
			// level.
			developData.GameLevel++;
			ToGameLvUp();
            TJSDKBase.Instance.AnalyzeEvent("gameFinish" + developData.GameLevel);
        }

        
        SaveData();

		// When random skins are on, the next ToGameReady switches skin.
		if (developData.randomSkin)
		{
			needRandom = true;
		}
	}

	/// <summary>
	/// Pass false to keep LastGameDataTime unchanged.
	/// </summary>
	public void SaveData(bool saveTime = true)
	{
		if (saveTime)
		{
			developData.LastGameDataTime = DateTime.Now.ToString();
		}

		// Copies the weapon list back from SkinsWeapon, where Start put the merged list.
		developData.skinsWeaponStrs = SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs;

		PlayerPrefs.SetString("developData", JsonUtility.ToJson(developData));
		PlayerPrefs.Save();
	}

	private void ToGameLvUp()
	{
		developData.TryMoreHelp = 0;
	}

    public void VoiceOn()
    {
        developData.voiceMute = false;
        SaveData();

        // Mutes this object's own AudioSource with its mute flag, whereas AudioManager changes the
        // volume on its source.
        GetComponent<AudioSource>().mute = false;
    }

    public void VoiceOff()
    {
        developData.voiceMute = true;
        SaveData();

        GetComponent<AudioSource>().mute = true;
    }

    /// <summary>
    /// Returns the live array, so changes to its entries change developData.
    /// </summary>
    public SkinStr[] skinStrs_
    {
        get
        {
            var skins = developData.skinStrs;
            return skins;
        }
    }

    /// <summary>
    /// Editor helpers that switch to the first or second skin; they need at least one or two
    /// entries.
    /// </summary>
    [ContextMenu("TTScene0")]
    public void TTScene0()
	{
		SetSkin(skinStrs_[0]);
	}

	[ContextMenu("TTScene1")]
	public void TTScene1()
	{
		SetSkin(skinStrs_[1]);
	}

    // Data Class

    [System.Serializable]
	public class DevelopStr
	{
		/// <summary>
		/// Saved as JSON under the developData PlayerPrefs key; JsonUtility stores fields, not
		/// properties.
		/// </summary>
		public SkinStr[] skinStrs;
		public SkinsWeaponStr[] skinsWeaponStrs;

		public int FireSpeed = 2;
		public int FireDamage = 1;
		/// <summary>
		/// MoneyP and OffLineMoneyP are percentages and are divided by 100 in the offline-earnings
		/// formula.
		/// </summary>
		public int MoneyP = 100;
		public int OffLineMoneyP = 100;

		public int Level_FireSpeed = 1;
		public int Level_FireDamage = 1;
		public int Level_MoneyP = 1;
		public int Level_OffLineMoneyP = 1;

		public int CostMoney_FireSpeed;
		public int CostMoney_FireDamage;
		public int CostMoney_MoneyP;
		public int CostMoney_OffLineMoneyP;

		/// <summary>
		/// Writing this field directly skips the MoneyShow and UnLockManager updates in the Money
		/// setter.
		/// </summary>
		public ulong money;
		public ulong Money
		{
			get
			{
				return money;
			}
			set
			{
				// After init, a rise animates MoneyShow from the old value to the new one. A drop
				// or an equal value sets MoneyShow directly and adds the difference to
				// MoneyCostAll; for example, 500 to 320 adds 180.
				if (SingleMono<GameManager>.Instance.InitFinish)
                {
                    if (value > money)
                    {                       
                        SingleMono<MoneyShow>.Instance.OnAdd(money, value);
                    }
                    else
                    {
                        SingleMono<MoneyShow>.Instance.SetValue(value);                     
                        MoneyCostAll += money - value;
                    }
                }
				money = value;
			}
		}

		public ulong moneyCostAll;
		public ulong MoneyCostAll
		{
			get
			{
				return moneyCostAll;
			}
			set
			{
				// Each set sends the running spent total, not the increment, to UnLockManager.
				moneyCostAll = value;
                SingleMono<UnLockManager>.Instance.OnMoneyCost(moneyCostAll);
            }
		}

		public int gameLevel;
		public int GameLevel
		{
			get
			{
				return gameLevel;
			}
			set
			{
				// UnLockManager receives the old and new level before the new one is stored.
				if (SingleMono<GameManager>.Instance.InitFinish)
				{
					SingleMono<UnLockManager>.Instance.OnLevelChange(gameLevel, value);
				}
				gameLevel = value;
			}
		}

		public int TryMoreHelp;
		public int MaxScore;

		/// <summary>
		/// Written as DateTime.Now.ToString() and read back with DateTime.TryParse.
		/// </summary>
		public string LastGameDataTime;

		public int gamePlayCount;

		public bool hasMarking;

		public bool randomSkin;

		public string curSkin;
		public string curSkinWeapon;

        public bool voiceMute;
	}

    [System.Serializable]
    public class SkinStr : SkinBase
    {
        /// <summary>
        /// Copies sprite, sceneName, Enable and info, so Start can keep the defaults before the
        /// saved JSON replaces the array.
        /// </summary>
        public SkinStr(SkinStr skinStr)
        {
            sprite = skinStr.sprite;
            sceneName = skinStr.sceneName;
            Enable = skinStr.Enable;
            info = skinStr.info;
        }
    }

    public enum GameState
    {
        Ready, Playing, Result
    };
    /// <summary>
    /// Invoked after the singletons have been notified of each state change.
    /// </summary>
    public System.Action GameStart, GameReady, GameResult;

    #region Info Need Save

    public DevelopStr developData;

    #endregion

    /// <summary>
    /// Set when a result happens with randomSkin on, and used once by the next ToGameReady.
    /// </summary>
    bool needRandom;

    public bool DevelopmentMode;
    public GameState gameState;

    /// <summary>
    /// Interstitial countdown that ToGameReady decrements and resets to 2.
    /// </summary>
    int AdsCount;

    [System.NonSerialized]
    public Bullet bullet;
    [System.NonSerialized]
    public bool InitFinish;
    [System.NonSerialized]
    public bool LoginMoneyOccur;
}

#endregion
