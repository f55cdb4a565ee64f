/*
 * Drives the raid boss top screen. Initialize binds its buttons once, and OnActiveLayout sets up
 * the global chrome and music each time the layout is shown, then logs in to the server and hands
 * off to AfterLogin. AfterLogin opens the name input popup for a player with no name. Otherwise it
 * refreshes the current boss id, downloads boss data only when that id has changed, and calls
 * SetImage to fill in dates, points, the meter and character positions. SetImage then restarts
 * several self-repeating animation chains, all kept in one Animator that Loop advances every
 * frame.
 */
using System;
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;
using Debug = com.dornetro.unityLibraries.L2.Debug;

public class Layout_RaidBossTop : L2_LayoutController 
{
    /// <summary>
    /// Being static, this keeps its value across instances of this layout. AfterLogin shows
    /// Layout_RaidBossTeamEffect while it is true and then sets it back to false, so each time it
    /// is set gives one showing.
    /// </summary>
    public static bool needTeamChangeEffect = false;
    /// <summary>
    /// Boss id whose data was last downloaded here. It starts at 0, so the first fetched id that
    /// differs from 0 triggers a full boss data download.
    /// </summary>
    public int beforBossId = 0;

    /// <summary>
    /// Holds every named animation chain started below; none of them moves unless Loop keeps
    /// calling Update.
    /// </summary>
    private Animator animator = new Animator();

