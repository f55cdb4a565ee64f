/*
 * Runs a character shop screen that lists the characters offered for the current weekday and sells
 * them for gold or stones. Initialize wires the header and popup buttons once. OnActiveLayout
 * computes the seconds left until the next daily boundary, refreshes the header, and builds the
 * card grid through SetImage, which fills each card via SetListImage. Loop counts restTime down
 * every frame, and UpdateRestTime writes the formatted value to the header and to every card label
 * collected in restTimeLabelList. A card button opens the shared confirm popup, whose buy button
 * routes to BuyGoldChara or BuyDiaChara; both share the static antiDoubleClick guard and rebuild
 * the grid after a successful purchase.
 */
using System;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;
using static com.dornetro.unityLibraries.L2.LGS;
using UnityEngine;

public class Layout_AddCharacter : L2_LayoutController
{
    /// <summary>
    /// The confirm popup is shared by every card; OpenBuyPopup refills it for the chosen character
    /// on each open, so it shows only the card opened last.
    /// </summary>
    private PopupController popup;
    /// <summary>
    /// Holds one RestTime label per card built. SetImage replaces the list before it fills the
    /// cards, so UpdateRestTime never writes to labels gathered by an earlier build.
    /// </summary>
    private List<UILabel> restTimeLabelList = new List<UILabel>();
    /// <summary>
    /// Seconds until the daily boundary. OnActiveLayout sets it, and Loop lowers it each frame but
    /// never below zero.
    /// </summary>
    private float restTime;
    /// <summary>
    /// Static, so every instance shares it. OpenBuyPopup clears it, and the first BuyGoldChara or
    /// BuyDiaChara call sets it. Later taps on the same popup then return at once until the popup
    /// is opened again or the server retry action runs.
    /// </summary>
    private static bool antiDoubleClick;

    public Layout_AddCharacter() {}

