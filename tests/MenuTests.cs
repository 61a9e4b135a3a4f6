/*
 * Checks the menu scenes' behaviours through the captured log and the GUI objects they move. It
 * covers the level loaders' timing, cleanup of the intro's renderers and materials, placement of
 * GUI text at nine screen locations, the frame-rate counter, the bouncing title and button, and
 * the camera pan with the background fade.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void LoadLevelLoadsItsLevelOnItsFirstFrameOnce()
	{
		Scenes.Load("BlackToMainMenu");
		Engine.Frame();
		Assert.Equal(new[] { "level MainMenu" }, log);
		// Later frames must not load the level again.
		Engine.Frames(5);
		Assert.Equal(new[] { "level MainMenu" }, log);
	}

	[Fact]
	public void CleanUpAndLoadLevelLoadsPlaneSelectASecondAfterItsStart()
	{
		Scenes.Load("Menu");
		// 60 frames is not yet a second past the start, so the level has not loaded; two more
		// frames pass it.
		Engine.Frames(60);
		Assert.DoesNotContain("level PlaneSelect", log);
		Engine.Frames(2);
		Assert.Contains("level PlaneSelect", log);
	}

	[Fact]
	public void DeleteAndFreeRAMDestroysTheMaterialsAndRenderersUnderItThenItsObject()
	{
		Scenes.Load("Menu");
		GameObject intro = GameObject.Find("Intro");
		Renderer splash = intro.renderer, logo = GameObject.Find("Intro/Logo").renderer;
		Material splashMaterial = splash.material, logoMaterial = logo.material;
		Engine.Frame();
		// Unity's overloaded equality reports destroyed objects as null.
		Assert.True(intro == null && splash == null && logo == null);
		Assert.True(splashMaterial == null && logoMaterial == null);
		Assert.Empty(log);
	}

	[Fact]
	public void GuitextPositioningPlacesItsTextAndMovesItsChildrenWithIt()
	{
		Scenes.Load("Menu");
		Engine.Frame();
		// Top right of 960 x 640, 10 and 20 in: the icon stays 40 left of the text, the label 30 above it.
		Assert.Equal(new Vector2(800, 550), GameObject.Find("Score").guiText.pixelOffset);
		Assert.Equal(new Rect(760, 550, 32, 32), GameObject.Find("Score/Icon").guiTexture.pixelInset);
		Assert.Equal(new Vector2(800, 580), GameObject.Find("Score/Label").guiText.pixelOffset);
	}

	// spaceX 10 and spaceY 20 from each edge, or from the middle; the text is guiSizeX x guiSizeY (150 x 70) on 960 x 640.
	[Theory]
	[InlineData(dguiLocations.Top_Left, 10, 550)]
	[InlineData(dguiLocations.Top, 415, 550)]
	[InlineData(dguiLocations.Top_Right, 800, 550)]
	[InlineData(dguiLocations.Left, 10, 265)]
	[InlineData(dguiLocations.Middle, 415, 305)]
	[InlineData(dguiLocations.Right, 800, 305)]
	[InlineData(dguiLocations.Bottom_Left, 10, 20)]
	[InlineData(dguiLocations.Bottom, 415, 20)]
	[InlineData(dguiLocations.Bottom_Right, 800, 20)]
	public void PlacementPutsTheTextAtItsLocationOffsetBySpaceXAndSpaceY(dguiLocations location, float x, float y)
	{
		Scenes.Load("Menu");
		GameObject.Find("Score").GetComponent<GuitextPositioning>().location = location;
		Engine.Frame();
		// For Top, x = (960 - 150) / 2 + 10 = 415 and y = 640 - 70 - 20 = 550; for Right, x = 960
		// - 150 - 10 = 800.
		Assert.Equal(new Vector2(x, y), GameObject.Find("Score").guiText.pixelOffset);
	}

	[Fact]
	public void FPSWritesTheFrameRateEveryUpdateInterval()
	{
		Scenes.Load("Menu");
		GUIText text = GameObject.Find("FPS").guiText;
		Engine.Frames(25);
		// The text stays empty until the first interval ends, which lies between 25 and 35 frames.
		Assert.Equal("", text.text);
		Engine.Frames(10);
		Assert.Equal("60.00", text.text);
	}

	[Fact]
	public void FPSWithoutAGUITextSaysSoAndDisablesItself()
	{
		Scenes.Load("Menu");
		FPS fps = new GameObject("Counter").AddComponent<FPS>();
		Engine.Frame();
		// The counter logs this line and nothing else before turning itself off.
		Assert.Equal(new[] { "FramesPerSecond needs a GUIText component!" }, log);
		Assert.False(fps.enabled);
	}

	[Fact]
	public void BouncingTextAndButtonWaveAroundTheirStartAndTheVersionIsColoured()
	{
		Scenes.Load("Menu");
		GUIText title = GameObject.Find("Title").guiText;
		GUITexture button = GameObject.Find("Play").guiTexture;
		Engine.Frames(20);
		// At frame 20 the title is back at its start and the version text is yellow.
		Assert.Equal(new Vector2(400, 500), title.pixelOffset);
		Assert.Equal(Color.yellow, GameObject.Find("Version").guiText.material.color);
		Engine.Frames(20);
		// The text circles its start 5 pixels away; the button grows and shrinks by up to 10 around its centre.
		Assert.Equal(5, (title.pixelOffset - new Vector2(400, 500)).magnitude, 3);
		Rect inset = button.pixelInset;
		Assert.Equal(480, inset.x + inset.width / 2, 3);
		Assert.Equal(232, inset.y + inset.height / 2, 3);
		Assert.InRange(inset.width - 160, -10, 10);
		Assert.NotEqual(160, inset.width);
		// Width and height change by the same amount, so the button keeps its centre at (480,
		// 232).
		Assert.Equal(inset.width - 160, inset.height - 64, 3);
		// A paused frame (time scale 0) holds both where they are.
		Time.timeScale = 0;
		Engine.Frame();
		Assert.Equal(inset, button.pixelInset);
		Assert.Equal(5, (title.pixelOffset - new Vector2(400, 500)).magnitude, 3);
		Time.timeScale = 1;
		Engine.Frame();
		Assert.InRange(button.pixelInset.width - 160, -10, 10);
	}

	[Fact]
	public void TheCameraPansBackFromDistanceFurtherAndTheBackgroundFadesInOverTwoSeconds()
	{
		Scenes.Load("Menu");
		Object.Destroy(GameObject.Find("Loader"));
		Transform camera = GameObject.Find("Main Camera").transform;
		Material background = GameObject.Find("Background").renderer.sharedMaterial;
		Engine.Frame();
		// After one frame the camera is at -10 + 50 - 50 * 2 / 60, about 38.33.
		Assert.Equal(-10 + 50 - 50 * 2 / 60f, camera.position.z, 3);
		// The alpha grows 1/120 per frame, which reaches 1 after 120 frames, two seconds at 60
		// frames a second.
		Assert.Equal(1 / 120f, background.color.a, 4);
		Engine.Frames(59);
		Assert.InRange(camera.position.z, -10, 10);
		Assert.Equal(0.5f, background.color.a, 2);
		Engine.Frames(540);
		Assert.InRange(camera.position.z, -10, -9.99f);
		// Once the pan ends, its component is removed from the camera.
		Assert.Null(camera.GetComponent<CoolCameraPan>());
		Assert.InRange(background.color.a, 1, 1 + 1 / 120f);
	}
}
