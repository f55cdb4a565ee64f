/*
 * Each time the object is enabled, it picks one of two campaign banners at random and loads that
 * banner's image from Resources into the UITexture. A click runs the chosen banner's action, which
 * changes to another scene and opens a layout there.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class BannerController : MonoBehaviour
{
	public static BannerSetting[] bannerSetting = new BannerSetting[2]{ new BannerSetting {
		imageURL = "Common/Image/Campaign/Banner/Ex/ExBanner",
		clickAction = () => {
			Control.ChangeScene( "PowerUpScene", "Layout_AddExCharacter" );
		}
	}, new BannerSetting {
		imageURL = "Common/Image/Campaign/Banner/Pay/PayBanner",
		clickAction = () => {
			Control.ChangeScene( "ShopScene", "Layout_BuyDia" );
		}
	} };
	
	public class BannerSetting
	{
		public string imageURL;
		public System.Action clickAction;
	}

	BannerSetting viewingBannerSetting;
	
	public void OnEnable()
	{
		// Random.Range with int arguments excludes the upper bound, so the index is 0 or 1 here.
		viewingBannerSetting = bannerSetting[Random.Range( 0, bannerSetting.Length )];
		GetComponent<UITexture>().mainTexture = Resources.Load( viewingBannerSetting.imageURL ) as Texture2D;
	}

	public void OnClick()
	{
		viewingBannerSetting.clickAction();
	}
}
