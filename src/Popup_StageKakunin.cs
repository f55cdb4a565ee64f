/*
 * Confirmation popup shown before a raid-boss stage. OpenKakuninPopup fills in the name and
 * stamina gauge, binds OK and opens the popup; Cancel, bound once in PopUpInitialize, only closes
 * it.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class Popup_StageKakunin : PopupController
{
	public override void PopUpInitialize ()
	{
		ClickEvent.SetOnClickEvent (Find ("Alpha/Contents/StageList_PopupKakunin_ButtonCancel"), delegate() {
			Sound.PlaySEAutoChannel ((AudioClip)Asset.Load ("SE_ButtonTap", typeof(AudioClip)), 1f);
			ClosePopup ();
		}, UIButtonMessage.Trigger.OnClick);
	}
	
	public override void PopUpOnActive ()
	{
	}
	
	public override void PopUpLoop ()
	{
	}
	
	public void OpenKakuninPopup(int stageNumber)
	{
		//ステージ名を表示
		if (stageNumber != 0) {
			// Stage 0 leaves the name label unchanged.
			FindUILabel ("Alpha/Contents/Name").text = RaidBoss.stageName [stageNumber];
		}

		//スタミナ値を表示
		int currentStaminValue = RaidBoss.GetCurrentStamina ();
		// Only the gauge group numbered maxStaminaCount is shown. The next loop lights pips 1 up
		// to the current stamina, and its continue lines cap group 4 at four pips and group 3 at
		// three. With stamina 2, pips 1 and 2 light.
		for (int i = 3; i <= 5; i++) {
			Find ("Alpha/Contents/Stamina/" + i).SetActive (i == RaidBoss.maxStaminaCount);
		}
		for (int i = 1; i <= 5; i++) {
			Find ("Alpha/Contents/Stamina/5/Stamina_" + i).SetActive (currentStaminValue >= i);
			if (i > 4)	continue;
			Find ("Alpha/Contents/Stamina/4/Stamina_" + i).SetActive (currentStaminValue >= i);
			if (i > 3)	continue;
			Find ("Alpha/Contents/Stamina/3/Stamina_" + i).SetActive (currentStaminValue >= i);

		}
		
		//開始ボタン処理
		ClickEvent.SetOnClickEvent (Find ("Alpha/Contents/StageList_PopupKakunin_ButtonOk"),
		                            delegate() {
			Sound.PlaySEAutoChannel ((AudioClip)Asset.Load ("SE_ButtonTap", typeof(AudioClip)), 1f);
			// Stamina is checked again at tap time; if it is empty, the repair popup opens in
			// place of the battle.
			if (RaidBoss.GetCurrentStamina () <= 0) {
				L2_LayoutController.GetLayout ("Popup_StaminaRepair").GetComponent<Popup_StaminaRepair>().OpenPopup ();
				ClosePopup ();
				return;
			}
			RaidBoss.UseStamina (delegate() {
				Control.ChangeScene ("RaidBossBattleScene");
			});
		}, UIButtonMessage.Trigger.OnClick);
		
		OpenPopup ();
	}
}
