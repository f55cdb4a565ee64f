/*
 * Main menu: each button plays the tap sound and moves to a sub-layout, to the farm scene or to an
 * external site, and the debug entry works only when debug is enabled. Every activation unloads
 * unused assets and logs in to the server. The name, ID and banner are filled only in the login
 * callback, so they show values read after the login call returns.
 */
using UnityEngine;

using static com.dornetro.unityLibraries.L2;
using Debug = com.dornetro.unityLibraries.L2.Debug;

public class Layout_Menu : L2_LayoutController {
	// ==================================================
	
	public override void Initialize() {
		isFirstLayout = true;
		
		ClickEvent.SetOnClickEvent(Find("MenuTop_ButtonBack"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeScene("FarmScene");
		});
		
		ClickEvent.SetOnClickEvent(Find("MenuTop_Rename"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeLayout("Layout_ReName");
		});
		
		ClickEvent.SetOnClickEvent(Find("MenuTop_Story"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeLayout("Layout_Story");
		});
		
		ClickEvent.SetOnClickEvent(Find("MenuTop_Setting"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeLayout("Layout_Setting");
		});
		
		ClickEvent.SetOnClickEvent(Find("MenuTop_Help"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeLayout("Layout_Help");
		});
		
		ClickEvent.SetOnClickEvent(Find("MenuTop_OfficialSite"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Application.OpenURL("http://official-site.example/");
		});
		
		ClickEvent.SetOnClickEvent(Find("MenuTop_Support"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeLayout("Layout_Support");
		});
		
		ClickEvent.SetOnClickEvent(Find("MenuTop_Kiyaku"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeLayout("Layout_KiyakuDetail");
		});
		
		if(Debug.isEnableDebug) {
			ClickEvent.SetOnClickEvent(Find("ButtonDebug"), () => {
				Control.ChangeLayout("Layout_DebugRoom");
			});
		} else {
			// Without debug the button is hidden instead of being left without a handler, so
			// Layout_DebugRoom cannot be reached from this menu.
			Hide("ButtonDebug");
		}
	}
	
	public override void OnActiveLayout() {
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		// Runs on every return to the menu, freeing assets that no loaded object still references.
		Resources.UnloadUnusedAssets();
		GlobalAction.ServerLogin(() => {
			AfterLogin();
		});
	}

	private void AfterLogin() {
		FindUILabel("Name").text = UserData.GetUserName();
		FindUILabel("ID").text = UserData.serverUserId;
		// The banner is visible only while bottom menu 6 is open.
		Find("Banner").SetActive(GlobalLayoutController.IsBottomOpen(6));
	}
	
	public override void Loop() {
		
	}
	
	// ==================================================
}