    public override void Initialize()
    {
        isFirstLayout = true;

        // Each handler plays the tap sound first and then leaves for another scene or layout; the
        // clip is loaded again on every tap.
        ClickEvent.SetOnClickEvent(Find("Header/Button_Back"), () => { Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip); Control.ChangeScene("FarmScene");}, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Bottom/Button_RaidBoss"), () => { Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip); Control.ChangeLayout("Layout_RaidBoss");} ,UIButtonMessage.Trigger.OnClick);
        // viewRankingIndex is set to 0 right before the switch, so the ranking screen opens at
        // index 0 whatever was viewed before.
        ClickEvent.SetOnClickEvent(Find("Bottom/Button_Ranking"), () => { Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip); Layout_RaidBossRanking.viewRankingIndex = 0; Control.ChangeLayout("Layout_RaidBossRanking");}, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Bottom/Button_Prize"), () => { Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip); Control.ChangeLayout("Layout_RaidBossRankingPrize");}, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Bottom/Button_RaidbossShop"), () => { Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip); Control.ChangeScene("ShopScene", "Layout_RaidBossShop");}, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Bottom/Button_MedalChange"), () => { Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip); Control.ChangeLayout("Layout_PropertyShop");}, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Bottom/Button_Rule"), () => { Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip); GetLayout("Popup_Rule").GetComponent<PopupController>().OpenPopup(); }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(GetLayout("Popup_BossChange").Find("Alpha/Contents/PopupName_ButtonOK"), () => { Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip); ReInitialize(); }, UIButtonMessage.Trigger.OnClick);

        // Without debug mode the Debug panel is hidden and Initialize returns here, so the debug
        // attack button gets no handler.
        if (!Debug.isEnableDebug)
        {
            Hide("Debug");
            return;
        }
        ClickEvent.SetOnClickEvent(Find("Debug/MusouGiri"), () => {Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip);  DebugHelper.RaidBossAllStaminaAttack(); }, UIButtonMessage.Trigger.OnClick);
    }

    public override void OnActiveLayout()
    {
        GlobalLayoutController.SetHeaderActive(false);
        GlobalLayoutController.SetBottomButtonActive(false);
        Sound.PlayBGM_RaidBossTop();
        UserData.SetBottomMenuOpen(true);

        // もしもレイドボス切り替え中なら、ポップアップを出したまま待たせておく
        if (RaidBoss.IsBassChangeInPlaying())
        {
            GetLayout("Popup_BossChange").GetComponent<PopupController>().OpenPopup();
            // Returning here skips the server login, so the page data stays unfilled while the
            // popup waits; the popup's OK button calls ReInitialize.
            return;
        }

        // The flag is cleared right after the Ranking tutorial is started, so that tutorial starts
        // on one activation only, not on every return to this screen.
        if (UserData.IsTutorialViewed("Story_PropertyBuy_End"))
        {
            TutorialManager.SetTutorialStart("Ranking");
            UserData.SetTutorialViewed("Story_PropertyBuy_End", false);
        }

        // まずログインしてからすすめる
        GlobalAction.ServerLogin(() => {AfterLogin();});
    }

    private void AfterLogin()
    {
        // Runs for a player without a name as well as when needTeamChangeEffect is set. A null
        // name still matches without throwing, because string == handles null on either side.
        if (UserData.GetUserName() == string.Empty || UserData.GetUserName() == null || needTeamChangeEffect)
        {
            Hide("Header/TeamBase");
            GetLayout("Layout_RaidBossTeamEffect").SetEnable();
            needTeamChangeEffect = false;
        }

        // A nameless player gets the name popup instead of the boss download and SetImage, so
        // points, meter and characters stay unfilled on this pass; Popup_NameInput returns to this
        // layout after a successful rename.
        if (UserData.GetUserName() == string.Empty || UserData.GetUserName() == null)
        {
            Hide("Header/TeamBase");
            FindUILabel("Data/UserName").text = string.Empty;
            GetLayout("Popup_NameInput").GetComponent<Popup_NameInput>().OpenNameInputPopup();
        }
        else
        {
            Show("Header/TeamBase");

            // レイドボスIDを更新し、変わっていたらボスデータを取得し直してから表示する。
            RaidBoss.DownLoadCurrentBossId(() =>
                                           {
                // For example, with beforBossId 3 and a current id of 4, the id is stored first
                // and boss data is downloaded before SetImage runs. With both at 4, SetImage runs
                // at once on the data already held.
                if (beforBossId != RaidBoss.currentRaidBossId)
                {
                    beforBossId = RaidBoss.currentRaidBossId;
                    RaidBoss.DownLoadBossData(() => { SetImage();});
                }
                else
                {
                    SetImage();
                }
            });
        }
    }

    public override void Loop()
    {
        // Passes the current time each frame to the animator; without this call none of the chains
        // started in SetImage advance.
        animator.Update(Time.time);
    }

    private void SetImage()
    {
        // Indexed by DayOfWeek, which counts Sunday as 0, so the array must start with Sunday's
        // character.
        string[] dayOfWeek = { "日", "月", "火", "水", "木", "金", "土" };
        // The limit is added as seconds to the Unix epoch moved nine hours ahead. Month, Day and
        // DayOfWeek below are therefore those of the limit on a UTC+9 clock.
        DateTime startTime = new DateTime(1970, 1, 1, 9, 0, 0, DateTimeKind.Utc);
        startTime = startTime.AddSeconds(RaidBoss.currentRaidBossAttackTimeLimit);
        FindUILabel("Header/Date").text = "出現期間：";
        FindUILabel("Header/Date").text += startTime.Month + "月";
        FindUILabel("Header/Date").text += startTime.Day + "日";
        // For a limit of 0 the date is 1 January 1970 09:00, a Thursday, which takes index 4 from
        // the array. The closing time is fixed text and is not read from the limit.
        FindUILabel("Header/Date").text += "（" + dayOfWeek[(int)startTime.DayOfWeek] + "）23：59まで";

        FindUISprite("Header/TeamBase/TeamName").spriteName = "TeamName_" + RaidBoss.teamId;
        FindUILabel("Data/UserName").text = UserData.GetUserName();
        // The #,0 format groups thousands and shows 0 for zero, so 1234567 becomes 1,234,567.
        FindUILabel("Data/SelfPoint").text = string.Format("{0:#,0}", RaidBoss.rankingPoint);
        // Only the cat matching teamId stays active; a teamId other than 0 or 1 hides both.
        Find("Data/JigunCat/Cat_0").SetActive(RaidBoss.teamId == 0);
        Find("Data/JigunCat/Cat_1").SetActive(RaidBoss.teamId == 1);
        FindUILabel("Data/Point/Point_0").text = string.Format("{0:#,0}", RaidBoss.pointBoss0);
        FindUILabel("Data/Point/Point_1").text = string.Format("{0:#,0}", RaidBoss.pointBoss1);
        // The bar's x scale is team 1's share of the combined points. Both zero gives an even 0.5,
        // and a zero for team 1 gives 0 without entering the division.
        if (RaidBoss.pointBoss0 == 0 && RaidBoss.pointBoss1 == 0)
        {
            FindTransform("Data/Meter/MeterBar").localScale = new Vector3(0.5f, 1, 1);
        }
        else 
        if (RaidBoss.pointBoss1 == 0)
        {
            FindTransform("Data/Meter/MeterBar").localScale = new Vector3(0, 1, 1);
        }
        else
        {
            // The float cast makes the division floating point; for 300 and 100 the scale is 100 /
            // 400 = 0.25.
            FindTransform("Data/Meter/MeterBar").localScale = new Vector3(RaidBoss.pointBoss1 / (RaidBoss.pointBoss0 + (float)RaidBoss.pointBoss1), 1, 1);
        }

        // Equal points, including both zero, hide both markers.
        Find("Bottom/Yuusei/Team_0").SetActive(RaidBoss.pointBoss0 > RaidBoss.pointBoss1);
        Find("Bottom/Yuusei/Team_1").SetActive(RaidBoss.pointBoss0 < RaidBoss.pointBoss1);

        // Both character groups share one x position. Ties and double zero give 0, and a lone zero
        // side gives a fixed -590 or 590. These cases are checked first because the ratio branches
        // would give only ±400 there.
        if (RaidBoss.pointBoss0 == 0 && RaidBoss.pointBoss1 == 0)
        {
            FindTransform("Characters/team0").localPosition = new Vector3(0 * 600 / 15, 0, 0);
            FindTransform("Characters/team1").localPosition = new Vector3(0 * 600 / 15, 0, 0);
        }
        else
        if (RaidBoss.pointBoss0 == 0 && RaidBoss.pointBoss1 != 0)
        {
            FindTransform("Characters/team0").localPosition = new Vector3(-590, 0, 0);
            FindTransform("Characters/team1").localPosition = new Vector3(-590, 0, 0);
        }
        else
        if (RaidBoss.pointBoss0 != 0 && RaidBoss.pointBoss1 == 0)
        {
            FindTransform("Characters/team0").localPosition = new Vector3(590, 0, 0);
            FindTransform("Characters/team1").localPosition = new Vector3(590, 0, 0);
        }
        else
        if (RaidBoss.pointBoss0 > RaidBoss.pointBoss1)
        {
            // For 200 against 100 the ratio is 0.5, so x = 400 - 200 = 200; as team 1 closes in,
            // the position moves toward 0.
            FindTransform("Characters/team0").localPosition = new Vector3(400 - RaidBoss.pointBoss1 / (float)RaidBoss.pointBoss0 * 400, 0, 0);
            FindTransform("Characters/team1").localPosition = new Vector3(400 - RaidBoss.pointBoss1 / (float)RaidBoss.pointBoss0 * 400, 0, 0);
        }
        else
        if (RaidBoss.pointBoss0 < RaidBoss.pointBoss1)
        {
            // Mirror of the branch above: 100 against 200 gives x = -400 + 200 = -200.
            FindTransform("Characters/team0").localPosition = new Vector3(-400 + RaidBoss.pointBoss0 / (float)RaidBoss.pointBoss1 * 400, 0, 0);
            FindTransform("Characters/team1").localPosition = new Vector3(-400 + RaidBoss.pointBoss0 / (float)RaidBoss.pointBoss1 * 400, 0, 0);
        }
        else
        {
            FindTransform("Characters/team0").localPosition = new Vector3(0 * 600 / 15, 0, 0);
            FindTransform("Characters/team1").localPosition = new Vector3(0 * 600 / 15, 0, 0);
        }

        // Characters is shown only after its position has been set above.
        SetYuuseiAnimation();
        SetButtonKirariAnimation();
        SetFukidashiAnimation();
        SetVSTogeAnimation();
        Show("Characters");
    }

    private void SetYuuseiAnimation()
    {
        animator.Cancel("Yuusei1");
        animator.Cancel("Yuusei2");
        animator.Cancel("Yuusei3");
        animator.Cancel("Yuusei4");
        // The Empty entry only carries a completion callback that calls this method again. That
        // cancels and re-adds the four hops, so the whole jump sequence repeats.
        animator.Add("SetYuuseiAnimationWait", 3, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => { SetYuuseiAnimation(); });
        // Each piece gets two entries under one name, one with 30 and then one with 5. The same r
        // is written to the Team_0 and Team_1 pieces, so whichever panel is active moves. The 0,
        // 0.2, 0.4 and 0.6 on the first entries stagger the four pieces.
        animator.Add("Yuusei1", 0.5f, 0, 0, 30, Animator.Animation.QuinticJump, null, null, (float r) => { FindTransform("Bottom/Yuusei/Team_0/Yuusei0_1").localPosition = new Vector3(0, r, 0); FindTransform("Bottom/Yuusei/Team_1/Yuusei1_1").localPosition = new Vector3(0, r, 0);});
        animator.Add("Yuusei1", 0.2f, 0, 0, 5, Animator.Animation.QuinticJump, null, null, (float r) => { FindTransform("Bottom/Yuusei/Team_0/Yuusei0_1").localPosition = new Vector3(0, r, 0); FindTransform("Bottom/Yuusei/Team_1/Yuusei1_1").localPosition = new Vector3(0, r, 0);});
        animator.Add("Yuusei2", 0.5f, 0.2f, 0, 30, Animator.Animation.QuinticJump, null, null, (float r) => { FindTransform("Bottom/Yuusei/Team_0/Yuusei0_2").localPosition = new Vector3(0, r, 0); FindTransform("Bottom/Yuusei/Team_1/Yuusei1_2").localPosition = new Vector3(0, r, 0);});
        animator.Add("Yuusei2", 0.2f, 0, 0, 5, Animator.Animation.QuinticJump, null, null, (float r) => { FindTransform("Bottom/Yuusei/Team_0/Yuusei0_2").localPosition = new Vector3(0, r, 0); FindTransform("Bottom/Yuusei/Team_1/Yuusei1_2").localPosition = new Vector3(0, r, 0);});
        animator.Add("Yuusei3", 0.5f, 0.4f, 0, 30, Animator.Animation.QuinticJump, null, null, (float r) => { FindTransform("Bottom/Yuusei/Team_0/Yuusei0_3").localPosition = new Vector3(0, r, 0); FindTransform("Bottom/Yuusei/Team_1/Yuusei1_3").localPosition = new Vector3(0, r, 0);});
        animator.Add("Yuusei3", 0.2f, 0, 0, 5, Animator.Animation.QuinticJump, null, null, (float r) => { FindTransform("Bottom/Yuusei/Team_0/Yuusei0_3").localPosition = new Vector3(0, r, 0); FindTransform("Bottom/Yuusei/Team_1/Yuusei1_3").localPosition = new Vector3(0, r, 0);});
        animator.Add("Yuusei4", 0.5f, 0.6f, 0, 30, Animator.Animation.QuinticJump, null, null, (float r) => { FindTransform("Bottom/Yuusei/Team_0/Yuusei0_4").localPosition = new Vector3(0, r, 0); FindTransform("Bottom/Yuusei/Team_1/Yuusei1_4").localPosition = new Vector3(0, r, 0);});
        animator.Add("Yuusei4", 0.2f, 0, 0, 5, Animator.Animation.QuinticJump, null, null, (float r) => { FindTransform("Bottom/Yuusei/Team_0/Yuusei0_4").localPosition = new Vector3(0, r, 0); FindTransform("Bottom/Yuusei/Team_1/Yuusei1_4").localPosition = new Vector3(0, r, 0);});
    }

    private void SetButtonKirariAnimation()
    {
        // Starts on frame 0, waits a random 3 to 5, shows frame 1, then steps through frames 2 to
        // 5 at 0.02 each. Half the time a second pass of frames 0 to 5 follows, and the last entry
        // calls this method again for the next glint.
        animator.Cancel("ButtonKirariAnimation");
        FindUISprite("Button_Kirari").spriteName = "Button_RaidBoss_Kirari_0";
        animator.Add("ButtonKirariAnimation", UnityEngine.Random.Range(3f, 5f), 0, 0, 1, Animator.Animation.Empty, null, null, null, () => { FindUISprite("Button_Kirari").spriteName = "Button_RaidBoss_Kirari_1"; });
        for (int i = 2; i <= 5; i++)
        {
            // A copy is needed because a for loop shares one i across iterations; capturing i
            // directly would leave every callback reading 6, the value after the loop.
            int i_copy = i;
            animator.Add("ButtonKirariAnimation", 0.02f, 0, 0, 1, Animator.Animation.Empty, null, null, null, () => { FindUISprite("Button_Kirari").spriteName = "Button_RaidBoss_Kirari_" + i_copy; });
        }
        // Random.Range with int bounds excludes the upper one, so this yields 0 or 1, an even
        // chance of the double pass.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            for (int i = 0; i <= 5; i++)
            {
                int i_copy = i;
                animator.Add("ButtonKirariAnimation", 0.02f, 0, 0, 1, Animator.Animation.Empty, null, null, null, () => { FindUISprite("Button_Kirari").spriteName = "Button_RaidBoss_Kirari_" + i_copy; });
            }
        }
        animator.Add("ButtonKirariAnimation", 0.02f, 0, 0, 1, Animator.Animation.Empty, null, null, null, () => { SetButtonKirariAnimation(); });
    }

    private void SetFukidashiAnimation()
    {
        // Moves both cats' speech bubbles on y from 0 to 15 and back in two entries; the second
        // entry calls this method on completion, so the bob loops.
        animator.Cancel("FukidashiAnimation");
        animator.Add("FukidashiAnimation", 1.5f, 0, 0, 15, Animator.Animation.Linear, null, null, (float r) => 
        { 
            FindTransform("Data/JigunCat/Cat_0/Cat_JigunFukidashi").localPosition = new Vector3(0, r, 0);
            FindTransform("Data/JigunCat/Cat_1/Cat_JigunFukidashi").localPosition = new Vector3(0, r, 0);
        }, () => { });
        animator.Add("FukidashiAnimation", 1.5f, 0, 15, 0, Animator.Animation.Linear, null, null, (float r) => 
        { 
            FindTransform("Data/JigunCat/Cat_0/Cat_JigunFukidashi").localPosition = new Vector3(0, r, 0);
            FindTransform("Data/JigunCat/Cat_1/Cat_JigunFukidashi").localPosition = new Vector3(0, r, 0);
        }, () => { SetFukidashiAnimation(); });
    }

    private void SetTitleAnimation()
    {
        animator.Add("TitleAnimation", 1.5f, 0, 0, 1, Animator.Animation.QuarticIn, null, null, (float r) => { FindUISprite("Header/Title").alpha = r; FindTransform("Header/Title").localScale = new Vector3(10 - r * 9f, 10 - r * 9f, 10 - r * 9f); });
    }

    private void SetVSTogeAnimation()
    {
        // Pulses the spike's uniform scale from 1 to 1.3 and back; the last entry calls this
        // method again, so the pulse repeats for as long as Loop runs.
        animator.Cancel("VSTogeAnimation");
        animator.Add("VSTogeAnimation", 1.0f, 0, 1, 1.3f, Animator.Animation.Linear, null, null, (float r) => { FindTransform("Data/VS/VS_Toge").localScale = new Vector3(r, r, r); }, () => { });
        animator.Add("VSTogeAnimation", 1.0f, 0, 1.3f, 1, Animator.Animation.Linear, null, null, (float r) => { FindTransform("Data/VS/VS_Toge").localScale = new Vector3(r, r, r); }, () => { SetVSTogeAnimation(); });
    }
}
