/*
 * Fills the PopupController initialize hook for a stamina repair popup that shows the current
 * diamond count and wires Cancel and Repair buttons. Repair checks whether 100 can be spent, then
 * either repairs and closes or closes and opens the not-enough popup.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class Popup_StaminaRepair : PopupController
{
   public override void PopUpInitialize()
   {
      // The format string "{0:#,0}" adds group separators, so 12345 is shown as "12,345".
      FindUILabel("Alpha/Contents/NowDia").text = "現在："+string.Format("{0:#,0}",GentlmanStone.currentStoneCount)+"ダイヤ";
      Find("Alpha/Contents/ButtonCancel").SetOnClickEvent(
         ()=>{Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(AudioClip))as AudioClip);ClosePopup();},
         UIButtonMessage.Trigger.OnClick);
      Find("Alpha/Contents/ButtonRepair").SetOnClickEvent(
         ()=>{if(GentlmanStone.IsBuyable(100)){
            // The label is refreshed inside the completion callback, after the repair has changed
            // currentStoneCount, and only then is the popup closed.
            RaidBoss.StaminaRepair(()=>
               {
                  FindUILabel("Alpha/Contents/NowDia").text = "現在："+string.Format("{0:#,0}",GentlmanStone.currentStoneCount)+"ダイヤ";
                  ClosePopup();
               }
            );
         }else{Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(AudioClip))as AudioClip);ClosePopup();GlobalLayoutController.ViewDiaTarinaiPopup();}},
         UIButtonMessage.Trigger.OnClick);
   }
}
