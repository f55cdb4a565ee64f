/*
 * Gives typed, indexer-style access to saved values. Each Savable class hands out one object per
 * container name through GetInstance. That object's indexer turns a key into a stored name and
 * reads or writes PreviewLabs.PlayerPrefs straight away. The objects hold nothing but their
 * container name, so every lookup of the same container sees a value as soon as it is set. The
 * int-keyed indexers pass the number's ToString to the string indexer.
 */
using System.Collections.Generic;

namespace com.dornetro.unityLibraries {

	public static partial class L2 {

		#region Public Class
		/// <summary>
		/// Saved values grouped in named containers. A value is kept in PreviewLabs.PlayerPrefs
		/// under "container_key" and written to the save file on its Flush. A key never set reads
		/// 0, false or the empty string.
		/// </summary>
		public static class Savable {

			public class SavableInt {
				/// <summary>
				/// Static and shared by every caller. An entry is added the first time a container
				/// name is asked for and is never removed, so later calls with the same name get
				/// the same object.
				/// </summary>
				private static Dictionary<string, SavableInt> instances = new Dictionary<string, SavableInt>();
				private string container;

				/// <summary>
				/// A null container throws at ContainsKey, because Dictionary does not accept null
				/// keys.
				/// </summary>
				public static SavableInt GetInstance(string container) {
					if (!instances.ContainsKey(container)) {
						instances[container] = new SavableInt{ container = container };
					}
					return instances[container];
				}

				public int this[string key] {
					// The stored name is the container, an underscore and the key: container
					// "stage" with key "clear" reads "stage_clear" and gives 0 until it is set.
					get { return PreviewLabs.PlayerPrefs.GetInt(container + "_" + key, 0); }
					set { PreviewLabs.PlayerPrefs.SetInt(container + "_" + key, value); }
				}

				public int this[int key] {
					// this[5] reads the key "5", so it is the same value as this["5"].
					get { return this[key.ToString()]; }
					set { this[key.ToString()] = value; }
				}
			}

			public class SavableLong {
				private static Dictionary<string, SavableLong> instances = new Dictionary<string, SavableLong>();
				private string container;

				public static SavableLong GetInstance(string container) {
					if (!instances.ContainsKey(container)) {
						instances[container] = new SavableLong{ container = container };
					}
					return instances[container];
				}

				public long this[string key] {
					get { return PreviewLabs.PlayerPrefs.GetLong(container + "_" + key, 0); }
					set { PreviewLabs.PlayerPrefs.SetLong(container + "_" + key, value); }
				}
			}

			public class SavableBool {
				private static Dictionary<string, SavableBool> instances = new Dictionary<string, SavableBool>();
				private string container;

				public static SavableBool GetInstance(string container) {
					if (!instances.ContainsKey(container)) {
						instances[container] = new SavableBool{ container = container };
					}
					return instances[container];
				}

				public bool this[string key] {
					get { return PreviewLabs.PlayerPrefs.GetBool(container + "_" + key, false); }
					set { PreviewLabs.PlayerPrefs.SetBool(container + "_" + key, value); }
				}
			}

			public class SavableString {
				private static Dictionary<string, SavableString> instances = new Dictionary<string, SavableString>();
				private string container;

				public static SavableString GetInstance(string container) {
					if (!instances.ContainsKey(container)) {
						instances[container] = new SavableString{ container = container };
					}
					return instances[container];
				}

				public string this[string key] {
					get { return PreviewLabs.PlayerPrefs.GetString(container + "_" + key, string.Empty); }
					set { PreviewLabs.PlayerPrefs.SetString(container + "_" + key, value); }
				}

				public string this[int key] {
					get { return this[key.ToString()]; }
					set { this[key.ToString()] = value; }
				}
			}
		}
		#endregion
	}
}
