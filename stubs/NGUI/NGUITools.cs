// Stand-in for NGUI's NGUITools (AddWidgetCollider) and Localization (known languages, the
// current language).
using UnityEngine;

public static class NGUITools
{
	/// <summary>Gives the object a box collider the size of its widget, reusing one it has.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null)
		{
			box.center = Vector3.zero;
			box.size = new Vector3(widget.width, widget.height, 0);
		}
		return box;
	}
}

public static class Localization
{
	/// <summary>The languages of the loaded localization data: none, as no data ships.</summary>
	public static string[] knownLanguages;

	public static string language { get; set; } = "";
}
