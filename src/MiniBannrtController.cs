/*
 * Each time the object is enabled, shows one of two mini banners, picked at random, as a UITexture
 * loaded from Resources. A click runs the shown banner's scene change.
 */
using UnityEngine;
using L2 = com.dornetro.unityLibraries.L2;

public class MiniBannrtController : MonoBehaviour
{
    public static BannerController.BannerSetting[] bannerSetting = { new BannerController.BannerSetting { imageURL = "Common/Image/Campaign/Banner/Ex/ExBannerMini", clickAction = () => { L2.Control.ChangeScene("PowerUpScene", "Layout_AddExCharacter", false); } },
                                                                     new BannerController.BannerSetting {imageURL = "Common/Image/Campaign/Banner/Pay/PayBannerMini", clickAction = () => { L2.Control.ChangeScene("ShopScene", "Layout_BuyDia", false); } }};

    private BannerController.BannerSetting viewingBannerSetting;

    public void OnEnable()
    {
        // Integer Random.Range excludes its maximum, so with two entries the index is 0 or 1.
        viewingBannerSetting = bannerSetting[Random.Range(0, bannerSetting.Length)];
        GetComponent<UITexture>().mainTexture = Resources.Load(viewingBannerSetting.imageURL) as Texture2D;
    }

    public void OnClick()
    {
        viewingBannerSetting.clickAction();
    }

    /// <summary>
    /// number indexes bannerSetting directly, so any value outside 0 to 1 throws
    /// IndexOutOfRangeException. After this call, OnClick follows the forced banner.
    /// </summary>
    public void ForceBanner(int number)
    {
        viewingBannerSetting = bannerSetting[number];
        GetComponent<UITexture>().mainTexture = Resources.Load(viewingBannerSetting.imageURL) as Texture2D;
    }
}
