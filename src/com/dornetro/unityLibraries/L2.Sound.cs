using System;
using System.Collections.Generic;

using UnityEngine;

namespace com.dornetro.unityLibraries {

	public static partial class L2 {

		#region Public Class
		/// <summary>
		/// Background music on one player and sound effects on numbered channels. The device has
		/// no audio output here, so this keeps what plays: a clip counts as playing from its start
		/// for its length (a looping BGM until it is stopped), and nothing plays while mute is set.
		/// </summary>
		public static class Sound {

			#region Private Class
			private class Playing {
				public AudioClip clip;
				public float volume;
				public bool loop;
				public float startTime;

				public bool IsPlaying() {
					if (clip == null || mute) { return false; }
					return loop || UnityEngine.Time.time < startTime + clip.length;
				}
			}
			#endregion

			#region Local Parameter
			private const string muteKey = "L2_Sound_mute";
			/// <summary>
			/// Channels that PlaySEAutoChannel picks from, apart from the numbered ones.
			/// </summary>
			private const int autoChannelCount = 8;
			private static Playing bgm = new Playing();
			private static Dictionary<int, Playing> seChannels = new Dictionary<int, Playing>();
			private static Playing[] autoChannels = new Playing[autoChannelCount];
			#endregion

			#region Public Parameter
			/// <summary>
			/// Silences every sound; kept in the save, as the settings screen sets it.
			/// </summary>
			public static bool mute {
				get { return PreviewLabs.PlayerPrefs.GetBool(muteKey, false); }
				set { PreviewLabs.PlayerPrefs.SetBool(muteKey, value); }
			}
			#endregion

			#region public Method
			/// <summary>
			/// Plays the clip as background music. The clip already playing goes on with the new
			/// settings; null stops the music.
			/// </summary>
			public static void PlayBGM(AudioClip clip, bool loop = true, float volume = 1f) {
				if (clip == null) {
					StopBGM();
					return;
				}
				if (!bgm.IsPlaying() || bgm.clip != clip) {
					bgm.clip = clip;
					bgm.startTime = UnityEngine.Time.time;
				}
				bgm.loop = loop;
				bgm.volume = volume;
			}

			public static void PlayBGM(string path, bool loop = true, float volume = 1f) {
				PlayBGM(Asset.Load(path, typeof(AudioClip)) as AudioClip, loop, volume);
			}

			public static void StopBGM() {
				bgm = new Playing();
			}

			public static AudioClip GetPlayingBGM() {
				return bgm.IsPlaying() ? bgm.clip : null;
			}

			public static float GetPlayingBGMVolume() {
				return bgm.IsPlaying() ? bgm.volume : 0f;
			}

			/// <summary>
			/// Plays the clip on the channel, cutting off what played there.
			/// </summary>
			public static void PlaySE(AudioClip clip, int channel, float volume = 1f) {
				if (clip == null) { return; }
				seChannels[channel] = new Playing{ clip = clip, volume = volume, startTime = UnityEngine.Time.time };
			}

			/// <summary>
			/// Plays the clip on a free channel; when all are busy, on the one that ends soonest.
			/// </summary>
			public static void PlaySEAutoChannel(AudioClip clip, float volume = 1f) {
				if (clip == null) { return; }
				int target = 0;
				for (int i = 0; i < autoChannelCount; i++) {
					if (autoChannels[i] == null || !autoChannels[i].IsPlaying()) {
						target = i;
						break;
					}
					if (EndTime(autoChannels[i]) < EndTime(autoChannels[target])) {
						target = i;
					}
				}
				autoChannels[target] = new Playing{ clip = clip, volume = volume, startTime = UnityEngine.Time.time };
			}

			public static void PlaySEAutoChannel(string path) {
				PlaySEAutoChannel(Asset.Load(path, typeof(AudioClip)) as AudioClip);
			}

			public static bool IsPlayingSE(int channel) {
				return seChannels.ContainsKey(channel) && seChannels[channel].IsPlaying();
			}

			public static void StopAllSE() {
				seChannels = new Dictionary<int, Playing>();
				autoChannels = new Playing[autoChannelCount];
			}
			#endregion

			#region private Method
			private static float EndTime(Playing playing) {
				return playing.startTime + playing.clip.length;
			}
			#endregion
		}
		#endregion
	}
}
