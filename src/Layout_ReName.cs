/*
 * Lets the player change their display name: the input is trimmed, checked for being empty or
 * longer than 10 characters, then sent with UserData.Rename. Success opens Popup_RenameDone, whose
 * OK button refreshes the current-name label and closes the popup. Failure shows the shared
 * server-error view, whose retry action runs the whole rename again with the input as it is then.
 */
using UnityEngine;

using static com.dornetro.unityLibraries.L2;

public class Layout_ReName : L2_LayoutController {
	// ==================================================
	
	public override void Initialize() {
		ClickEvent.SetOnClickEvent(Find("Button_Back"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeLayout("Layout_Menu");
		});
		
		ClickEvent.SetOnClickEvent(Find("Button_Change"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			DoneRename();
		});
		
		// The OK handler is attached to the popup, which is a separate layout, once during this
		// screen's initialization.
		ClickEvent.SetOnClickEvent(
			L2_LayoutController.GetLayout("Popup_RenameDone").Find("Alpha/Contents/ButtonOK"), 
			() => {
				Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
				SetName();
				L2_LayoutController.GetLayout("Popup_RenameDone").GetComponent<PopupController>().ClosePopup();
			}
		);

	}
	
	public override void OnActiveLayout() {
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		FindUILabel("ID").text = UserData.serverUserId;
		SetName();
		// When no name is set, a placeholder replaces the empty text that SetName just wrote.
		if(UserData.GetUserName() == string.Empty || UserData.GetUserName() == null) {
			FindUILabel("NowName").text = "未設定";
		}
		Find("Input").GetComponent<UIInput>().value = UserData.GetUserName();
		FindUILabel("Input/Label").text = UserData.GetUserName();
		Find("GirlBase").GetComponent<GirlController>().Reset(0, UserData.GetLeaderGirlId(), false);
		FindUILabel("Notice").text = "変更する名前を入力してください";
	}
	
	public override void Loop() {
		
	}
	
	private void SetName() {
		FindUILabel("NowName").text = UserData.GetUserName();
	}
	
	private void DoneRename() {
		if(Find("Input").GetComponent<UIInput>().value.Trim() == string.Empty) {
			FindUILabel("Notice").text = "変更する名前を入力してください";
			return;
		}
		
		// 文字数チェック
		if(Find("Input").GetComponent<UIInput>().value.Trim().Length > 10) {
			FindUILabel("Notice").text = "名前は10文字以内で設定してください";
			return;
		}
		
		// The retry action is set before the request, so a retry calls DoneRename again, which
		// re-reads and re-checks the input.
		GlobalLayoutController.serverErrorRetryAction = () => {
			DoneRename();
		};
		
		GlobalLayoutController.ViewConnecting();

		UserData.Rename(
			Find("Input").GetComponent<UIInput>().value.Trim(),
			() => {
				L2_LayoutController.GetLayout("Popup_RenameDone").GetComponent<PopupController>().OpenPopup();
				// The connecting indicator is hidden here only on success; the failure path hands
				// control to ViewServerError.
				GlobalLayoutController.HideConnecting();
			},
			() => {
				GlobalLayoutController.ViewServerError();
			}
		);
	}
	// ==================================================
}
