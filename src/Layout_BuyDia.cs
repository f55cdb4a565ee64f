/*
 * Runs the in-game currency shop: each of six buy buttons passes its count to BuyDia, which shows
 * a connecting indicator, asks GentlmanStone to buy, and on success refreshes the balance label
 * and sends analytics events. Buying 5600 or 11800 also grants a character and shows the campaign
 * popup. While the layout is active it swaps the app resume handler for an empty one and restores
 * it on leave. It opens a Popup_Kiyaku popup on every activation until that popup's first button
 * stores the KiyakuDoui flag.
 */
using static com.dornetro.unityLibraries.L2;
using PreviewLabs;
using System.Collections.Generic;
using UnityEngine;

public class Layout_BuyDia : L2_LayoutController
{
    /// <summary>
    /// Assigned in Initialize and used inside BuyDia's success callback, so Initialize has to run
    /// before any purchase.
    /// </summary>
    private PopupController campaignGetPopup;
    /// <summary>
    /// Keyed by buy count; only purchases of 5600 or 11800 grant the named character, and other
    /// counts grant nothing.
    /// </summary>
    private Dictionary<int, string> campaignChara;
    /// <summary>
    /// Maps buy count to the number appended to the "payCount" analytics event, e.g. 0x44c (1100)
    /// maps to 0x3e8 (1000) and sends "payCount1000"; the keys match the six buy buttons.
    /// </summary>
    private Dictionary<int, int> diaPrice;
    /// <summary>
    /// Holds whatever resume handler was installed before OnActiveLayout, so OnLeaveLayout can put
    /// it back.
    /// </summary>
    private System.Action onResumeEvent;

    public Layout_BuyDia()
    {
        this.campaignChara = new Dictionary<int, string>();
        this.campaignChara.Add(5600, "TrainidolSakura");
        this.campaignChara.Add(11800, "TrainidolKyouka");
        this.diaPrice = new Dictionary<int, int>();
        this.diaPrice.Add(0x78, 120);
        this.diaPrice.Add(0x44c, 0x3e8);
        this.diaPrice.Add(0x7d0, 0x708);
        this.diaPrice.Add(0xc80, 0xaf0);
        this.diaPrice.Add(0x15e0, 0x12c0);
        this.diaPrice.Add(0x2e30, 0x2648);
    }

