// The flight scenes' map overlay (MapController), cockpit instruments (Cockpit) and graphics settings (Platform, which
// PauseMenu's graphics page sets).
using UnityEngine;

public static partial class Scenes
{
	// The map, the cockpit in the main camera and the graphics settings, for a plane flying between the corners given.
	static void MapCockpitAndPlatform(Vector3 southWest, Vector3 northEast, Vector3 waypoint)
	{
		MapOverlay(southWest, northEast, waypoint);
		CockpitIn(GameObject.Find("Main Camera").transform);
		Make("Platform").AddComponent<Platform>();
	}

	// "Map": a full-screen map texture with MapController, the plane's blip, the four reference corners of the area that the
	// map shows (south-west to north-east) and a waypoint with its own blip.
	static MapController MapOverlay(Vector3 southWest, Vector3 northEast, Vector3 waypoint)
	{
		GameObject map = Make("Map");
		map.AddComponent<GUITexture>().texture = Blank("map", 1024, 683);
		MapController controller = map.AddComponent<MapController>();
		controller.guiSkin = Skin("Map", 0);
		controller.blip = MapBlip("MapBlip", "blip");
		Vector3 middle = (southWest + northEast) / 2;
		controller.references.left = Make("MapLeft", null, new Vector3(southWest.x, 0, middle.z)).transform;
		controller.references.right = Make("MapRight", null, new Vector3(northEast.x, 0, middle.z)).transform;
		controller.references.top = Make("MapTop", null, new Vector3(middle.x, 0, northEast.z)).transform;
		controller.references.bottom = Make("MapBottom", null, new Vector3(middle.x, 0, southWest.z)).transform;
		controller.waypoint.target = Make("Waypoint", null, waypoint).transform;
		controller.waypoint.blipTex = MapBlip("WaypointBlip", "waypointBlip");
		return controller;
	}

	static GUITexture MapBlip(string name, string texture)
	{
		GUITexture blip = Make(name).AddComponent<GUITexture>();
		blip.texture = Blank(texture, 16, 16);
		blip.pixelInset = new Rect(0, 0, 16, 16);
		return blip;
	}

	// "CockPit" in front of the camera: the panel (its texture loaded from Resources) and the pointers. The speed dial turns
	// 320 degrees to its top speed, the altimeter's pointers a whole turn for 1000 and 10000 feet; the horizon card moves up
	// to 0.1 m for the largest pitch (its pitch is the dot of the nose with the vertical, times 20).
	static Cockpit CockpitIn(Transform camera)
	{
		GameObject go = Make("CockPit", camera, new Vector3(0, -0.4f, 0.8f));
		Cockpit cockpit = go.AddComponent<Cockpit>();
		Renderer panel = go.AddComponent<Renderer>();
		panel.sharedMaterial = cockpit.panel.material = new Material();
		cockpit.panel.path550mph = "Cockpit/panel550mph";
		cockpit.panel.path200mph = "Cockpit/panel200mph";
		Engine.AddResource(cockpit.panel.path550mph, Blank("panel550mph", 1024, 512));
		Engine.AddResource(cockpit.panel.path200mph, Blank("panel200mph", 1024, 512));
		cockpit.transition.iPhone5StartPosition = new Vector3(0, -0.4f, 0.75f);
		cockpit.transition.zoomAmount = 0.5f;
		cockpit.transition.speed = 4;
		cockpit.speed.maxRotation = 320;
		cockpit.speed.pointer = Make("SpeedPointer", go.transform, new Vector3(-0.3f, 0, 0)).transform;
		cockpit.altitude.maxSpeed = 10000;
		cockpit.altitude.maxRotation = 360;
		cockpit.altitude.pointer = Make("AltitudePointer", go.transform, new Vector3(0.3f, 0, 0)).transform;
		cockpit.altitude.smallPointer = Make("AltitudeSmallPointer", go.transform, new Vector3(0.3f, 0, 0)).transform;
		cockpit.compass.pointer = Make("CompassPointer", go.transform, new Vector3(0, -0.15f, 0)).transform;
		Transform horizon = Make("Horizon", go.transform, new Vector3(0, 0.05f, 0)).transform;
		cockpit.horizon.pitchTrans = Make("HorizonPitch", horizon, Vector3.zero).transform;
		cockpit.horizon.wingTrans = Make("HorizonWings", horizon, Vector3.zero).transform;
		cockpit.horizon.pitchMultiplier = 20;
		cockpit.horizon.maxPitch = 20;
		cockpit.horizon.lerpSpeed = 20;
		cockpit.horizon.moveMaxY = 0.1f;
		return cockpit;
	}
}
