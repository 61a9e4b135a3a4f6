// The aircraft-select gallery: UniflowGallery scrolls a row of nine plane thumbnails, PlaneSelectUI shows the selected
// plane's model and details, its Select and Menu buttons and the lock on the paid pack (the A10, F18 and P40).
using UnityEngine;

public static partial class Scenes
{
	// name, weight, price, info, code
	static readonly string[][] PlaneInfos =
	{
		new[] { "Cessna 172", "1,111 kg", "Free", "A four-seat trainer", "Cessna" },
		new[] { "Challenger 300", "10,591 kg", "Free", "A business jet", "Challenger" },
		new[] { "Piper Cub", "553 kg", "Free", "A light taildragger", "Cub" },
		new[] { "Beechcraft Baron", "2,313 kg", "Free", "A light twin", "Baron" },
		new[] { "Learjet 45", "9,752 kg", "Free", "A fast business jet", "Learjet" },
		new[] { "Boeing 737", "79,016 kg", "Free", "A narrow-body airliner", "B737" },
		new[] { "A-10 Thunderbolt", "22,950 kg", "Military pack", "A ground-attack jet", "A10" },
		new[] { "F/A-18 Hornet", "23,400 kg", "Military pack", "A carrier fighter", "F18" },
		new[] { "P-40 Warhawk", "3,920 kg", "Military pack", "A WWII fighter", "P40" },
	};

	// The camera looks along +z at the gallery, 2 units away.
	public static void PlaneSelect()
	{
		// What the gallery loads from Resources: the thumbnail (a quad turned to face the camera), the zoom background
		// and the zoomed thumbnail's material
		GameObject thumbnail = Engine.Prefab("prefab_UniflowThumbnail");
		thumbnail.transform.localRotation = Quaternion.Euler(0, 180, 0);
		thumbnail.AddComponent<Renderer>().sharedMaterial = new Material();
		thumbnail.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
		Engine.AddResource(UniflowGallery.mc_oThumbnailPrefabPath, thumbnail);
		GameObject background = Engine.Prefab("prefab_UniflowBackground");
		background.transform.localScale = new Vector3(10, 10, 1);
		background.AddComponent<Renderer>().sharedMaterial = new Material();
		background.AddComponent<UniflowZoomBackground>();
		Engine.AddResource(UniflowGallery.mc_oBackgroundPrefabPath, background);
		Material alwaysVisible = new Material();
		alwaysVisible.name = UniflowGallery.mc_oZoomMaterialPath;
		Engine.AddResource(UniflowGallery.mc_oZoomMaterialPath, alwaysVisible);

		MainCamera(null, new Vector3(0, 0, -2));
		GameObject go = Make("Gallery");
		UniflowGallery gallery = go.AddComponent<UniflowGallery>();
		// the editor sets the flipping poses through the layout
		gallery.galleryLayout = UniflowGallery.EUniflowGalleryLayout.Horizontal;
		PlaneSelectUI ui = go.AddComponent<PlaneSelectUI>();
		ui.uniFlow = gallery;
		ui.planeInfo = new PlaneInfo[PlaneInfos.Length];
		ui.planes = new Transform[PlaneInfos.Length];
		for (int i = 0; i < PlaneInfos.Length; i++)
		{
			string[] p = PlaneInfos[i];
			gallery.photoList.Add(Blank("photo " + p[4], 256, 256));
			ui.planeInfo[i] = new PlaneInfo { name = p[0], weight = p[1], price = p[2], info = p[3], code = p[4] };
			ui.planes[i] = Make("Plane " + p[4]).transform;
			ui.planes[i].gameObject.AddComponent<Renderer>();
		}
		ui.doShadows = true;
		ui.skin = Skin("PlaneSelectSkin", 5);
		ui.purchaseFailedSkin = Skin("PurchaseFailedSkin", 0);
		ui.lockTex = Blank("lock", 128, 128);
		ui.black = Blank("black", 4, 4);
		ui.selectAircraft = Blank("selectAircraft", 512, 64);
		ui.selectButton = Blank("selectButton", 200, 48);
	}
}
