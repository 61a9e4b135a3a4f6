using UnityEngine;

/// <summary>
/// Image format for the photos you are creating for game achievements, etc.
/// </summary>
public enum IMGFormat
{
	/// <summary>
	/// The tga.
    /// This format is lossless - no adjustable compression rate like JPG - to get supported image tga format, you need to add TGAIO from
    /// http://wiki.unity3d.com/index.php%3ftitle=TGALoader.cs.html . This is the example code:
    /// http://wiki.unity3d.com/index.php?title=Texture2DWriter
	/// </summary>
	Tga,
	
	/// <summary>
	/// The jpg.
    /// Sample code available for saving textures in that format in this wiki:
    /// http://wiki.unity3d.com/index.php?title=TextureScale#SaveTextureToFile_via_JPG
    /// or here
    /// http://wiki.unity3d.com/index.php?title=Texture2DWriter#JPG_Generator
	/// </summary>
	Jpg
}
