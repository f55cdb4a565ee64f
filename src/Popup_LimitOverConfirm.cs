/*
 * Fills the limit-over popup with the character's cost in thousands format (12345 becomes
 * "12,345") and the character's first idle frame from its UI atlas, hides the shadow, then opens
 * the popup.
 */
using UnityEngine;
using L2 = com.dornetro.unityLibraries.L2;

public class Popup_LimitOverConfirm : PopupController
{
	SpriteRenderer girlImage;

	//誰がCALLしても自分の使用する値にセットしてポップアップを開く
	public void OpenLimitOverConfirm(GirlSetting.RealGirlData realGirlData)
	{
		FindUILabel("Alpha/Contents/LimitOverCost").text = string.Format("{0:#,0}", realGirlData.limitOverCost);
		
		//立ち絵の切り替え
		UISprite setImage =  Find("Alpha/Contents/Image").GetComponent<UISprite>();
		setImage.atlas = (L2.Asset.Load("UIGirlTexture_" + realGirlData.imageFileName  + "_Prefab", typeof(GameObject)) as GameObject).GetComponent<UIAtlas>();
		setImage.spriteName = realGirlData.imageFileName + "_wait0000";
		setImage.MakePixelPerfect();
		
		Hide("Alpha/Contents/GirlBase/Shadow");

		OpenPopup ();
	}
}
