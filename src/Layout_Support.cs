/*
 * Support screen whose back button returns to the menu and whose two other buttons play the tap
 * sound, then open external web pages in the device browser.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class Layout_Support : L2_LayoutController
{
	public override void Initialize()
	{
		ClickEvent.SetOnClickEvent(Find("Button_Back"),
		delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			Control.ChangeLayout("Layout_Menu");

		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(Find("Support_ButtonPay"),
		delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			// The query string is built by concatenation, with the app ID first and Globals.UUID
			// second.
			Application.OpenURL("http://points.example/info/?app_id="+Globals.GetDornetroAppID()+"&uuid=" + Globals.UUID);
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(Find("Support_ButtonError"),
		delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			// This link uses the same two parameters as the other one, in the opposite order, with
			// the UUID first.
			Application.OpenURL("http://points.example/error_report/index.html?uuid="+ Globals.UUID +"&app_id="+Globals.GetDornetroAppID());
		}, UIButtonMessage.Trigger.OnClick);
	}

	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
	}

	public override void Loop()
	{

	}
}
