// The menu and loading scenes: the small GUI effects of the menus and the level loaders.
using UnityEngine;

public static partial class Scenes
{
	// A black screen that goes on to the main menu on its first frame.
	public static void BlackToMainMenu()
	{
		Make("Loader").AddComponent<LoadLevel>().loadLevel = "MainMenu";
	}

	// A menu: a bouncing title, the frame rate, a coloured version text, a score text placed at the top right with its
	// icon and label, a bouncing button, a camera that pans in, a background that fades in, an intro that frees itself,
	// and a loader that goes on to the aircraft select a second after the start.
	public static void Menu()
	{
		MainCamera(null, new Vector3(0, 1, -10)).AddComponent<CoolCameraPan>();

		GUIText title = Make("Title").AddComponent<GUIText>();
		title.text = "Flight";
		title.pixelOffset = new Vector2(400, 500);
		title.gameObject.AddComponent<bouncingText>();

		Make("FPS").AddComponent<GUIText>().gameObject.AddComponent<FPS>();

		GUIText version = Make("Version").AddComponent<GUIText>();
		version.text = "v1.0";
		version.gameObject.AddComponent<SetGUITextColor>().color = Color.yellow;

		GameObject score = Make("Score");
		GuitextPositioning positioning = score.AddComponent<GuitextPositioning>();
		score.guiText.text = "0";
		score.guiText.pixelOffset = new Vector2(100, 100);
		positioning.location = dguiLocations.Top_Right;
		positioning.spaceX = 10;
		positioning.spaceY = 20;
		GUITexture icon = Make("Icon", score.transform, Vector3.zero).AddComponent<GUITexture>();
		icon.texture = Blank("icon_medal", 32, 32);
		icon.pixelInset = new Rect(60, 100, 32, 32);
		GUIText label = Make("Label", score.transform, Vector3.zero).AddComponent<GUIText>();
		label.text = "Best";
		label.pixelOffset = new Vector2(100, 130);
		positioning.childObjects = new[] { new dguiLocationChildObjects { theGUITexture = icon }, new dguiLocationChildObjects { theGUIText = label } };

		GameObject play = Make("Play");
		GUITexture button = play.AddComponent<GUITexture>();
		button.texture = Blank("button_play", 160, 64);
		button.pixelInset = new Rect(400, 200, 160, 64);
		play.AddComponent<bouncingButton>();

		GameObject background = Make("Background", null, new Vector3(0, 0, 20));
		background.AddComponent<CoolTextureFade>().renderer.sharedMaterial = Painted("menu_background");

		GameObject intro = Make("Intro", null, new Vector3(0, 0, 10));
		intro.AddComponent<Renderer>().sharedMaterial = Painted("intro_splash");
		Make("Logo", intro.transform, Vector3.up).AddComponent<Renderer>().sharedMaterial = Painted("intro_logo");
		intro.AddComponent<DeleteAndFreeRAM>().freeRAM = true;

		Make("Loader").AddComponent<CleanUpAndLoadLevel>().levelToLoad = "PlaneSelect";
	}

	// A material with a blank placeholder texture of that name.
	static Material Painted(string name)
	{
		Material material = new Material();
		material.name = name;
		material.mainTexture = Blank(name, 256, 256);
		return material;
	}
}
