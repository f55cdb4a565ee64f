/*
 * Holds a fixed table of attack effect settings, keyed by effect name, where each entry pairs a
 * frame count with a sound name and a volume. The only data path is a lookup: other code passes an
 * effect key to the static dictionary and reads the three fields of the returned entry, so
 * "fire01" yields frame count 5, sound "fire01" and volume 1f. The table is built once, when the
 * class is first touched, and stays as shared static state for the rest of the run. There are no
 * methods, so the caller must deal with a key that is not in the table.
 */
using System.Collections.Generic;
/// <summary>
/// Serves only as a container: the outer class has no instance members, so code reaches it through
/// its static dictionary and nested settings type rather than by creating an instance.
/// </summary>
public class AttackEffectSetting
{
	/// <summary>
	/// Plain data holder with public mutable fields and no constructor, so entries are built with
	/// object initializers. Because it is a class, each lookup returns the same shared instance
	/// rather than a copy, and writing to one of its fields changes that value for every later
	/// reader.
	/// </summary>
	public class EffectSettingBase
	{
		/// <summary>
		/// Every value in the table lies between 4 and 16: "magican_magican5" has the largest at
		/// 16, and "trainkyouka" and "king_03" share the smallest at 4. Nothing here checks the
		/// value, so a zero or negative count would be stored as written.
		/// </summary>
		public int frameCount;

		/// <summary>
		/// Need not match the entry's key: "houcho02" and "ax" both use "egg02_", and many keys
		/// share "SE_0009_take02". Each name is kept exactly as written, including the trailing
		/// underscore that some names end with.
		/// </summary>
		public string soundFileName;

		/// <summary>
		/// Every entry in the table sets this to 1f, so no entry's volume differs from any other's.
		/// </summary>
		public float soundVolume;
	}

