/*
 * Settings screen with on/off pairs for sound and effects, where each choice has a plain object
 * and a _g object. Only the _g objects take clicks: a click writes the setting (Sound.mute or the
 * effect flag in UserData) and then calls SetImage. SetImage sets the visibility of all eight
 * objects from those values. OnActiveLayout also calls SetImage, so the screen matches settings
 * changed elsewhere.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class Layout_Setting : L2_LayoutController
{
	public override void Initialize()
	{
		ClickEvent.SetOnClickEvent(Find("Button_Back"),
		delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			Control.ChangeLayout("Layout_Menu");
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(Find("Sound/Setting_ButtonOn_g"),
		delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			// With mute now false, SetImage hides this clickable object, so it cannot be tapped
			// again until Off is chosen.
			Sound.mute = false;
			SetImage();

		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(Find("Sound/Setting_ButtonOff_g"),
		delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			Sound.mute = true;
			SetImage();
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(Find("Effect/Setting_ButtonOn_g"),
		delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			UserData.Setting_SetEffectEnable(true);
			SetImage();
		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(Find("Effect/Setting_ButtonOff_g"),
		delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			UserData.Setting_SetEffectEnable(false);
			SetImage();
		}, UIButtonMessage.Trigger.OnClick);
	}
	
	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);

		SetImage();
	}

	public override void Loop()
	{

	}

	/// <summary>
	/// For each setting, one plain object and the opposite _g object are shown; for example, with
	/// mute false, On and Off_g are shown while On_g and Off are hidden.
	/// </summary>
	void SetImage()
	{
		Find("Sound/Setting_ButtonOn").SetActive(!Sound.mute);
		Find("Sound/Setting_ButtonOn_g").SetActive(Sound.mute);
		Find("Sound/Setting_ButtonOff").SetActive(Sound.mute);
		Find("Sound/Setting_ButtonOff_g").SetActive(!Sound.mute);
		Find("Effect/Setting_ButtonOn").SetActive(UserData.Setting_IsEffectEnable());
		Find("Effect/Setting_ButtonOn_g").SetActive(!UserData.Setting_IsEffectEnable());
		Find("Effect/Setting_ButtonOff").SetActive(!UserData.Setting_IsEffectEnable());
		Find("Effect/Setting_ButtonOff_g").SetActive(UserData.Setting_IsEffectEnable());
	}
}