    /// <summary>
    /// Every handler plays the tap sound before it switches scene or layout or opens a popup. The
    /// two stone buttons lead to the same "Layout_BuyDia" target. The member-edit button inside
    /// Popup_CharaBuyDone is bound here too; that popup is separate from the confirm popup.
    /// </summary>
    public override void Initialize()
    {
        // Cached here because OpenBuyPopup and both buy methods use it, so Initialize must run
        // before any card can be tapped.
        popup = (GetLayout("Popup_CharaBuyConfirm")).GetComponent<PopupController>();
        ClickEvent.SetOnClickEvent(Find("Scroll/Header/PowerUp_HeaderButtonBack"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            Control.ChangeScene("FarmScene", string.Empty, false);
            return;
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Scroll/Header/PowerUp_ButtonMemberEdit"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            Control.ChangeLayout("Layout_MemberEdit");
            return;
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Scroll/Header/CharaShop_Button_Ex"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            Control.ChangeLayout("Layout_AddExCharacter");
            return;
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Scroll/Header/Button_FarmShop_g"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            Control.ChangeScene("ShopScene", "Layout_FarmShop", false);
            return;
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Scroll/Header/Button_BattleShop_g"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            Control.ChangeScene("ShopScene", "Layout_BattleShop", false);
            return;
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Scroll/Header/Button_RaidBossShop_g"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            Control.ChangeScene("ShopScene", "Layout_RaidBossShop", false);
            return;
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Scroll/Header/ShopTop_DiaPlus"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            Control.ChangeScene("ShopScene", "Layout_BuyDia", false);
            return;
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Scroll/Header/Shop_ButtonDiaBuy"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            Control.ChangeScene("ShopScene", "Layout_BuyDia", false);
            return;
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Scroll/Header/Button_Hatena"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            (GetLayout("Popup_AboutStatus")).GetComponent<PopupController>().OpenPopup();
            return;
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(GetLayout("Popup_CharaBuyDone").Find("Alpha/Contents/CharaShop_Popup_ButtonCharaEdit"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            Control.ChangeLayout("Layout_MemberEdit");
            return;
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(Find("Scroll/Header/CharaShop_Hatena"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            (GetLayout("Popup_AboutRestTime")).GetComponent<PopupController>().OpenPopup();
            return;
        }, UIButtonMessage.Trigger.OnClick);
    }

    public override void OnActiveLayout()
    {
        GlobalLayoutController.SetHeaderActive(true);
        GlobalLayoutController.SetBottomButtonActive(true);
        // Shifts Unix time forward by 32400 seconds, takes the remainder within an 86400-second
        // day, and keeps what is left of that day. Example: a shifted time 82800 seconds into its
        // day gives restTime 3600, shown as 1時間0分. It is recomputed on each activation, so the
        // countdown matches the clock again whenever the layout returns.
        this.restTime = (float)(0x15180 - (com.dornetro.unityLibraries.L2.LGS.Time.GetUnixTime() + 32400L) % 0x15180L);
        FindUILabel("Scroll/Header/DiaCount").text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount);
        Sound.PlayBGM_Farm();
        SetImage();
        // Each pair shows either the shop button or its Hatena counterpart, never both, depending
        // on the GlobalLayoutController check.
        if (GlobalLayoutController.IsBottomOpen(6))
        {
            Show("Scroll/Header/Button_BattleShop_g");
            Hide("Scroll/Header/Button_BattleShop_Hatena");
        }
        else
        {
            Hide("Scroll/Header/Button_BattleShop_g");
            Show("Scroll/Header/Button_BattleShop_Hatena");
        }
        if (GlobalLayoutController.IsBottomOpen(4))
        {
            Show("Scroll/Header/Button_RaidBossShop_g");
            Hide("Scroll/Header/Button_RaidBossShop_Hatena");
        }
        else
        {
            Hide("Scroll/Header/Button_RaidBossShop_g");
            Show("Scroll/Header/Button_RaidBossShop_Hatena");
        }
    }

    /// <summary>
    /// The countdown runs on frame time, not the clock. At zero it stays at zero, and nothing here
    /// rebuilds the list, so the cards change only when SetImage runs again.
    /// </summary>
    public override void Loop()
    {
        restTime -= UnityEngine.Time.deltaTime;
        if (restTime < 0)
            restTime = 0;
        UpdateRestTime();
    }

    public override void OnLeaveLayout()
    {
        // Both values are set on every exit from this layout, whether or not anything was bought.
        GirlManager.partyTotalAttackWithoutExCharacter_catch = -1;
        GirlManager.allGirlTotalAttackWithoutExCharacter_catch = -1;
    }

    private void SetImage()
    {
        FindUILabel("Scroll/Header/DiaCount").text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount);
        this.restTimeLabelList = new List<UILabel>();
        // The weekday is passed as the int value of DayOfWeek, so Sunday is 0 and Saturday is 6.
        GirlSetting.RealGirlData[] addCharacterList = GirlSetting.GetAddCharacterList((int)com.dornetro.unityLibraries.L2.LGS.Time.GetDateTime().DayOfWeek);
        GameObject go = this.Find("Scroll/ListBase");
        // The template is hidden, so only its clones show.
        go.SetActive(false);
        Transform listParent = this.FindTransform("Scroll/ListParent");
        // All existing cards are turned off first, so cards left over from a longer earlier list
        // stay hidden.
        Control.SetChildrenActive(listParent.gameObject, false);
        float listBaseY = go.transform.localPosition.y;
        int widthNum = 3;
        float listWidth = 900f;
        float listHeight = 430f;
        int count = 0;
        foreach (var girl in addCharacterList)
        {
            count++;
            Transform obj;
            // Reuses a child named List_<count> when one exists, so rebuilding after a purchase
            // does not pile up clones. Otherwise it clones the hidden template, and the SetActive
            // call below turns the clone on.
            if (listParent.Find("List_" + count))
            {
                obj = listParent.Find("List_" + count);
            }
            else
            {
                obj = (Instantiate(go) as GameObject).transform;
                obj.name = "List_" + count;
                obj.parent = listParent;
                obj.localScale = new Vector3(1, 1, 1);
            }
            // Three columns over 900 units, each 300 wide, centred on zero: cards 1, 2 and 3 get x
            // of -300, 0 and 300. Card 5 gets -300 + 300 * 1 = 0.
            float x = -listWidth / widthNum * (widthNum / 2) + listWidth / widthNum * ((count - 1) % widthNum);
            // Integer division picks the row: cards 1 to 3 sit at listBaseY, and card 5 sits 430
            // lower.
            float y = listBaseY - (count - 1)/widthNum * listHeight;
            obj.localPosition = new Vector3(x, y, 0);
            obj.gameObject.SetActive(true);
            SetListImage(obj, girl);
        }
    }

    /// <summary>
    /// Absence is shown in whole minutes by integer division, so 90 seconds shows 1分. The same
    /// dropItemRank string serves as the item text and as the rank sprite suffix.
    /// </summary>
    private void SetListImage(Transform listObject, GirlSetting.RealGirlData realGirlData)
    {
        listObject.Find("Camera18/Name").GetComponent<UILabel>().text = realGirlData.name;
        listObject.Find("GirlImage/Image").gameObject.SetActive(false);
        listObject.Find("GirlImage/Sprite").GetComponent<AddCharacterGirlController>().Initialize(realGirlData);
        // Big characters sit 11 units higher, at 67 instead of 56.
        if (realGirlData.isBigCharacter)
        {
            listObject.Find("GirlImage").localPosition = new Vector3(0f, 67f, 0f);
        }
        else
        {
            listObject.Find("GirlImage").localPosition = new Vector3(0f, 56f, 0f);
        }
        listObject.Find("GirlImage/Image").localPosition = new Vector3(0f, realGirlData.positionAdjust.y, 0f);
        listObject.Find("Camera18/Status/Attack").GetComponent<UILabel>().text = string.Format("{0:#,0}", realGirlData.attackPerSecond);
        listObject.Find("Camera18/Status/Absence").GetComponent<UILabel>().text = realGirlData.absenceTimeSecond / 60 + "分";
        listObject.Find("Camera18/Status/Item").GetComponent<UILabel>().text = realGirlData.dropItemRank;
        listObject.Find("Camera18/Status/AttackRank").GetComponent<UISprite>().spriteName = "PowerUp_ListRank_" + realGirlData.attackPerSecondRank;
        listObject.Find("Camera18/Status/AbsenceRank").GetComponent<UISprite>().spriteName = "PowerUp_ListRank_" + realGirlData.absenceTimeRank;
        listObject.Find("Camera18/Status/ItemRank").GetComponent<UISprite>().spriteName = "PowerUp_ListRank_" + realGirlData.dropItemRank;
        listObject.Find("Camera18/Status/AbsenceNumber").GetComponent<ImageNumber2>().SetNumber(realGirlData.absenceTimeSecond / 60);
        // Only one of the two price buttons is active per card, chosen by priceType. Any type
        // other than Dia gets the gold button.
        if (realGirlData.priceType == GirlSetting.FirstPriceType.Dia)
        {
            listObject.Find("CharaShop_ButtonDia/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", realGirlData.price);
            listObject.Find("UnBuyable").gameObject.SetActive(false);
            listObject.Find("CharaShop_ButtonDia").gameObject.SetActive(true);
            listObject.Find("CharaShop_ButtonGold").gameObject.SetActive(false);
        }
        else
        {
            listObject.Find("CharaShop_ButtonGold/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", realGirlData.price);
            listObject.Find("UnBuyable").gameObject.SetActive(false);
            listObject.Find("CharaShop_ButtonDia").gameObject.SetActive(false);
            listObject.Find("CharaShop_ButtonGold").gameObject.SetActive(true);
        }
        // Both buttons open the same popup. OpenBuyPopup decides again from priceType which
        // payment runs, not from which button was tapped.
        ClickEvent.SetOnClickEvent(listObject.Find("CharaShop_ButtonDia"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            OpenBuyPopup(realGirlData);
            return;
        });
        ClickEvent.SetOnClickEvent(listObject.Find("CharaShop_ButtonGold"), delegate
        {
            com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            OpenBuyPopup(realGirlData);
            return;
        });
        // Labels are added in card order, one per card in this SetImage pass.
        this.restTimeLabelList.Add(listObject.Find("RestTime").GetComponent<UILabel>());
    }

    private void OpenBuyPopup(GirlSetting.RealGirlData realGirlData)
    {
        // Clearing the guard lets each newly opened popup accept one buy tap.
        antiDoubleClick = false;
        Transform popupContents = popup.FindTransform("Alpha/Contents");
        // Rebuilt on every open, so the list never grows across openings and holds only this
        // popup's girl sprite.
        popup.alphaSpriteRenderers = new List<SpriteRenderer>();
        popup.alphaSpriteRenderers.Add(popupContents.Find("GirlImage/Sprite").GetComponent<SpriteRenderer>());
        popupContents.Find("Name").GetComponent<UILabel>().text = realGirlData.name;
        popupContents.Find("GirlImage/Image").gameObject.SetActive(false);
        popupContents.Find("GirlImage/Sprite").GetComponent<AddCharacterGirlController>().Initialize(realGirlData);
        popupContents.Find("Status/Attack").GetComponent<UILabel>().text = string.Format("{0:#,0}", realGirlData.attackPerSecond);
        popupContents.Find("Status/Absence").GetComponent<UILabel>().text = realGirlData.absenceTimeSecond / 60 + "分";
        popupContents.Find("Status/Item").GetComponent<UILabel>().text = realGirlData.dropItemRank;
        popupContents.Find("Status/AttackRank").GetComponent<UISprite>().spriteName = "PowerUp_ListRank_" + realGirlData.attackPerSecondRank;
        popupContents.Find("Status/AbsenceRank").GetComponent<UISprite>().spriteName = "PowerUp_ListRank_" + realGirlData.absenceTimeRank;
        popupContents.Find("Status/ItemRank").GetComponent<UISprite>().spriteName = "PowerUp_ListRank_" + realGirlData.dropItemRank;
        // The higher digits are hidden first. Each is then turned on only once spanNum reaches its
        // threshold.
        popupContents.Find("Status/AbsenceNumbers/Number_10").gameObject.SetActive(false);
        popupContents.Find("Status/AbsenceNumbers/Number_100").gameObject.SetActive(false);
        popupContents.Find("Status/AbsenceNumbers/Number_1000").gameObject.SetActive(false);

        // Example: 125 minutes sets Number_1 to 5, Number_10 to 2 and Number_100 to 1, and leaves
        // the group at x 16.
        int spanNum = realGirlData.absenceTimeSecond / 60;
        popupContents.Find("Status/AbsenceNumbers/Number_1").GetComponent<UISprite>().spriteName = "Absence_Number_" + spanNum % 10;
        popupContents.Find("Status/AbsenceNumbers").localPosition = new Vector3(0, 0, 0);
        if (spanNum >= 10)
        {
            popupContents.Find("Status/AbsenceNumbers/Number_10").GetComponent<UISprite>().spriteName = "Absence_Number_" + spanNum / 10 % 10;
            popupContents.Find("Status/AbsenceNumbers/Number_10").gameObject.SetActive(true);
            // Each extra digit moves the group 8 units right, up to 24 for four digits.
            popupContents.Find("Status/AbsenceNumbers").localPosition = new Vector3(8, 0, 0);
        }
        if (spanNum >= 100)
        {
            popupContents.Find("Status/AbsenceNumbers/Number_100").GetComponent<UISprite>().spriteName = "Absence_Number_" + spanNum / 100 % 10;
            popupContents.Find("Status/AbsenceNumbers/Number_100").gameObject.SetActive(true);
            popupContents.Find("Status/AbsenceNumbers").localPosition = new Vector3(16, 0, 0);
        }
        if (spanNum >= 1000)
        {
            popupContents.Find("Status/AbsenceNumbers/Number_1000").GetComponent<UISprite>().spriteName = "Absence_Number_" + spanNum / 1000 % 100;
            popupContents.Find("Status/AbsenceNumbers/Number_1000").gameObject.SetActive(true);
            popupContents.Find("Status/AbsenceNumbers").localPosition = new Vector3(24, 0, 0);
        }

        if (realGirlData.priceType == GirlSetting.FirstPriceType.Dia)
        {
            popupContents.Find("CharaShop_Popup_Dia").gameObject.SetActive(true);
            popupContents.Find("CharaShop_Popup_Gold").gameObject.SetActive(false);
            // The buy button's handler is set again on each open, bound to this character and its
            // payment type.
            ClickEvent.SetOnClickEvent(popupContents.Find("CharaShop_Popup_Button"), delegate
            {
                com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
                BuyDiaChara(realGirlData);
                return;
            });
        }
        else
        {
            popupContents.Find("CharaShop_Popup_Dia").gameObject.SetActive(false);
            popupContents.Find("CharaShop_Popup_Gold").gameObject.SetActive(true);
            ClickEvent.SetOnClickEvent(popupContents.Find("CharaShop_Popup_Button"), delegate
            {
                com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
                BuyGoldChara(realGirlData);
                return;
            });
        }
        popupContents.Find("Price").GetComponent<UILabel>().text = string.Format("{0:#,0}", realGirlData.price);
        popup.OpenPopup();
    }

    /// <summary>
    /// The popup closes before the gold check. If gold is short, the guard stays set, so a new try
    /// must reopen the popup. On success the girl is added and gold is lowered locally, with no
    /// server call and no connecting view, and then the grid is rebuilt.
    /// </summary>
    private void BuyGoldChara(GirlSetting.RealGirlData realGirlData)
    {
        if (antiDoubleClick == true)
            return;
        antiDoubleClick = true;

        popup.ClosePopup();
        if (!UserData.IsGoldBuyable(realGirlData.price))
        {
            GlobalLayoutController.ViewGoldTarinaiPopup();
            return;
        }

        UserData.NewGirlGet(realGirlData.girlId);
        // Passing the negated price makes UpGoldCount lower gold by the price.
        UserData.UpGoldCount(0 - realGirlData.price);
        SetImage();
        com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_kyouka_issyoni", typeof(AudioClip)) as AudioClip, 1f);
        GetLayout("Popup_CharaBuyDone").GetComponent<PopupController>().OpenPopup();
    }

    private void BuyDiaChara(GirlSetting.RealGirlData realGirlData)
    {
        if (antiDoubleClick == true)
            return;
        antiDoubleClick = true;

        // If stones are short, the guard stays set and the popup closes, so a new try goes through
        // OpenBuyPopup, which clears the guard.
        if (!GentlmanStone.IsBuyable(realGirlData.price))
        {
            GlobalLayoutController.ViewDiaTarinaiPopup();
            popup.ClosePopup();
        }
        else
        {
            // Registered before the request so the server error screen can retry. It clears the
            // guard first; otherwise the repeated call would return at once.
            GlobalLayoutController.serverErrorRetryAction = delegate
            {
                antiDoubleClick = false;
                BuyDiaChara(realGirlData);
                return;
            };
            // The connecting view stays up until the success callback hides it.
            GlobalLayoutController.ViewConnecting();
            // Success and failure arrive as callbacks. The girl is granted, the done popup opened
            // and the grid rebuilt only in the success callback. The failure callback leaves
            // antiDoubleClick set, and only the retry action clears it.
            GentlmanStone.UseStone(realGirlData.price, delegate
            {
                popup.ClosePopup();
                GlobalLayoutController.HideConnecting();
                com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(Asset.Load("SE_kyouka_issyoni", typeof(AudioClip)) as AudioClip, 1f);
                UserData.NewGirlGet(realGirlData.girlId);
                GetLayout("Popup_CharaBuyDone").GetComponent<PopupController>().OpenPopup();
                SetImage();
                return;
            }, delegate
            {
                popup.ClosePopup();
                GlobalLayoutController.ViewServerError();
                return;
            }, "normalChara", realGirlData.girlId, string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Cuts restTime to whole seconds and picks a format by size. For example, 3725 gives 1時間2分,
    /// 125 gives 2分5秒 and 42 gives 42秒. Seconds are dropped in the hour form.
    /// </summary>
    private void UpdateRestTime()
    {
        int iRestTime = (int)restTime;
        if (iRestTime >= 3600)
        {
            FindUILabel("Scroll/Header/CharaShop_Image2/Label").text = iRestTime / 3600 + "時間" + (iRestTime % 3600) / 60 + "分";
        }
        else if (iRestTime >= 60)
        {
            FindUILabel("Scroll/Header/CharaShop_Image2/Label").text = iRestTime / 60 + "分" + iRestTime % 60 + "秒";
        }
        else
        {
            FindUILabel("Scroll/Header/CharaShop_Image2/Label").text = iRestTime + "秒";
        }

        // Each card label gets the header text with a prefix, so every card shows the same
        // countdown as the header. FindUILabel runs once per label on every frame.
        foreach (UILabel label in this.restTimeLabelList)
        {
            label.text = "販売終了まで " + FindUILabel("Scroll/Header/CharaShop_Image2/Label").text;
        }
    }
}
