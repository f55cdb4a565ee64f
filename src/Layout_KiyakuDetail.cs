/*
 * Static text screen whose only behavior is a back button to Layout_Menu; activation just turns on
 * the shared header and bottom buttons.
 */
using UnityEngine;

using static com.dornetro.unityLibraries.L2;

public class Layout_KiyakuDetail : L2_LayoutController {
	// ====================================
	// Unity event
	
	public override void Initialize() {
		ClickEvent.SetOnClickEvent(Find("Button_Back"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeLayout("Layout_Menu");
		});
	}

	public override void OnActiveLayout() {
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
	}
	
}
