// Stand-in for NGUI's UIButton and UIButtonMessage. A tap reaches an object as the OnPress(true),
// OnPress(false) and OnClick messages, so a button needs no code of its own here; Trigger names
// which of those messages an action answers.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}
}
