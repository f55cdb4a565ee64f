/*
 * Static facade over the library sound class. Most methods forward unchanged, and the rest add
 * named effects with fixed channels and volumes. Initialize must run before the Voice_ and PlaySE_
 * helpers and PlaySE_PlantHarvest, since it loads their clips into static fields and the shared
 * cache. audioClipCache is keyed by asset name. BGM methods and BossWarning load a clip on first
 * use and reuse it afterwards, while BossDead, BossDeadFlash and PlaySE_ShopHarvest load on every
 * call.
 */
using UnityEngine;
using System.Collections.Generic;

using static com.dornetro.unityLibraries.L2;
using UTIL=com.dornetro.unityLibraries.L2.Sound;

public class Sound
{
	private static AudioClip SE_GetFood;
	private static AudioClip SE_ItemSwipe;
	public static AudioClip SE_LevelUp;
	private static AudioClip SE_Harvest_2;
	private static AudioClip SE_Coin;
	private static AudioClip SE_PlantHarvest;


	/// <summary>
	/// BGM やクエスト中の効果音を停止
	/// </summary>
	public static void AllSoundStop()
	{
		UTIL.StopBGM();
		UTIL.StopAllSE();
	}

	public static void StopBGM()
	{
		UTIL.StopBGM();
	}

	public static void StopAllSE()
	{
		UTIL.StopAllSE();
	}

	public static bool mute
	{
		get { return UTIL.mute; }
		set { UTIL.mute = value; }
	}

	public static void PlaySEAutoChannel(AudioClip clip, float volume = 1f)
	{
		UTIL.PlaySEAutoChannel(clip, volume);
	}

	public static void PlaySEAutoChannel(string path)
	{
		UTIL.PlaySEAutoChannel(path);
	}

	public static void PlaySE(AudioClip clip, int channel, float volume = 1f)
	{
		UTIL.PlaySE(clip, channel, volume);
	}

	public static void PlayBGM(AudioClip clip, bool loop, float volume)
	{
		UTIL.PlayBGM(clip, loop, volume);
	}

	public static bool IsPlayingSE(int channel)
	{
		return UTIL.IsPlayingSE(channel);
	}

	public static AudioClip GetPlayingBGM()
	{
		return UTIL.GetPlayingBGM();
	}

	public static float GetPlayingBGMVolume()
	{
		return UTIL.GetPlayingBGMVolume();
	}
	
	public static void Initialize()
	{
		SE_GetFood = Asset.Load("SE_GetFood", typeof(AudioClip)) as AudioClip;
		SE_ItemSwipe = Asset.Load("SE_ItemSwipe", typeof(AudioClip)) as AudioClip;
		SE_LevelUp = Asset.Load("SE_LevelUp_", typeof(AudioClip)) as AudioClip;
		SE_Harvest_2 = Asset.Load("SE_Harvest_2", typeof(AudioClip)) as AudioClip;
		SE_Coin = Asset.Load("SE_Coin", typeof(AudioClip)) as AudioClip;

		// Only these two keys are preloaded here. PlaySE_PlantHarvest indexes the cache directly,
		// so a name never cached throws KeyNotFoundException.
		audioClipCache ["SE_PlantHarvest"] = Asset.Load("SE_PlantHarvest", typeof(AudioClip)) as AudioClip;
		audioClipCache ["SE_PlantHarvest2"] = Asset.Load("SE_PlantHarvest2", typeof(AudioClip)) as AudioClip;
	}

	/// <summary>
	/// Created with the type itself, so Initialize and the loaders above can use it even though it
	/// is declared below them.
	/// </summary>
	private static Dictionary<string, AudioClip> audioClipCache = new Dictionary<string, AudioClip>();

