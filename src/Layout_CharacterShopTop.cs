/*
 * Shop top screen whose four buttons lead to the diamond purchase scene, the normal character
 * list, the ex character list and the ex character explanation layout. Each time it is shown, it
 * turns on the shared header and bottom buttons, fills in the diamond count and starts the farm
 * BGM.
 */
using static com.dornetro.unityLibraries.L2;
using UnityEngine;

/// <summary>
/// レイアウトを操作する。
/// </summary>
public class Layout_CharacterShopTop : L2_LayoutController
{
	/// <summary>
	/// ゲームオブジェクトを取得したり、イベントを張ったりなど初期化処理を記述する。
	/// </summary>
	public override void Initialize()
	{
		//▼クリックイベントの作成▼
		//ダイヤ増加ボタン
		ClickEvent.SetOnClickEvent(
			Find("ShopTop_DiaPlus"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				Control.ChangeScene("ShopScene", "Layout_BuyDia", false);
			}
		);

		ClickEvent.SetOnClickEvent(
			Find("ButtonNormal"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				Control.ChangeLayout("Layout_AddCharacter");
			}
		);

		ClickEvent.SetOnClickEvent(
			Find("ButtonEx"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				Control.ChangeLayout("Layout_AddExCharacter");
			}
		);

		ClickEvent.SetOnClickEvent(
			Find("ButtonHelp"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				Control.ChangeLayout("Layout_AboutExCharacter");
			}
		);
	}

	/// <summary>
	/// レイアウトが表示されたとき
	/// </summary>
	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);

		// The format "#,0" groups thousands with the current culture's separator, for example
		// 12345 → "12,345".
		FindUILabel("DiaCount").text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount);
		Sound.PlayBGM_Farm();
	}

}
