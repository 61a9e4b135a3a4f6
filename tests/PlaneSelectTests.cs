/*
 * Checks the plane-select gallery: scrolling by drag, the details and lock shown for each plane,
 * zoom, buying, and the Select and Menu buttons. Load and Swipe feed touches through frames.
 * Private rules are reached by reflection or through the gallery's public fields.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlaneSelectTests : SceneTest
{
	UniflowGallery gallery;
	PlaneSelectUI ui;

	void Load()
	{
		Scenes.Load("PlaneSelect");
		gallery = GameObject.Find("Gallery").GetComponent<UniflowGallery>();
		ui = gallery.GetComponent<PlaneSelectUI>();
		// 150 frames let the gallery finish setting itself up before any input.
		Engine.Frames(150);
	}

	// A finger across the gallery from x to x + steps * step (at mid height), then released and the gallery settled.
	static void Swipe(float x, int steps, float step)
	{
		Engine.Touch(x, 320);
		Engine.Frame();
		for (int i = 1; i <= steps; i++)
		{
			Engine.Drag(x + i * step, 320);
			Engine.Frame();
		}
		Engine.Release();
		// The 60 frames after release let the gallery settle on a thumbnail.
		Engine.Frames(60);
	}

	static bool Drawn(string kind, string text)
	{
		return Engine.Drawn.Exists(item => item.kind == kind && item.text == text);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Vectors are compared within 0.01 because positions come from animation.
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", was " + actual);
	}

	[Fact]
	public void ADragScrollsToAnotherPlaneWithItsModelAndDetails()
	{
		Load();
		// A drag of 300 pixels to the left lands on thumbnail 5.
		Swipe(600, 6, -50);
		Assert.Equal(5, gallery.selectedThumbnail);
		Assert.True(Drawn("Label", "Boeing 737"));
		Assert.True(Drawn("Label", "Weight: 79,016 kg\nCost: Free\nInfo: A narrow-body airliner\n"));
		// the selected thumbnail in the centre pose, in front of the row; the others turned left and right
		Near(new Vector3(0, 0, -0.5f), ui.thumbs[5].position);
		// Thumbnails left of the selection turn to 100 degrees, those right of it to 260.
		Assert.Equal(100, ui.thumbs[4].eulerAngles.y, 1);
		Assert.Equal(260, ui.thumbs[6].eulerAngles.y, 1);
		// Each plane model follows its thumbnail's position, for all nine.
		for (int i = 0; i < 9; i++) Near(ui.thumbs[i].position, ui.planes[i].position);
		Assert.Empty(log);
	}

	[Theory]
	[InlineData(130, "level Instructions", "Cessna")]
	[InlineData(60, "level BlackToMainMenu", "")]
	public void SelectAndMenuLoadTheirLevelsOnceTwoSecondsHavePassed(float y, string level, string plane)
	{
		Scenes.Load("PlaneSelect");
		Engine.Frames(100);
		// At frame 100 the first tap is ignored; after 20 more frames the same tap loads the
		// level.
		Tap(814, y);
		Assert.Empty(log);
		Engine.Frames(20);
		Tap(814, y);
		Assert.Contains(level, log);
		// Menu leaves PLANE reading empty; Select stores the selected plane.
		Assert.Equal(plane, PlayerPrefs.GetString("PLANE"));
	}

	[Fact]
	public void ThePaidPackIsLockedUntilItsKeyIsSet()
	{
		Load();
		// A drag of 400 pixels reaches thumbnail 7, in the paid pack, which sets the product to
		// buy.
		Swipe(700, 4, -100);
		Assert.Equal(7, gallery.selectedThumbnail);
		Assert.Equal("fulv.f18a", FULVStoreKitGUIManager.productToBuy);
		Engine.Frames(60);
		Assert.Contains(Engine.Drawn, item => item.kind == "Texture" && item.text == "lock" && item.alpha >= 1);
		Assert.True(Drawn("Box", "NOTE:\nThis purchase unlocks the A10, F18 and P40 military plane package!"));
		Assert.True(Drawn("Button", "Menu"));
		Assert.False(Drawn("Button", "Select"));
		Tap(814, 130);
		Assert.Empty(log);

		// Setting the product key unlocks the pack on the next frame and clears the product to
		// buy.
		PlayerPrefs.SetString("fulv.f18a", "bought");
		Engine.Frame();
		Assert.Equal("", FULVStoreKitGUIManager.productToBuy);
		Tap(814, 130);
		Assert.Equal("F18", PlayerPrefs.GetString("PLANE"));
	}

	[Fact]
	public void AFailedPurchaseShowsABoxThatOkCloses()
	{
		Load();
		// The message reaches the gallery object's components, which show the failure box.
		gallery.SendMessage("OnPurchaseFailed");
		Engine.Frame();
		Assert.True(Drawn("Box", "Purchase Failed"));
		// This point is the box's Ok button.
		Tap(580, 145);
		Assert.False(Drawn("Box", "Purchase Failed"));
		Assert.True(Drawn("Button", "Select"));
	}

	[Fact]
	public void ATapZoomsTheSelectedThumbnailASwipeStepsAndAnotherTapZoomsOut()
	{
		Load();
		GameObject background = GameObject.Find("prefab_UniflowBackground(Clone)");
		Assert.Null(background);
		Tap(480, 320);
		Engine.Frames(30);
		Assert.True(gallery.isZoomed);
		Camera camera = Camera.main;
		// When zoomed, the selected thumbnail sits in front of the camera at the distance where it
		// fills half the frustum height.
		Near(camera.transform.position + camera.transform.forward * UniflowUtils.DistanceToCameraFromFrustumHeight(camera, 0.5f), ui.thumbs[0].position);
		Assert.StartsWith(UniflowGallery.mc_oZoomMaterialPath, ui.thumbs[0].renderer.material.name);
		background = GameObject.Find("prefab_UniflowBackground(Clone)");
		// The background is created only on zoom, at full opacity.
		Assert.Equal(1, background.renderer.material.color.a);

		Swipe(600, 2, -40);
		Assert.Equal(1, gallery.selectedThumbnail);
		// While zoomed, a swipe steps one thumbnail, and neighbours sit 1.5 apart.
		Near(ui.thumbs[1].position, ui.thumbs[0].position + new Vector3(1.5f, 0, 0));

		Tap(480, 320);
		Engine.Frames(30);
		Assert.False(gallery.isZoomed);
		Assert.False(background.activeInHierarchy);
		Near(new Vector3(0, 0, -0.5f), ui.thumbs[1].position);
		Assert.Equal(100, ui.thumbs[0].eulerAngles.y, 1);
		Assert.All(ui.thumbs, t => Assert.DoesNotContain(UniflowGallery.mc_oZoomMaterialPath, t.renderer.material.name));
		Assert.Empty(log);
	}

	[Fact]
	public void TheGalleryIsDisabledWhileTheRatingPromptShows()
	{
		Load();
		RateMyApp.visible = true;
		// The static flag is reset in finally so later tests see no rating prompt.
		try
		{
			Swipe(600, 6, -50);
			Assert.False(gallery.enabled);
			Assert.Equal(0, gallery.selectedThumbnail);
		}
		finally { RateMyApp.visible = false; }
	}

	[Theory]
	[InlineData(0.5f, 0)]
	[InlineData(-0.17f, 0)]
	[InlineData(-0.18f, 1)]
	[InlineData(-2.6f, 7)]
	[InlineData(-50f, 8)]
	public void AScrollingOffsetMeansTheNearestThumbnailWithinTheRow(float offset, int index)
	{
		Load();
		MethodInfo rule = typeof(UniflowGallery).GetMethod("ScrollingOffset2ThumbnailIndex", BindingFlags.Instance | BindingFlags.NonPublic);
		// The result is clamped to the row: big positive offsets give 0, big negative ones 8.
		Assert.Equal(index, rule.Invoke(gallery, new object[] { offset }));
	}

	[Theory]
	[InlineData(true, 3)]
	[InlineData(false, 0)]
	public void ARecentringDelegateDecidesWhetherTheSelectionMoves(bool allow, int index)
	{
		Load();
		// The delegate's answer decides if a change of selection stands; false sends it back to 0.
		gallery.onRecenteringEventHandler = (g, from, to) => allow;
		gallery.selectedThumbnail = 3;
		Engine.Frames(30);
		Assert.Equal(index, gallery.selectedThumbnail);
	}
}
