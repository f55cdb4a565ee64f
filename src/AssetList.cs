using System.Collections.Generic;

/// <summary>
/// シーンごとに使うAssetBundleのリスト
/// Key is the scene key that L2.Asset.GetUseAssetBundleScene is asked for ("FirstBoot",
/// "AnyScene"), value the bundle names it hands back. The title and AssetBundleLoadScene download
/// the "FirstBoot" and "AnyScene" lists by index, so each list holds one name; the project ships no art, so the
/// bundle holds nothing.
/// </summary>
public class AssetList
{
	public static Dictionary<string, List<string>> sceneAssetBundles;

	//Resources_Bundleに入れるアセットをリストアップ
	public static void Initialize()
	{
		sceneAssetBundles = new Dictionary<string, List<string>>
		{
			{ "FirstBoot", new List<string> { "Common" } },
			{ "AnyScene", new List<string> { "Common" } }
		};
	}
}
