/// <summary>
/// Serializable enums holding settings and states for camera, controls, effects, materials and
/// terrain. Each member has an explicit integer, and serialized fields store that integer, so
/// renumbering a member changes what saved values read back as.
/// </summary>
[System.Serializable]
public enum BloomScreenBlendMode
{
	Screen = 0,
	Add = 1,
}

[System.Serializable]
public enum BokehDestination
{
	/// <summary>
	/// Values start at 1, so default(BokehDestination), which is 0, matches no named member.
	/// </summary>
	Background = 1,
	Foreground = 2,
	/// <summary>
	/// Equals Background | Foreground (1 | 2), so the combined value is the bitwise union of the
	/// two single flags.
	/// </summary>
	BackgroundAndForeground = 3,
}

[System.Serializable]
public enum CameraMode
{
	Chase = 0,
	Manual = 1,
	Cockpit = 2,
	Tower = 3,
}

[System.Serializable]
public enum ColorCorrectionMode
{
	Simple = 0,
	Advanced = 1,
}

[System.Serializable]
public enum ConstraintAxis
{
	X = 0,
	Y = 1,
	Z = 2,
}

/// <summary>
/// Touch input states are separate values, so exactly one is held at a time.
/// </summary>
[System.Serializable]
public enum ControlState
{
	WaitingForFirstTouch = 0,
	WaitingForSecondTouch = 1,
	MovingCharacter = 2,
	WaitingForMovement = 3,
	ZoomingCamera = 4,
	RotatingCamera = 5,
	WaitingForNoFingers = 6,
}

[System.Serializable]
public enum CrashedInTo
{
	MonteCarlo = 0,
	DemolitionDerby = 1,
}

[System.Serializable]
public enum Dof34QualitySetting
{
	/// <summary>
	/// Like BokehDestination, there is no zero member, so an unset field holds a value with no
	/// name.
	/// </summary>
	OnlyBackground = 1,
	BackgroundAndForeground = 2,
}

[System.Serializable]
public enum DofBlurriness
{
	/// <summary>
	/// The values 1, 2 and 4 are not consecutive, so casting an int such as 3 gives a value with no
	/// named member.
	/// </summary>
	Low = 1,
	High = 2,
	VeryHigh = 4,
}

[System.Serializable]
public enum DofResolution
{
	/// <summary>
	/// Numbering begins at 2, not 0.
	/// </summary>
	High = 2,
	Medium = 3,
	Low = 4,
}

[System.Serializable]
public enum EdgeDetectMode
{
	Thin = 0,
	Thick = 1,
}

[System.Serializable]
public enum FeatureType
{
	Mountains = 0,
	Hills = 1,
	Plateaus = 2,
}

[System.Serializable]
public enum GameMode
{
	Landed = 0,
	Flying = 1,
}

[System.Serializable]
public enum HDRBloomMode
{
	Auto = 0,
	On = 1,
	Off = 2,
}

[System.Serializable]
public enum LensflareStyle34
{
	Ghosting = 0,
	Anamorphic = 1,
	Combined = 2,
}

[System.Serializable]
public enum MaterialSetupPresets
{
	/// <summary>
	/// NONE is 0, so an unset field of this type reads as NONE.
	/// </summary>
	NONE = 0,
	SCENE_FLAT = 1,
	SCENE_LIGHTMAPPED = 2,
	SCENE_TRANSPARENT = 3,
}

[System.Serializable]
public enum MaterialSetupSelectShader
{
	/// <summary>
	/// Shader choices are numbered 0 to 12 in order; inserting one in the middle shifts every later
	/// stored choice.
	/// </summary>
	iPhone_Vertex_Colored = 0,
	iPhone_Transparent_Vertex_Color = 1,
	iPhone_Transparent_Vertex_Color_UI = 2,
	iPhone_Lightmapped = 3,
	iPhone_Sky = 4,
	Transparent_Vertex_Color = 5,
	Transparent_Cutout_VertexLit = 6,
	Transparent_Diffuse = 7,
	Diffuse = 8,
	Mobile_Diffuse = 9,
	Mels_Ground_Shader = 10,
	Mobile_Unlit_Supports_Lightmap = 11,
	Road_Shader = 12,
}

[System.Serializable]
public enum MovementTransferOnJump
{
	None = 0,
	InitTransfer = 1,
	PermaTransfer = 2,
	PermaLocked = 3,
}

[System.Serializable]
public enum PLATFORMDEBUG
{
	LOW = 0,
	STANDARD = 1,
	HIGH = 2,
}

[System.Serializable]
public enum ShaftsScreenBlendMode
{
	Screen = 0,
	Add = 1,
}

[System.Serializable]
public enum SunShaftsResolution
{
	Low = 0,
	Normal = 1,
	High = 2,
}

[System.Serializable]
public enum TweakMode34
{
	Basic = 0,
	Complex = 1,
}

/// <summary>
/// Nine screen anchors numbered row by row, top to bottom and left to right, so value / 3 gives the
/// row and value % 3 gives the column.
/// </summary>
[System.Serializable]
public enum dguiLocations
{
	Top_Left = 0,
	Top = 1,
	Top_Right = 2,
	Left = 3,
	Middle = 4,
	Right = 5,
	Bottom_Left = 6,
	Bottom = 7,
	Bottom_Right = 8,
}
