/*
 * Runs one story session in the Main scene: StartGame stores the save data and loads the scene,
 * and Start waits for that data, checks it and then steps through StoryLog rows until a jump
 * leaves the valid range. Each row index goes through the progress setter, which applies liking,
 * aggressivity, flags, function tags and the scene setup. The loop then waits for the dialog, a
 * choice or a tap, plays any CG and picks the next row. After the last row it sends an ending
 * analytics event, can run a one-time questionnaire, and returns to the Title scene.
 */
using Extend;
using EXLReader;
using EXLReader.EXLData;
using NullableValueType;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainManager : MonoBehaviour
{

	static bool isLogEnabled = true;

	static void Log(string log)
	{
		if (isLogEnabled)
		{
			Debug.Log("[" + typeof(MainManager).Name + "] " + log);
		}
	}

	static void LogError(string log)
	{
		if (isLogEnabled)
		{
			Debug.LogError("[" + typeof(MainManager).Name + "] " + log);
		}
	}

	public static SaveDataGOG data { get; private set; }

	public static void StartGame(SaveDataGOG arg_data)
	{
		data = arg_data;
		SceneManager.LoadScene("Main");
	}

	StoryLog _theStoryLog;

	[SerializeField] AnimatedCanvas ui;

	IEnumerator Start()
	{
		ScreenFade.FadeIn(0);

		// The coroutine can start before StartGame has supplied data, so it waits here.
		yield return new WaitWhile(() => data == null);

		bool isDataInvalid = false;

        if (theStoryLog == null)
        {
            LogError("Cant start game. No story log found: " + data.storyLogName);
            isDataInvalid = true;
        }
        else if (progress >= theStoryLog.Count)
        {
            LogError("Cant start game. Progress is out of range");
            isDataInvalid = true;
        }

        if (isDataInvalid)
		{
            // The immediate return loads Title without a fade and stops this coroutine.
            ReturnToTitleScreen(true);
            yield break;
		}

        // Now, data is valid
        ScreenFade.FadeIn(0.5f);

		// A stored progress of -1 becomes 0. Because 0 differs from -1, the setter applies row 0's
		// liking, aggressivity and flag, but skips the hints. A saved value such as 7 equals
		// data.progress, so those stats are not added again, and only the chapter and scene are
		// restored.
		progress = (data.progress == -1) ? 0 : data.progress;

		while (true)
		{
			// Share Request
			if (!data.noCGUnlocked && !data.isSharingRequested && canConnectToFacebook)
			{
				data.isSharingRequested = true;
				ui.Page("SharingRequest");
				yield return new WaitWhile(() => ui.GetCurrentPage() == "SharingRequest");
			}

			// Dialog
			if (theStoryLog.Delay(progress).GetValue(0) >= 0)
			{
				if (theStoryLog.FadeIn(progress))
				{
					bool waitingForFade = true;
					ScreenFade.FadeIn(1, false, () => waitingForFade = false);
					yield return new WaitWhile(() => waitingForFade);
				}

				yield return new WaitForSeconds(theStoryLog.Delay(progress).GetValue(0));
				// While the dialog text is still animating, a move-on input finishes it instead of
				// advancing. The tap that advances is taken by the later wait.
				yield return new WaitUntil(() =>
				{
					if (!DialogManager.instance.isLerping)
					{
						return true;
					}
					else
					{
						if (isMovingOn)
						{
							DialogManager.instance.StopLerping();
						}
						return false;
					}
				});

				// Rows with no choice text leave ChoiceManager inactive. In that case the loop
				// waits for a tap or fast-forward instead of a picked result.
				ChoiceManager.instance.SetValue(theStoryLog.Choice1(progress), theStoryLog.Jump_Choice1(progress),
												theStoryLog.Choice2(progress), theStoryLog.Jump_Choice2(progress),
												theStoryLog.Choice3(progress), theStoryLog.Jump_Choice3(progress),
												theStoryLog.Choice4(progress), theStoryLog.Jump_Choice4(progress));
				if (ChoiceManager.instance.isActive)
				{
					yield return new WaitUntil(() => !ChoiceManager.instance.result.IsNull());
				}
				else
				{
                    yield return new WaitUntil(() => isMovingOn);
                }

				if (theStoryLog.FadeOut(progress))
				{
					bool waitingForFade = true;
					ScreenFade.FadeOut(1, false, () => waitingForFade = false);
					yield return new WaitWhile(() => waitingForFade);
					// The characters are reset only after the fade-out finishes, so they disappear
					// while the screen is dark.
					ChrController.Chr1.Reset();
					ChrController.Chr2.Reset();
					ChrController.ChrOffScreen.Reset();
					ChrController.Player.Reset();
				}
			}

			// CG
			string cgIdentity = theStoryLog.CG(progress);
			if (!string.IsNullOrEmpty(cgIdentity))
			{
				// This starts a connectivity test with an argument of 5. Its result sets
				// canConnectToFacebook for the sharing check on a later pass.
				if (!data.isSharingRequested)
				{
					NetworkTester.ConnectToURL("https://www.facebook.com", 5, (result) =>
					{
						canConnectToFacebook = result;
					});
				}

				bool cging;
				// The cameras are captured before the call, so both callbacks turn off and on the
				// same set.
				Camera[] cams = Camera.allCameras;
				// A raycast-blocking page is shown while the CG plays. Because the page is not
				// "Default", LateUpdate also blocks moving on.
				ui.Page("EmptyWithRaycastMask");
				cging = CGManager.Call(theStoryLog.CG(progress),
									   () =>
									   {
										   BGMManager.FadeToBGM("");
										   SFXManager.PlaySFX("");

									   	   FGSpriteManager.Set("");
									   	   ChrController.Chr1.Reset();
									   	   ChrController.Chr2.Reset();
									   	   ChrController.ChrOffScreen.Reset();
									   	   ChrController.Player.Reset();

									   	   foreach (Camera c in cams)
									   	   {
									   		   c.enabled = false;
									   	   }
									   },
									   () =>
									   {
										   if (data.noCGUnlocked)	data.noCGUnlocked = false;

									   	   cging = false;
									   	   foreach (Camera c in cams)
									   	   {
									   		   c.enabled = true;
									   	   }
									   });
				yield return new WaitWhile(() => cging);
				ui.Page("Default");
			}
            
            NullableInt jump;
			// A picked choice decides the jump and is then cleared, so the next row begins with no
			// pending result. Without a choice, the row's condition selects its success or failure
			// jump.
			if (ChoiceManager.instance.isActive)
			{
                jump = ChoiceManager.instance.result;
				ChoiceManager.instance.SetValue(null, default(NullableInt), null, default(NullableInt), null, default(NullableInt), null, default(NullableInt), null, default(NullableInt));
			}
			else
			{
				jump = data.CheckCondition(theStoryLog.Condition(progress)) ? theStoryLog.Jump_Success(progress) : theStoryLog.Jump_Failure(progress);
			}

			// A null jump advances one row. For example, at progress 10 with 11 rows, the target
			// is 11, which ends the loop.
			int targetProgress = jump.IsNull() ? progress + 1 : jump.GetValue(-1);

			if (targetProgress >= 0 && targetProgress < theStoryLog.Count)
			{
				progress = targetProgress;
			}
			else
			{
				// End
				break;
			}
		}

		Log("End");

        Hashtable customParams = new Hashtable();
        customParams.Add("StoryLogName", data.storyLogName);
        customParams.Add("EndingName", string.IsNullOrEmpty(data.endingName) ? "Unknown" : data.endingName);
        AnalySDKController.trackEvent("SecondTest_Ending", customParams);

        // The questionnaire runs only if a row tagged "[QA]" was reached and PlayerPrefs does not
        // already mark it finished.
        if (data.isGoingToEnterQA && !PlayerPrefsManager.GetBool(PlayerPrefsManager.DefinedKeys.bool_IsQAFinished))
        {
            yield return StartCoroutine(QA());
        }

        // Returning to Title with the gallery index set lets the title screen open the gallery for
        // this character.
        TitleManager.indexForGalleryAutoTrigger = GameConfig.GetCharacterIndex(data.characterIdentity);
        ReturnToTitleScreen();
    }

    public class QAContent
    {
        public string question;
        public string[] answers;

        /// <summary>
        /// There are always five answer slots. Missing answers stay null and extra ones are
        /// dropped, so three answers fill slots 0 to 2.
        /// </summary>
        public QAContent(string pQuestion, params string[] pAnswer)
        {
            question = pQuestion;
            answers = new string[5];
            for (int i = 0; i < 5; i++)
            {
                if (pAnswer.Length > i)
                    answers[i] = pAnswer[i];
            }
        }
    }

    IEnumerator QA()
    {
        string[] dialogQABegin = new string[] {
            "感謝體驗《Tender Land》試玩版，請完成6個選擇題，支持我們的開發。",
        };

        string[] dialogQAEnd = new string[] {
            "你的選擇已成功提交，謝謝！",
        };

        QAContent[] QAContents = new QAContent[]{
            new QAContent("[1/6]  請問你是……？", new string[]{"男生", "女生", "其他"}),
            new QAContent("[2/6]  你對以下哪個關鍵字最有興趣？", new string[]{"腹黑的霸道總裁", "深櫃明星", "傲嬌的富家少爺", "憨厚的鄰家小哥", "大貓虎仔（獸人）"}),
            new QAContent("[3/6]  你平時會在Steam平台購買遊戲嗎？", new string[]{"Steam是什麼？", "聽說過Steam，但沒有使用過", "擁有Steam賬號， 但是很少使用", "有感興趣的遊戲會在Steam平台購買", "我是Steam重度使用者"}),
            new QAContent("[4/6]  你是否想看到現有角色的番外，更多他們的故事？", new string[]{"沒有興趣", "一般", "感興趣", "比較感興趣", "非常感興趣"}),
            new QAContent("[5/6]  你是否想在同一個故事中遭遇、攻略多個角色？", new string[]{"沒有興趣", "一般", "感興趣", "比較感興趣", "非常感興趣"}),
            new QAContent("[6/6]  如果有额外的人物寫真CG，你会为它付费吗？", new string[]{"沒有興趣", "一般", "感興趣", "比較感興趣", "非常感興趣"}),
        };

        // The fade-out, two-second wait and fade-in cover the switch to a black background with no
        // characters.
        ui.Page("EmptyWithoutRaycastMask");

        ScreenFade.FadeOut(1);

        yield return new WaitForSeconds(2);

        ScreenFade.FadeIn(1);

        BGSpriteManager.Set("Black");
        FGSpriteManager.Set("");

        EnvironmentController.SetEnvironment("#FFFFFF", "#FFFFFF");
        ChrController.Player.Reset();
        ChrController.ChrOffScreen.Reset();
        ChrController.Chr2.Reset();
        ChrController.Chr1.Reset();

        for (int i = 0; i < dialogQABegin.Length; i++)
        {
            DialogManager.instance.SetDialog(null, dialogQABegin[i], null);
            yield return new WaitUntil(() => !DialogManager.instance.isLerping);
            // Each message needs the text to finish and then a touch that hits no UI.
            yield return new WaitUntil(() => InputManager.instance.TouchDown.value && UGUIUtility.isHitNothing);
        }

        Hashtable QAResult = new Hashtable();

        for (int i = 0; i < QAContents.Length; i++)
        {
            QAContent current = QAContents[i];
            DialogManager.instance.SetDialog(null, current.question, null);
            yield return new WaitUntil(() => !DialogManager.instance.isLerping);

			// Each answer slot maps to its 1-based number as the result. Empty slots get a null
			// value.
			ChoiceManager.instance.SetValue(current.answers[0], string.IsNullOrEmpty(current.answers[0]) ? default(NullableInt) : 1,
											current.answers[1], string.IsNullOrEmpty(current.answers[1]) ? default(NullableInt) : 2,
											current.answers[2], string.IsNullOrEmpty(current.answers[2]) ? default(NullableInt) : 3,
											current.answers[3], string.IsNullOrEmpty(current.answers[3]) ? default(NullableInt) : 4,
											current.answers[4], string.IsNullOrEmpty(current.answers[4]) ? default(NullableInt) : 5);
			yield return new WaitUntil(() => !ChoiceManager.instance.result.IsNull());

            // Results are keyed by question number 1 to 6, and each value is the chosen answer
            // number as a string.
            QAResult.Add(i + 1, ChoiceManager.instance.result.GetValue(-1).ToString());
        }

        AnalySDKController.trackEvent("SecondTest_QA", QAResult);
        // Setting the PlayerPrefs flag prevents the questionnaire from running again in later
        // sessions.
        PlayerPrefsManager.SetBool(PlayerPrefsManager.DefinedKeys.bool_IsQAFinished, true);

		for (int i = 0; i < dialogQAEnd.Length; i++)
		{
			DialogManager.instance.SetDialog(null, dialogQAEnd[i], null);
			yield return new WaitUntil(() => !DialogManager.instance.isLerping);
			yield return new WaitUntil(() => InputManager.instance.TouchDown.value && UGUIUtility.isHitNothing);
		}
    }


	StoryLog theStoryLog
	{
		get
		{
			// The StoryLog is looked up by name on first use and then cached.
			return _theStoryLog == null ? _theStoryLog = StoryLog.GetData(data.storyLogName) : _theStoryLog;
		}
	}
	int progress
	{
		get
		{
			return data.progress;
		}
		set
		{
			// Out-of-range values are logged and ignored, so progress and all row effects stay
			// unchanged.
			if (value < 0 || value >= theStoryLog.Count)
			{
				LogError("Progress is out of range");
				return;
			}

			// Stat changes, the flag and the function tag run only when the row actually changes.
			// Re-setting the same row only refreshes the chapter and scene.
			if (data.progress != value)
			{
				data.progress = value;
				data.liking += theStoryLog.Liking(value).GetValue(0);
				data.aggressivity += theStoryLog.Aggressivity(value).GetValue(0);
				data.AddFlag(theStoryLog.Flag(value));

                if (value != 0)
                {
                    if (theStoryLog.Liking(value).GetValue(0) > 0)
                    {
                        AudioManager.instance.PlayUISFX("UI/Possitive");
                        ParticleSystemController.Play("Possitive");
                        // If liking and aggressivity both change, the aggressivity hint replaces
                        // the liking text, because HintManager keeps one text.
                        HintManager.Set("好感度變化：上升");
                    }
                    else if (theStoryLog.Liking(value).GetValue(0) < 0)
                    {
                        AudioManager.instance.PlayUISFX("UI/Negative");
                        ParticleSystemController.Play("Negative");
                        HintManager.Set("好感度變化：下降");
                    }

                    if (theStoryLog.Aggressivity(value).GetValue(0) > 0)
                    {
                        AudioManager.instance.PlayUISFX("UI/Aggressive");
                        HintManager.Set("攻受值變化：攻");
                    }
                    else if (theStoryLog.Aggressivity(value).GetValue(0) < 0)
                    {
                        AudioManager.instance.PlayUISFX("UI/Submissive");
                        HintManager.Set("攻受值變化：受");
                    }
                }

                string func = theStoryLog.Function(value);

				if (!string.IsNullOrEmpty(func))
				{
					if (func.Equals("[QA]"))
					{
						Log("Call Function: [QA]. Will enter QA state after game");

						data.isGoingToEnterQA = true;
					}
                    else if (func.StartsWith("[Ending]"))
                    {
                        // For example, "[Ending]Good" stores "Good" as the ending name.
                        data.endingName = func.Substring("[Ending]".Length);

                        Log("Call Function: [Ending], Ending Name = " + data.endingName + ". It will be sent to mob analy after game");
                    }
                    else if (func.StartsWith("[Choice]"))
                    {
                        string choiceDescription = func.Substring("[Choice]".Length);

                        Log("Call Function: [Choice], Choice = " + choiceDescription);

                        Hashtable choiceResult = new Hashtable();
                        choiceResult.Add("StoryLogName", data.storyLogName);
                        choiceResult.Add("ChoiceDescription", choiceDescription);

                        AnalySDKController.trackEvent("SecondTest_Choice", choiceResult);
                    }
                    else
					{
						LogError("Call Function Fail: " + func + ". Undefined Function");
					}
				}
			}

			data.chapterName = theStoryLog.Chapter(value);

			// Rows with a negative Delay keep the current visuals and dialog. Only the chapter
			// name was updated above.
			if (theStoryLog.Delay(value).GetValue(0) >= 0)
			{
				BGSpriteManager.Set(theStoryLog.BGSprite(value));
				FGSpriteManager.Set(theStoryLog.FGSprite(value));
				BGMManager.FadeToBGM(theStoryLog.BGM(value));
				SFXManager.PlaySFX(theStoryLog.SFX(value));
				ParticleSystemController.Play(theStoryLog.Particle(value));
				EnvironmentController.SetEnvironment(theStoryLog.Ambient(value), theStoryLog.Light(value));

				if (theStoryLog.Shake(value))	Shaker.Shake(BGSpriteManager.instance.transform);

				DialogManager.instance.SetDialog(theStoryLog.Speaker(value), theStoryLog.DialogContent(value), data.playerName);

				// The player is always set up without a flank look. Chr1 and Chr2 take that
				// setting from the row.
				ChrController.Player.Set(this, "Player", theStoryLog.Player_Body(value), theStoryLog.Player_Headwear(value), theStoryLog.Player_Ani_Body(value), theStoryLog.Player_Ani_Face(value), false);

				ChrController.ChrOffScreen.Set(this, theStoryLog.ChrOffScreen(value), theStoryLog.ChrOffScreen_Body(value), theStoryLog.ChrOffScreen_Headwear(value), theStoryLog.ChrOffScreen_Ani_Body(value), theStoryLog.ChrOffScreen_Ani_Face(value), false);

				ChrController.Chr1.Set(this, theStoryLog.Chr1(value), theStoryLog.Chr1_Body(value), theStoryLog.Chr1_Headwear(value), theStoryLog.Chr1_Ani_Body(value), theStoryLog.Chr1_Ani_Face(value), theStoryLog.Chr1_LookFlank(value));
				ChrController.Chr2.Set(this, theStoryLog.Chr2(value), theStoryLog.Chr2_Body(value), theStoryLog.Chr2_Headwear(value), theStoryLog.Chr2_Ani_Body(value), theStoryLog.Chr2_Ani_Face(value), theStoryLog.Chr2_LookFlank(value));

				if (ChrController.Chr1.Equal(theStoryLog.Speaker(value)))	ChrController.Chr1.PlaySocketAnimation_OnChrSpeak();
				if (ChrController.Chr2.Equal(theStoryLog.Speaker(value)))	ChrController.Chr2.PlaySocketAnimation_OnChrSpeak();
			}
		}
	}

	void LateUpdate()
	{
        // Moving on is allowed only when no choice is waiting and the "Default" page is shown.
        // Fast-forward is enabled under the same rule.
        if (!ChoiceManager.instance.isActive || !ChoiceManager.instance.result.IsNull())
        {
            if (ui.GetCurrentPage().Equals("Default"))
            {
                canMoveOn = true;
                FastForwardController.instance.active = true;
            }
            else
            {
                canMoveOn = false;
                FastForwardController.instance.active = false;
            }
        }
        else
        {
            canMoveOn = false;
            FastForwardController.instance.active = false;
        }
    }

    bool canMoveOn;
    /// <summary>
    /// This is true while moving on is allowed and either fast-forward triggers or a touch hits no
    /// UI element.
    /// </summary>
    bool isMovingOn
    {
        get
        { 
            if (canMoveOn)
            {
				if(FastForwardController.instance.trigger)
                {
                    return true;
                }
                else if (InputManager.instance.TouchDown.value && UGUIUtility.isHitNothing)
                {
                    return true;
                }
            }
            return false;
        }
    }

    bool canConnectToFacebook;

	// For UI Event Handling
    public void ReturnToTitleScreen(bool immediately = false)
    {
        // Stopping coroutines ends Start's loop. Clearing data means a new StartGame is needed
        // before another session can run.
        StopAllCoroutines();
        data = null;

        // The raycast-blocking page stops input during the fade before Title loads.
        ui.Page("EmptyWithRaycastMask");
        if (immediately)
        {
            SceneManager.LoadScene("Title");
        }
        else
        {
            ScreenFade.FadeOut(1, false, () => SceneManager.LoadScene("Title"));
        }
	}
    public void ShareOnFacebook()
    {
        SolvoRioManager.Share_Facebook("https://www.facebook.com/ExampleGamePage/");
    }
}
