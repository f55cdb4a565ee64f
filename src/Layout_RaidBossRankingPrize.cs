/*
 * Shows the raid boss prize screen. A back button plays a tap sound and returns to
 * Layout_RaidBossTop. Each activation turns on the shared header and bottom buttons, then fills
 * the screen from RaidBoss prize data. If RaidBoss.currentWinPrize is still null, the boss data is
 * downloaded first and the screen is filled in the download callback; otherwise it is filled at
 * once. SetImage writes the gold and medal counts, two featured girls with their rank icons, and
 * one row per ranking prize entry.
 */
using UnityEngine;
using dornetro = com.dornetro.unityLibraries.L2;

public class Layout_RaidBossRankingPrize : L2_LayoutController
{
	/// <summary>初期化</summary>
	public override void Initialize()
	{
		dornetro.ClickEvent.SetOnClickEvent(Find("Scroll/Header/Ranking_Header_ButtonBack"), () => {
			dornetro.Sound.PlaySEAutoChannel(dornetro.Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1);
			dornetro.Control.ChangeLayout("Layout_RaidBossTop");
		}, UIButtonMessage.Trigger.OnClick);
	}
	
	/// <summary>レイアウトが有効になったとき</summary>
	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		
		// Only currentWinPrize is tested, yet SetImage also reads currentRankingPrize, so both
		// must be filled whenever currentWinPrize is non-null.
		if (RaidBoss.currentWinPrize == null) {
			RaidBoss.DownLoadBossData(() => {
				SetImage();
			});
		} else {
			SetImage();
		}

	}
	
	private void SetImage()
	{
		// Index 0 of currentWinPrize holds the gold amount and index 1 the medal amount, both as
		// strings; int.Parse throws on a value that is not a whole number.
		Find("Scroll/WinPrize/GoldCount").GetComponent<ImageNumber2>().SetNumber(int.Parse(RaidBoss.currentWinPrize[0].value));
		Find("Scroll/WinPrize/MedalCount").GetComponent<ImageNumber2>().SetNumber(int.Parse(RaidBoss.currentWinPrize[1].value));
		
		// currentRankingPrize must contain keys 1 and 1000, each with an element at index 0. Key 1
		// fills the left portrait and key 1000 the right one, and sprite names are built by
		// appending that element's value, e.g. value 5 gives PrizeDetail_GirlImage_5.
		FindUISprite("Scroll/RankingPrizeTop/LeftGirlImage").spriteName = "PrizeDetail_GirlImage_" + RaidBoss.currentRankingPrize[1][0].value;
		FindUISprite("Scroll/RankingPrizeTop/RightGirlImage").spriteName = "PrizeDetail_GirlImage_" + RaidBoss.currentRankingPrize[1000][0].value;
		FindUISprite("Scroll/RankingPrizeTop/LeftGirlImage/GirlName").spriteName = "PrizeDetail_GirlName_" + RaidBoss.currentRankingPrize[1][0].value;
		FindUISprite("Scroll/RankingPrizeTop/RightGirlImage/GirlName").spriteName = "PrizeDetail_GirlName_" + RaidBoss.currentRankingPrize[1000][0].value;

		// Each featured girl's stats are looked up by the same value used for her sprites, and
		// they drive the rank icons below.
		GirlSetting.RealGirlData left = GirlSetting.GetRealGirlData(RaidBoss.currentRankingPrize[1][0].value, 0, 1, false);
		GirlSetting.RealGirlData right = GirlSetting.GetRealGirlData(RaidBoss.currentRankingPrize[1000][0].value, 0, 1, false);
		
		FindUISprite("Scroll/RankingPrizeTop/LeftGirlImage/AttackRank").spriteName = "RankIcon_" + left.attackPerSecondRank;
		FindUISprite("Scroll/RankingPrizeTop/LeftGirlImage/AttackRank2").spriteName = "RankIcon2_" + left.attackPerSecondRank;
		FindUISprite("Scroll/RankingPrizeTop/LeftGirlImage/ItemRank").spriteName = "RankIcon_" + left.dropItemRank;
		FindUISprite("Scroll/RankingPrizeTop/LeftGirlImage/ItemRank2").spriteName = "RankIcon2_" + left.dropItemRank;
		FindUISprite("Scroll/RankingPrizeTop/LeftGirlImage/AbsenceRank").spriteName = "RankIcon_" + left.absenceTimeRank;
		// The seconds figure is divided by 60 so that minutes are shown, e.g. 5400 seconds
		// displays 90.
		Find("Scroll/RankingPrizeTop/LeftGirlImage/AbsenceNumber").GetComponent<ImageNumber2>().SetNumber(left.absenceTimeSecond / 60);
		
		FindUISprite("Scroll/RankingPrizeTop/RightGirlImage/AttackRank").spriteName = "RankIcon_" + right.attackPerSecondRank;
		FindUISprite("Scroll/RankingPrizeTop/RightGirlImage/AttackRank2").spriteName = "RankIcon2_" + right.attackPerSecondRank;
		FindUISprite("Scroll/RankingPrizeTop/RightGirlImage/ItemRank").spriteName = "RankIcon_" + right.dropItemRank;
		FindUISprite("Scroll/RankingPrizeTop/RightGirlImage/ItemRank2").spriteName = "RankIcon2_" + right.dropItemRank;
		FindUISprite("Scroll/RankingPrizeTop/RightGirlImage/AbsenceRank").spriteName = "RankIcon_" + right.absenceTimeRank;
		Find("Scroll/RankingPrizeTop/RightGirlImage/AbsenceNumber").GetComponent<ImageNumber2>().SetNumber(right.absenceTimeSecond / 60);


		// Each key is also a child name under RankingPrizeList, so every key in the data needs a
		// matching row object.
		foreach(var prize in RaidBoss.currentRankingPrize){
			// A girl prize shows the portrait and hides the gold panel; any other type treats
			// element 0's value as a gold count. Both branches set both panels, so a row never
			// keeps the state left by an earlier fill.
			if (prize.Value[0].type == "girl"){
				FindUISprite("Scroll/RankingPrizeList/" + prize.Key + "/Girl").spriteName = "PrizeDetail_ListImage_" + prize.Value[0].value;
				Show("Scroll/RankingPrizeList/" + prize.Key + "/Girl");
				Hide("Scroll/RankingPrizeList/" + prize.Key + "/Gold");
			}else{
				Find("Scroll/RankingPrizeList/" + prize.Key + "/Gold/Count").GetComponent<ImageNumber2>().SetNumber(int.Parse(prize.Value[0].value));
				Hide("Scroll/RankingPrizeList/" + prize.Key + "/Girl");
				Show("Scroll/RankingPrizeList/" + prize.Key + "/Gold");
			}
			// Every entry needs a second element, and its value is the medal count.
			Find("Scroll/RankingPrizeList/" + prize.Key + "/Medal/Count").GetComponent<ImageNumber2>().SetNumber(int.Parse(prize.Value[1].value));
		}
		

	}
	
}
