using UnityEngine;

/// <summary>
/// Simple example script of how a UIPopupList can be used to select the language.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Awake ()
	{
		mList = GetComponent<UIPopupList>();
		Refresh();
	}

	void Start ()
	{
		EventDelegate.Add(mList.onChange, delegate() 
		{
			Localization.language = UIPopupList.current.value;
		});
	}

	/// <summary>
	/// Refresh the list of languages.
	/// </summary>

	public void Refresh ()
	{
		// Leaves the list untouched until languages are known; Refresh is public so it can be
		// rerun then.
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.items.Clear();
			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);
			// Set after the items are filled so the current language is among them.
			mList.value = Localization.language;
		}
	}
}
