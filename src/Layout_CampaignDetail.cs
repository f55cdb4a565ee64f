/*
 * Shows the campaign detail page: a back button returns to FarmScene and a buy button switches to
 * Layout_BuyDia. On activation it hides the header and bottom buttons and fills two status panels
 * with attack, absence and item values for TrainidolSakura and TrainidolKyouka, the two characters
 * Layout_BuyDia grants for the 5600 and 11800 purchases.
 */
using static com.dornetro.unityLibraries.L2;
using UnityEngine;

public class Layout_CampaignDetail : L2_LayoutController
{
    public override void Initialize()
    {
        ClickEvent.SetOnClickEvent(base.Find("Scroll/CampaignDetail_ButtonBack"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            // An empty layout name is passed, so which layout FarmScene opens is left to
            // ChangeScene.
            Control.ChangeScene("FarmScene", string.Empty, false);
        }, UIButtonMessage.Trigger.OnClick);
        ClickEvent.SetOnClickEvent(base.Find("Scroll/CampaignDetail_ButtonBuyDia"), delegate {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
            Control.ChangeLayout("Layout_BuyDia");
        }, UIButtonMessage.Trigger.OnClick);
    }

    public override void Loop()
    {
    }

    public override void OnActiveLayout()
    {
        // Both are hidden here; Layout_BuyDia turns them back on when it becomes active.
        GlobalLayoutController.SetHeaderActive(false);
        GlobalLayoutController.SetBottomButtonActive(false);
        Sound.PlayBGM_Farm();
        // Looked up with the same arguments BuyDia uses when it grants this character.
        GirlSetting.RealGirlData realGirlData = GirlSetting.GetRealGirlData("TrainidolSakura", 0, 1, false);
        this.FindUILabel("Scroll/Status1/Attack").text = string.Empty + realGirlData.attackPerSecond;
        // Integer division truncates, so 150 seconds becomes 2; the AbsenceNumber image below
        // shows the same minute count.
        this.FindUILabel("Scroll/Status1/Absence").text = (realGirlData.absenceTimeSecond / 60) + "分";
        // The Item label shows dropItemRank, the same value used as the Item_Rank sprite suffix.
        this.FindUILabel("Scroll/Status1/Item").text = string.Empty + realGirlData.dropItemRank;
        this.FindUISprite("Scroll/Status1/Attack_Rank").spriteName = "PowerUp_ListRank_" + realGirlData.attackPerSecondRank;
        this.FindUISprite("Scroll/Status1/Absence_Rank").spriteName = "PowerUp_ListRank_" + realGirlData.absenceTimeRank;
        this.FindUISprite("Scroll/Status1/Item_Rank").spriteName = "PowerUp_ListRank_" + realGirlData.dropItemRank;
        base.Find("Scroll/Status1/AbsenceNumber").GetComponent<ImageNumber2>().SetNumber(realGirlData.absenceTimeSecond / 60);
        // Status2 is filled the same way for the second character.
        GirlSetting.RealGirlData realGirlData2 = GirlSetting.GetRealGirlData("TrainidolKyouka", 0, 1, false);
        this.FindUILabel("Scroll/Status2/Attack").text = string.Empty + realGirlData2.attackPerSecond;
        this.FindUILabel("Scroll/Status2/Absence").text = (realGirlData2.absenceTimeSecond / 60) + "分";
        this.FindUILabel("Scroll/Status2/Item").text = string.Empty + realGirlData2.dropItemRank;
        this.FindUISprite("Scroll/Status2/Attack_Rank").spriteName = "PowerUp_ListRank_" + realGirlData2.attackPerSecondRank;
        this.FindUISprite("Scroll/Status2/Absence_Rank").spriteName = "PowerUp_ListRank_" + realGirlData2.absenceTimeRank;
        this.FindUISprite("Scroll/Status2/Item_Rank").spriteName = "PowerUp_ListRank_" + realGirlData2.dropItemRank;
        base.Find("Scroll/Status2/AbsenceNumber").GetComponent<ImageNumber2>().SetNumber(realGirlData2.absenceTimeSecond / 60);
    }
}
