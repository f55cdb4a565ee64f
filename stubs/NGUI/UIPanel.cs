// Stand-in for NGUI's UIPanel, UIScrollView and UIDragScrollView: the panel holds its clip offset,
// the scroll view moves its panel back to the start, a drag forwarder names its scroll view.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] Vector2 mClipOffset;

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// Scrolling moves the panel's position and shifts its clip offset the other way by the same
	/// amount; this takes both back to a zero clip offset.
	/// </summary>
	public void ResetPosition()
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector2 offset = panel.clipOffset;
		transform.localPosition = transform.localPosition + (Vector3)offset;
		panel.clipOffset = Vector2.zero;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