    private void BuyDia(int buyCount)
    {
        // If a server error triggers a retry, the closure captures buyCount and repeats the same
        // purchase.
        GlobalLayoutController.serverErrorRetryAction = delegate {
            this.BuyDia(buyCount);
        };
        GlobalLayoutController.ViewConnecting();
        // The second argument runs on success and the third on failure; both hide the connecting
        // indicator, and the failure path does nothing else.
        GentlmanStone.BuyStone(buyCount, delegate {
            // "{0:#,0}" adds thousands separators, e.g. 12345 becomes "12,345", matching the
            // format OnActiveLayout uses.
            this.FindUILabel("Scroll/DiaCount").text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount) + "ダイヤ";
            GlobalLayoutController.HideConnecting();
            if (this.campaignChara.ContainsKey(buyCount))
            {
                UserData.NewGirlGet(this.campaignChara[buyCount]);
                GirlSetting.RealGirlData realGirlData = GirlSetting.GetRealGirlData(this.campaignChara[buyCount], 0, 1, false);
                UISprite sprite = this.campaignGetPopup.FindUISprite("Alpha/Contents/GirlImage/GirlImage");
                // The atlas comes from the prefab named "UIGirlTexture_<imageFileName>_Prefab",
                // and the sprite from the "<imageFileName>_wait0000" frame; MakePixelPerfect then
                // sizes the widget to that sprite.
                sprite.atlas = (Asset.Load("UIGirlTexture_" + realGirlData.imageFileName + "_Prefab", typeof(GameObject)) as GameObject).GetComponent<UIAtlas>();
                sprite.spriteName = realGirlData.imageFileName + "_wait0000";
                sprite.MakePixelPerfect();
                this.campaignGetPopup.OpenPopup();
            }
            // A stored date of 0 means no earlier purchase; this check runs before SetLastPayDate
            // below, so a first purchase sends both "firstPay" and "pay".
            if (UserData.GetLastPayDate() == 0)
            {
                Analysis.SendActiveUserData("firstPay");
            }
            // "pay" is sent once per Ymd value; further purchases with the same Ymd skip it.
            if (UserData.GetLastPayDate() != LGS.Time.Ymd)
            {
                Analysis.SendActiveUserData("pay");
                UserData.SetLastPayDate(LGS.Time.Ymd);
            }
            // Counts missing from diaPrice send no payCount event.
            if (this.diaPrice.ContainsKey(buyCount))
            {
                Analysis.SendActiveUserData("payCount" + this.diaPrice[buyCount]);
            }
        }, new System.Action(() => {
            GlobalLayoutController.HideConnecting();
        }));
    }

    public override void Initialize()
    {
        this.campaignGetPopup = L2_LayoutController.GetLayout("Popup_CampaignGet").GetComponent<PopupController>();
        // Every handler here plays the tap sound before acting.
        ClickEvent.SetOnClickEvent(base.Find("Scroll/BigBanner"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            Control.ChangeLayout("Layout_CampaignDetail");
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(base.Find("Scroll/Button_Tokutei"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            L2_LayoutController.GetLayout("Popup_Tokutei").GetComponent<PopupController>().OpenPopup();
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(base.Find("Scroll/Info"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            // Opens an external page in the browser, passing the app ID and UUID as query
            // parameters.
            UnityEngine.Application.OpenURL("http://app-point.example/info/?app_id=" + Globals.GetDornetroAppID() + "&uuid=" + Globals.UUID);
        }, UIButtonMessage.Trigger.OnClick);
        // Each button name carries its count in decimal and the argument is the same number, e.g.
        // 0x15e0 is 5600.
        ClickEvent.SetOnClickEvent(base.Find("Scroll/Button/Dia_120"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            this.BuyDia(120);
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(base.Find("Scroll/Button/Dia_1100"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            this.BuyDia(0x44c);
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(base.Find("Scroll/Button/Dia_2000"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            this.BuyDia(0x7d0);
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(base.Find("Scroll/Button/Dia_3200"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            this.BuyDia(0xc80);
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(base.Find("Scroll/Button/Dia_5600"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            this.BuyDia(0x15e0);
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(base.Find("Scroll/Button/Dia_11800"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            this.BuyDia(0x2e30);
        }, UIButtonMessage.Trigger.OnClick);
        // The campaign popup's button leaves for the Layout_MemberEdit layout of PowerUpScene.
        ClickEvent.SetOnClickEvent(this.campaignGetPopup.Find("Alpha/Contents/PopupCampaign_Button"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            Control.ChangeScene("PowerUpScene", "Layout_MemberEdit", false);
        }, UIButtonMessage.Trigger.OnClick);
        // Closing through this button stores KiyakuDoui as true, so OnActiveLayout stops reopening
        // the popup.
        ClickEvent.SetOnClickEvent(L2_LayoutController.GetLayout("Popup_Kiyaku").Find("Alpha/Contents/Kiyaku_ButtonDoui"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            L2_LayoutController.GetLayout("Popup_Kiyaku").GetComponent<PopupController>().ClosePopup();
            PreviewLabs.PlayerPrefs.SetBool("KiyakuDoui", true);
        }, UIButtonMessage.Trigger.OnClick);
        // This button stores nothing and opens Popup_Kiyaku2 instead, whose OK returns to
        // FarmScene, so the first popup appears again on the next visit.
        ClickEvent.SetOnClickEvent(L2_LayoutController.GetLayout("Popup_Kiyaku").Find("Alpha/Contents/Kiyaku_ButtonDouiShinai"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            L2_LayoutController.GetLayout("Popup_Kiyaku").GetComponent<PopupController>().ClosePopup();
            L2_LayoutController.GetLayout("Popup_Kiyaku2").GetComponent<PopupController>().OpenPopup();
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(L2_LayoutController.GetLayout("Popup_Kiyaku2").Find("Alpha/Contents/Kiyaku_ButtonOK"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            L2_LayoutController.GetLayout("Popup_Kiyaku2").GetComponent<PopupController>().ClosePopup();
            Control.ChangeScene("FarmScene", "Layout_Farm", false);
        }, UIButtonMessage.Trigger.OnClick);
    }

    public override void Loop()
    {
    }

    public override void OnActiveLayout()
    {
        GlobalLayoutController.SetHeaderActive(true);
        GlobalLayoutController.SetBottomButtonActive(true);
        // Refreshed on every activation because purchases elsewhere may have changed the count.
        this.FindUILabel("Scroll/DiaCount").text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount) + "ダイヤ";
        Sound.PlayBGM_Farm();
        // The saved handler is replaced by a no-op, so app resume does nothing while this layout
        // is active.
        this.onResumeEvent = Control.GetOnApplicationResumeEvent();
        Control.SetOnApplicationResumeEvent(delegate {
        });
        // Shown until the KiyakuDoui flag has been stored as true.
        if (!PreviewLabs.PlayerPrefs.GetBool("KiyakuDoui", false))
        {
            L2_LayoutController.GetLayout("Popup_Kiyaku").GetComponent<PopupController>().OpenPopup();
        }
    }

    public override void OnLeaveLayout()
    {
        // Puts back the resume handler saved in OnActiveLayout.
        Control.SetOnApplicationResumeEvent(this.onResumeEvent);
    }
}