	/// <summary>
	/// Uses the default string comparer, so lookups are ordinal and case-sensitive: the keys mix
	/// "candycharlotte" with "CandySakura", and "candysakura" finds nothing. The indexer throws
	/// KeyNotFoundException for a missing key and ArgumentNullException for a null one, while
	/// TryGetValue returns false for a missing key. The collection initializer calls Add for each
	/// pair, so a duplicate key would throw inside the type initializer and make the class
	/// unusable, which means each new key must be unique. The field is neither readonly nor
	/// wrapped, so other code can add, remove or replace entries at run time.
	/// </summary>
	public static Dictionary<string, EffectSettingBase> effectSetting = new Dictionary<string, EffectSettingBase>
	{
		{
			"princessKyoka_01",
			new EffectSettingBase
			{
				frameCount = 8,
				soundFileName = "SE_0009_take02",
				soundVolume = 1f
			}
		},
		{
			"fire01",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "fire01",
				soundVolume = 1f
			}
		},
		{
			"thunder01",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "thunder01",
				soundVolume = 1f
			}
		},
		{
			"houcho02",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "egg02_",
				soundVolume = 1f
			}
		},
		{
			"candycharlotte",
			new EffectSettingBase
			{
				frameCount = 7,
				soundFileName = "10_attack_",
				soundVolume = 1f
			}
		},
		{
			"candykyouka",
			new EffectSettingBase
			{
				frameCount = 8,
				soundFileName = "magican_tact",
				soundVolume = 1f
			}
		},
		{
			"candysanae",
			new EffectSettingBase
			{
				frameCount = 8,
				soundFileName = "SE_0009_take02",
				soundVolume = 1f
			}
		},
		{
			"idolkyouka",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "10_attack_",
				soundVolume = 1f
			}
		},
		{
			"darkFrame",
			new EffectSettingBase
			{
				frameCount = 11,
				soundFileName = "darkalice",
				soundVolume = 1f
			}
		},
		{
			"devil_manami",
			new EffectSettingBase
			{
				frameCount = 15,
				soundFileName = "10_attack_",
				soundVolume = 1f
			}
		},
		{
			"candymanami",
			new EffectSettingBase
			{
				frameCount = 10,
				soundFileName = "hammer03_",
				soundVolume = 1f
			}
		},
		{
			"wind_anime",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "bills",
				soundVolume = 1f
			}
		},
		{
			"angel_sakura",
			new EffectSettingBase
			{
				frameCount = 14,
				soundFileName = "magican_tact",
				soundVolume = 1f
			}
		},
		{
			"princessSakura_01",
			new EffectSettingBase
			{
				frameCount = 13,
				soundFileName = "hit14_b_",
				soundVolume = 1f
			}
		},
		{
			"princessCharlotte_01",
			new EffectSettingBase
			{
				frameCount = 8,
				soundFileName = "explosion01",
				soundVolume = 1f
			}
		},
		{
			"king_04",
			new EffectSettingBase
			{
				frameCount = 9,
				soundFileName = "SE_0009_take02",
				soundVolume = 1f
			}
		},
		{
			"magican_butterfly",
			new EffectSettingBase
			{
				frameCount = 10,
				soundFileName = "thunder01",
				soundVolume = 1f
			}
		},
		{
			"ax",
			new EffectSettingBase
			{
				frameCount = 8,
				soundFileName = "egg02_",
				soundVolume = 1f
			}
		},
		{
			"Raila",
			new EffectSettingBase
			{
				frameCount = 15,
				soundFileName = "SE_0001_",
				soundVolume = 1f
			}
		},
		{
			"thunder02",
			new EffectSettingBase
			{
				frameCount = 10,
				soundFileName = "thunder01",
				soundVolume = 1f
			}
		},
		{
			"thunder04",
			new EffectSettingBase
			{
				frameCount = 6,
				soundFileName = "thunder01",
				soundVolume = 1f
			}
		},
		{
			"spear03",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "spear04_",
				soundVolume = 1f
			}
		},
		{
			"billsGreen",
			new EffectSettingBase
			{
				frameCount = 12,
				soundFileName = "bills",
				soundVolume = 1f
			}
		},
		{
			"magican_magican",
			new EffectSettingBase
			{
				frameCount = 14,
				soundFileName = "magican_magican",
				soundVolume = 1f
			}
		},
		{
			"magican_bule",
			new EffectSettingBase
			{
				frameCount = 8,
				soundFileName = "SE_0002_",
				soundVolume = 1f
			}
		},
		{
			"magican_magican5",
			new EffectSettingBase
			{
				frameCount = 16,
				soundFileName = "magican_snow",
				soundVolume = 1f
			}
		},
		{
			"magican_snow",
			new EffectSettingBase
			{
				frameCount = 13,
				soundFileName = "magican_snow",
				soundVolume = 1f
			}
		},
		{
			"devil_charlotte",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "SE_0009_take02",
				soundVolume = 1f
			}
		},
		{
			"twinGun02",
			new EffectSettingBase
			{
				frameCount = 8,
				soundFileName = "SE_0002_",
				soundVolume = 1f
			}
		},
		{
			"sword8",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "SE_0001_",
				soundVolume = 1f
			}
		},
		{
			"pirates_kyouka",
			new EffectSettingBase
			{
				frameCount = 9,
				soundFileName = "magican_lantern",
				soundVolume = 1f
			}
		},
		{
			"trainkyouka",
			new EffectSettingBase
			{
				frameCount = 4,
				soundFileName = "SE_0009_take02",
				soundVolume = 1f
			}
		},
		{
			"kippu_anime",
			new EffectSettingBase
			{
				frameCount = 11,
				soundFileName = "beamSaber01",
				soundVolume = 1f
			}
		},
		{
			"bazooka01",
			new EffectSettingBase
			{
				frameCount = 8,
				soundFileName = "bazooka01",
				soundVolume = 1f
			}
		},
		{
			"king_03",
			new EffectSettingBase
			{
				frameCount = 4,
				soundFileName = "SE_0009_take02",
				soundVolume = 1f
			}
		},
		{
			"candyHammer",
			new EffectSettingBase
			{
				frameCount = 6,
				soundFileName = "hammer03_",
				soundVolume = 1f
			}
		},
		{
			"magican_olivia",
			new EffectSettingBase
			{
				frameCount = 6,
				soundFileName = "SE_0002_",
				soundVolume = 1f
			}
		},
		{
			"idol_magican",
			new EffectSettingBase
			{
				frameCount = 10,
				soundFileName = "magican_tact",
				soundVolume = 1f
			}
		},
		{
			"darkalice",
			new EffectSettingBase
			{
				frameCount = 8,
				soundFileName = "darkalice",
				soundVolume = 1f
			}
		},
		{
			"mikoto",
			new EffectSettingBase
			{
				frameCount = 6,
				soundFileName = "darkalice",
				soundVolume = 1f
			}
		},
		{
			"Mei",
			new EffectSettingBase
			{
				frameCount = 6,
				soundFileName = "magican_lantern",
				soundVolume = 1f
			}
		},
		{
			"magican_lauren",
			new EffectSettingBase
			{
				frameCount = 8,
				soundFileName = "fire4",
				soundVolume = 1f
			}
		},
		{
			"magical01",
			new EffectSettingBase
			{
				frameCount = 13,
				soundFileName = "SE_0002_",
				soundVolume = 1f
			}
		},
		{
			"magican_riley",
			new EffectSettingBase
			{
				frameCount = 6,
				soundFileName = "hammer03_",
				soundVolume = 1f
			}
		},
		{
			"cream",
			new EffectSettingBase
			{
				frameCount = 15,
				soundFileName = "10_attack_",
				soundVolume = 1f
			}
		},
		{
			"hammer01",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "hammer03_",
				soundVolume = 1f
			}
		},
		{
			"hammer03",
			new EffectSettingBase
			{
				frameCount = 6,
				soundFileName = "hammer03_",
				soundVolume = 1f
			}
		},
		{
			"magican_magican4",
			new EffectSettingBase
			{
				frameCount = 15,
				soundFileName = "magican_mel_",
				soundVolume = 1f
			}
		},
		{
			"farm_cat",
			new EffectSettingBase
			{
				frameCount = 7,
				soundFileName = "SE_0009_take02",
				soundVolume = 1f
			}
		},
		{
			"magican_mel",
			new EffectSettingBase
			{
				frameCount = 10,
				soundFileName = "magican_mel_",
				soundVolume = 1f
			}
		},
		{
			"enomoto_su",
			new EffectSettingBase
			{
				frameCount = 6,
				soundFileName = "SE_0009_take02",
				soundVolume = 1f
			}
		},
		{
			"kyouka_su",
			new EffectSettingBase
			{
				frameCount = 7,
				soundFileName = "SE_0009_take02",
				soundVolume = 1f
			}
		},
		{
			"bombard01",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "bazooka02_",
				soundVolume = 1f
			}
		},
		{
			"hammer02",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "hammer03_",
				soundVolume = 1f
			}
		},
		{
			"egg02",
			new EffectSettingBase
			{
				frameCount = 11,
				soundFileName = "egg02_",
				soundVolume = 1f
			}
		},
		{
			"houcho01",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "SE_0009_take02",
				soundVolume = 1f
			}
		},
		{
			"misia",
			new EffectSettingBase
			{
				frameCount = 8,
				soundFileName = "misia",
				soundVolume = 1f
			}
		},
		{
			"melon",
			new EffectSettingBase
			{
				frameCount = 13,
				soundFileName = "SE_0002_",
				soundVolume = 1f
			}
		},
		{
			"magican_tact",
			new EffectSettingBase
			{
				frameCount = 14,
				soundFileName = "magican_tact",
				soundVolume = 1f
			}
		},
		{
			"fire4",
			new EffectSettingBase
			{
				frameCount = 8,
				soundFileName = "fire4",
				soundVolume = 1f
			}
		},
		{
			"sword01",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "sword01",
				soundVolume = 1f
			}
		},
		{
			"souken01",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "SE_0009_take02",
				soundVolume = 1f
			}
		},
		{
			"CandySakura",
			new EffectSettingBase
			{
				frameCount = 6,
				soundFileName = "hammer03_",
				soundVolume = 1f
			}
		},
		{
			"PinkLaser",
			new EffectSettingBase
			{
				frameCount = 6,
				soundFileName = "SE_0002_",
				soundVolume = 1f
			}
		},
		{
			"TrainidolCharlotte",
			new EffectSettingBase
			{
				frameCount = 5,
				soundFileName = "darkalice",
				soundVolume = 1f
			}
		}
	};
}
