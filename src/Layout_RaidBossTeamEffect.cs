/*
 * Plays a team announcement overlay on each activation. The overlay is reset to transparent with
 * its extras hidden and old tasks are cleared. Step1 then queues fade, wait and animation tasks
 * that flicker the team sprite, change both characters' expressions, play a drumroll, and settle
 * on RaidBoss.teamId with matching sounds. Background clicks are ignored until the last Step1 task
 * sets enableClick; a click then fades the overlay out, disables it and restarts the raid boss
 * BGM.
 */
using UnityEngine;
using dornetro = com.dornetro.unityLibraries.L2;

public class Layout_RaidBossTeamEffect : L2_LayoutController
{
	/// <summary>
	/// Gates the background click; it is false from activation until the final Step1 task runs.
	/// </summary>
	bool enableClick;
	UIWidget alphaObj;
	
	/// <summary>レイアウトが有効化されたとき</summary>
	public override void OnActiveLayout()
	{
		dornetro.ClickEvent.SetOnClickEvent(Find("Alpha/Background"), () => {
			if (!enableClick) {
				return;
			}
			
			Close();
		}, UIButtonMessage.Trigger.OnClick);
		
		alphaObj = Find("Alpha").GetComponent<UIWidget> ();
		alphaObj.alpha = 0;
		
		enableClick = false;
		
		Hide("Alpha/Flash");
		Hide("Alpha/Image1");
		Hide("Alpha/Image2");
		
		Hide("Alpha/Team");
		FindUISprite("Alpha/Fukatsu").spriteName = "Fukatsu_Hohoemi";
		FindUISprite("Alpha/Sakura").spriteName = "Sakura_Hohoemi";
		
		// Drops tasks still queued from an earlier run, so they cannot act alongside the new
		// sequence.
		TaskAllClear();
		
		Step1();
	}
	
	public override void Loop()
	{
		// Scaling by Time.deltaTime gives -30 degrees of z rotation per second, whatever the frame
		// rate.
		FindTransform("Alpha/Flash").Rotate(0,0,-30 * Time.deltaTime);
	}
	
	public void Step1() {
		AddAnimationTask("Step1", 0.5f, 0.5f, 0, 0, 1f, dornetro.Easing.Linear, null, null, (float r) => {
			alphaObj.alpha = r;
		},null);

		AddWaitTask("Step1",1,()=>{},()=>{
				Show("Alpha/Image1");
		});

		// Truncating r and taking it mod 2 alternates the team sprite; e.g. r = 3.7 gives 3 % 2 =
		// 1 and ImageTeam_1, while r = 4.2 gives ImageTeam_0.
		System.Action<float> onUpdateTeam = (float r)=>{
			FindUISprite("Alpha/Team").spriteName = "ImageTeam_" + ((int)r)%2;
		};
		
		AddAnimationTask("Step1", 1, 1, 0, 0, 20, dornetro.Easing.Linear, null,()=>{
			FindUISprite("Alpha/Fukatsu").spriteName = "Fukatsu_Ikari";
			FindUISprite("Alpha/Sakura").spriteName = "Sakura_Ikari";
			Show("Alpha/Team");

			dornetro.Sound.StopBGM();
			dornetro.Sound.PlaySEAutoChannel(dornetro.Asset.Load("SE_drumroll",typeof(AudioClip)) as AudioClip, 1);
		}, onUpdateTeam, null);
		
		AddAnimationTask("Step1", 1, 0, 0, 0, 20, dornetro.Easing.Linear, null, null, (float r) => {
			// The cast binds tighter than %, so this flicker matches onUpdateTeam; when the task
			// completes, the sprite settles on the real team.
			FindUISprite("Alpha/Team").spriteName = "ImageTeam_" + ((int)r%2);
		},()=>{
			FindUISprite("Alpha/Team").spriteName = "ImageTeam_" + RaidBoss.teamId;
		});

		AddWaitTask("Step1",1,()=>{},()=>{
			FindUISprite("Alpha/Fukatsu").spriteName = "Fukatsu_Warai";
			FindUISprite("Alpha/Sakura").spriteName = "Sakura_Warai";
			Show("Alpha/Image2");
			Show("Alpha/Flash");

			// Team 0 plays kk2 and ss2; any other teamId plays kk3 and ss3.
			if (RaidBoss.teamId == 0) {
				dornetro.Sound.PlaySEAutoChannel(dornetro.Asset.Load("kk2",typeof(AudioClip)) as AudioClip, 1);
				dornetro.Sound.PlaySEAutoChannel(dornetro.Asset.Load("ss2",typeof(AudioClip)) as AudioClip, 1);
			}else {
				dornetro.Sound.PlaySEAutoChannel(dornetro.Asset.Load("kk3",typeof(AudioClip)) as AudioClip, 1);
				dornetro.Sound.PlaySEAutoChannel(dornetro.Asset.Load("ss3",typeof(AudioClip)) as AudioClip, 1);
			}
			enableClick = true;
		});
	}
	
	private void Close() {
		// Uses the same r-to-alpha callback as the fade-in, then disables the layout when the task
		// completes.
		AddAnimationTask("Close", 0.5f, 0,0,1,0, dornetro.Easing.Linear, null, null, (float r) => {
			alphaObj.alpha = r;
		}, () => {
			//非表示
			SetDisable();

			Sound.PlayBGM_RaidBossTop();
			
		});
	}
}