	/// <summary>
	/// BGMを演奏する
	/// </summary>
	public static void PlayBGM(string fileName, float volume = 0.4f)
	{
		// Loads only on a cache miss. If the loaded object is not an AudioClip, the as cast stores
		// null under the key, and that null is reused on later calls.
		if( !audioClipCache.ContainsKey( fileName ) ) {
			audioClipCache[fileName] = Asset.Load(fileName, typeof(AudioClip)) as AudioClip;
		}

		float pVolume = volume;
		UTIL.PlayBGM(audioClipCache[fileName], true, pVolume);
	}

	/// <summary>
	/// ファームのBGMを演奏する
	/// </summary>
	public static void PlayBGM_Farm()
	{
		// Same as PlayBGM(fileName) with this name and its default 0.4 volume, looping.
		string fileName = "BGM_Farm";
		if( !audioClipCache.ContainsKey( fileName ) ) {
			audioClipCache[fileName] = Asset.Load(fileName, typeof(AudioClip)) as AudioClip;
		}
		UTIL.PlayBGM(audioClipCache[fileName], true, 0.4f);
	}

	/// <summary>
	/// RaidBossTopのBGMを演奏する
	/// </summary>
	public static void PlayBGM_RaidBossTop()
	{
		string fileName = "BGM_RaidBossTop";
		if( !audioClipCache.ContainsKey( fileName ) ) {
			audioClipCache[fileName] = Asset.Load(fileName, typeof(AudioClip)) as AudioClip;
		}
		UTIL.PlayBGM(audioClipCache[fileName], true, 0.4f);
	}

	//============================================================================
	// クエスト画面SE
	//============================================================================
	public static void AttackEffectSE(AudioClip file ,int channel,float volume)
	{
		// Halves the caller's volume, so 0.8 plays at 0.4.
		float pVolume = volume * 0.5f;
		UTIL.PlaySE(file, channel, pVolume);
	}

	/// <summary>
	/// ボス登場SE
	/// </summary>
	public static void BossWarning(float volume = 0.7f)
	{
		if( !audioClipCache.ContainsKey( "SE_Warning" ) ) {
			audioClipCache["SE_Warning"] = Asset.Load("SE_Warning", typeof(AudioClip)) as AudioClip;
		}
		float pVolume = volume;
		// Goes through the BGM call rather than an SE channel, with looping turned off.
		UTIL.PlayBGM(audioClipCache["SE_Warning"], false, pVolume);
	}

	public static void BossDead()
	{
		AudioClip file = Asset.Load("SE_BossDead", typeof(AudioClip)) as AudioClip;
		UTIL.PlaySEAutoChannel(file, 0.8f);
	}

	public static void BossDeadFlash()
	{
		AudioClip file = Asset.Load("SE_BossDeadFlash", typeof(AudioClip)) as AudioClip;
		UTIL.PlaySEAutoChannel(file, 1);
	}



	public static void Voice_LevelUp()
	{
		// Fixed channels: level-up and get-food share channel 5, while harvest voice and item
		// swipe share channel 6.
		UTIL.PlaySE(SE_LevelUp, 5, 1f);
	}

	public static void Voice_Harvest()
	{
		UTIL.PlaySE(SE_Harvest_2, 6, 1f);
	}

	public static void PlaySE_GetFood()
	{
		UTIL.PlaySE(SE_GetFood, 5, 0.7f);
	}

	public static void PlaySE_ItemSwipe()
	{
		UTIL.PlaySE(SE_ItemSwipe, 6, 0.7f);
	}

	public static void PlaySE_Coin()
	{
		UTIL.PlaySE(SE_Coin, 9, 1f);
	}

	public static void PlaySE_PlantHarvest(string fileName)
	{
		// Channel 4 at full volume; fileName must be a key already in the cache.
		UTIL.PlaySE(audioClipCache[fileName], 4, 1f);
	}
	
	public static void PlaySE_ShopHarvest(string file)
	{
		// Loaded fresh on every call, with no caching.
		AudioClip file2 = Asset.Load(file, typeof(AudioClip)) as AudioClip;
		UTIL.PlaySEAutoChannel(file2, 0.7f);
	}
}
