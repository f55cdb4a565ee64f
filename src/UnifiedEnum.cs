/*
 * Enumerations for sprite animation data: interpolation, color and alpha blending, part and source
 * types, key value types, playback direction, sound key flags and file format versions. Several
 * end with a Num member equal to the count of the values before it.
 */
using static com.dornetro.unityLibraries.L2;

public enum UseUnifiedShaderEnum {
	Default = 0,
	Yes,
	No,
}

public enum SsColorBlendTarget {
	None = 0,
	Overall,
	Vertex,
	Num,
}

public enum SsInterpolationType {
	None = 0,
	Linear,
	Hermite,
	Bezier,
	Num,
}

public enum SsColorBlendOperation {
	Non = 0,
	Mix,
	Mul,
	Add,
	Sub,
	Num,
}

public enum SsAlphaBlendOperation {
	Non = 0,
	Mix,
	Mul,
	Add,
	Sub,
	Num,
}

public enum SsKeyCastType {
	Int = 0,
	Float,
	Bool,
	Hex,
	Degree,
	Other,
	Num,
}

public enum SsInheritanceType {
	Parent = 0,
	Self,
	Num,
}

public enum SsAnimePlayDirection {
	Forward = 0,
	Reverse,
	RoundTrip,
	ReverseRoundTrip
}

public enum SsPartType {
	Normal = 0,
	Root,
	Null,
	Bound,
	Sound,
	Num,
}

public enum SsSourceObjectType {
	Anim = 0,
	Root,
	Null,
	Num,
}

public enum SsMaterialColorBlendOperation {
	Non = 0,
	Mul,
	Num,
}


/// <summary>
/// Each flag is its own bit, so a key can combine them: Note|Volume is 3.
/// </summary>
[System.Flags]
public enum SsSoundKeyFlags {
	Note		= 1 << 0,
	Volume		= 1 << 1,
	UserData	= 1 << 2,
}

public enum SsSceneFormatVersion {
	V300 = 0x30000,
	V315 = 0x31500,
	V320 = 0x32000,
	V332 = 0x33200,
};

public enum SsAnimeFormatVersion {
	V100 = 0x10070, // ssae 100
	V199 = 0x19900, // ssae 199
	V200 = 0x20000,
	V300 = 0x30000,
	V315 = 0x31500,
	V320 = 0x32000,
	V332 = 0x33200,
	V400 = 0x40000,
};

/// <summary>
/// The color operation sits in the low four bits, the alpha operation in the next four, and
/// material color at bit 8. MixColor|MulAlpha is 0x21. Masking with ColorMask gives 1, and masking
/// with AlphaMask then shifting by AlphaShift gives 2.
/// </summary>
[System.Flags]
public enum SsShaderType {
	NonColor	= 0,
	MixColor	= 1,
	MulColor	= 2,
	AddColor	= 3,
	SubColor	= 4,
	ColorMask	= 0x0f,
	AlphaShift	= 4,
	NonAlpha	= 0,
	MixAlpha	= 0x10,
	MulAlpha	= 0x20,
	AddAlpha	= 0x30,
	SubAlpha	= 0x40,
	AlphaMask	= 0xf0,
	MatColShift	= 8,
	NonMatColor	= 0x000,
	MulMatColor	= 0x100,
	Mask		= (ColorMask | AlphaMask | MulMatColor),
	Num			= 0x32,
}
