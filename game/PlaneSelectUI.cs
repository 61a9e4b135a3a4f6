using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class PlaneSelectUI : MonoBehaviour {
	/// <summary>
	/// The layout numbers in Start and OnGUI (480, 640, 960) assume this 960x640 size, so change
	/// them together.
	/// </summary>
	private float originalWidth = 960.0f;  // define here the original resolution
	private float originalHeight = 640.0f; // you used to create the GUI contents 
	private Vector3 scale;
	private Matrix4x4 svMat;

	public UniflowGallery uniFlow;
	public int selectedThumbnail;
	public Transform[] thumbs;
	public Transform[] planes;
	public PlaneInfo info;
	public PlaneInfo[] planeInfo;
	public bool doShadows;
	public GUISkin skin;
	public Texture2D lockTex;
	float lockFade;
	public Texture2D black;
	float blackFade = 2;
	public Texture2D selectAircraft;
	Rect selectAircraftRect;
	Rect titleRect;
	Rect infoRect;
	Rect titleRectShadow;
	Rect infoRectShadow;
	String infoString;
	public Texture2D selectButton;

	public Rect theBox;
	public Rect theTextBox;
	public Rect theTextBoxShadow;
	public Rect selectRect;
	public Rect menuRect;
	public Rect lockRect;
	
	public Color iapNoteColor = Color.white;
	public bool showPurchaseFailed;
	public GUISkin purchaseFailedSkin;

	public void OnPurchaseFailed () {
		showPurchaseFailed = true;
	}
	
	public void Start () {
		Handheld.StopActivityIndicator();
		blackFade = 1.5f;
		ArrayList list = new ArrayList(); 
        list.Clear();
     	
		// Thumbs follow hierarchy order, and UpdatePlanePositions pairs planes[i] with thumbs[i],
		// so planes must match that order.
		Component[] things = gameObject.GetComponentsInChildren(typeof(UniflowThumbnail));
		foreach(UniflowThumbnail uThings in things)
		{
			list.Add(uThings.transform);
		}
		thumbs = (Transform[]) list.ToArray(typeof(Transform));
		
		//get last plane selected
		selectedThumbnail = uniFlow.selectedThumbnail;
		
		//set 3D plane display positions
		UpdatePlanePositions();
		
		//set select aircraft rectangle
		if (selectAircraft != null) {
	        selectAircraftRect.width = selectAircraft.width;
        	selectAircraftRect.height = selectAircraft.height;
	        // 480 is half the 960-unit width, so the texture is centred horizontally.
	        selectAircraftRect.x = 480 - selectAircraftRect.width/2;
    	    selectAircraftRect.y = 32;
		}
		
		//set aircraft info rectangle
		titleRect.x = 48;
		titleRect.y = 450;
		titleRect.width = 480;
		titleRect.height = 64;
		
		//copy title rect and shift it a bit to create a rectangle for shadow display
		infoRect = titleRect;
		infoRect.y += 62;
		// The info box runs to 32 units above the 640 bottom: y = 450 + 62 = 512, height = 640 -
		// 512 - 32 = 96.
		infoRect.height = 640 - infoRect.y - 32;
		
		//move title and info rects to create shadows
		titleRectShadow = titleRect;
		titleRectShadow.x += 1;
		titleRectShadow.y += 1;
		infoRectShadow = infoRect;
		infoRectShadow.x += 1;
		infoRectShadow.y += 1;
		
		//set select button rect
		if (selectButton != null) {
			menuRect.width = selectButton.width;
			menuRect.height = selectButton.height;
			
			menuRect.y = 640 - 32 - menuRect.height;
			menuRect.x = 960 - 32 - menuRect.width;
		
			//set select aircraft rectangle
			selectRect = menuRect;
			selectRect.y += selectRect.height;
		}
		// Create a rectangle on the lower right corner of the screen
		theBox = new Rect (698, 470, 232, 150);
		theTextBox = theBox;
		// This is 290 above the box: y = 180.
		theTextBox.y -= 290;
		theTextBoxShadow = theTextBox;
		theTextBoxShadow.x += 2;
		theTextBoxShadow.y += 2;		
			
		
		// A 200x48 button inset 16 from the box's lower right corner: x = 698 + 232 - 216 = 714, y
		// = 470 + 150 - 64 = 556.
		menuRect = new Rect (theBox.x + theBox.width - 200 - 16, theBox.y + theBox.height - 48 - 16, 200, 48);
		
		
		//set select aircraft rectangle
		selectRect = menuRect;
		// Select sits 70 units above Menu: y = 486.
		selectRect.y -= 70;
		
		
		
		//set lock rectangle
		lockRect = theBox;
		lockRect.height = 128;
		// The 128x128 lock sits 10 above the box and centred on it: y = 470 - 138 = 332, x = 698 +
		// 116 - 64 = 750.
		lockRect.y -= lockRect.height+10;
		lockRect.width = 128;
		lockRect.height = 128;
		lockRect.x = theBox.x + (theBox.width / 2) - 64;		
	}
	
	public void UpdatePlanePositions(){ 
		for (int i = 0; i < planes.Length; i++) {
			if (planes[i] != null) {
				// thumbs must have at least as many entries as planes, or this index throws.
				planes[i].position = thumbs[i].position;
				planes[i].rotation = thumbs[i].rotation;
			}
		}
	}
	
	// Update is called once per frame
	public void Update () {		
		// Starting at 1.5 and dropping 1 per second, the overlay is gone about 1.5 seconds after
		// Start.
		if (blackFade > 0)
			blackFade -= Time.deltaTime * 1.0f;
		
		//get selected thumb
		selectedThumbnail = uniFlow.selectedThumbnail;
		
		//set current info window info
		info = planeInfo[selectedThumbnail];
		infoString = "Weight: " + info.weight + "\n" + "Cost: " + info.price + "\n" + "Info: " + info.info + "\n";
		
		//lock planes if not purchased as in-App-Purchase
		//if you don't own f18 package
		if ((selectedThumbnail == 6 || selectedThumbnail == 7 || selectedThumbnail == 8) && PlayerPrefs.HasKey("fulv.f18a") == false) {
			FULVStoreKitGUIManager.productToBuy = "fulv.f18a";
			//show lock
			if (lockFade < 1)
				lockFade += Time.deltaTime;
		} else {
			FULVStoreKitGUIManager.productToBuy = string.Empty;
			//hide lock
			if (lockFade > 0)
 				lockFade -= Time.deltaTime;
		}
		
		//set 3D plane display positions
		UpdatePlanePositions();
		
		//check if rate my app is showing
		if(RateMyApp.visible == true)
		{
			// The gallery takes no input while the rating dialog is visible.
			uniFlow.enabled = false;
		}
		else
		{
			uniFlow.enabled = true;
		}
	}	
	
	public void SetupGUIMatrix () {
	   scale.x = Screen.width/originalWidth; // calculate hor scale 
	   scale.y = Screen.height/originalHeight; // this in this example the vert scale 
	   scale.z = 1;
	   // Save the matrix so EndGUIMatrix can restore it. Each SetupGUIMatrix call must be paired
	   // with EndGUIMatrix in the same OnGUI.
	   svMat = GUI.matrix; // save current matrix
	   // substitute matrix - only scale is altered from standard
	   GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale); 
	} 
	
	public void EndGUIMatrix () {
		GUI.matrix = svMat; // restore matrix 
		GUI.color = Color.white;
	}
	
	/// <summary>
	/// The black fade is drawn last so it covers everything else.
	/// </summary>
	public void OnGUI () {
		
		if (skin != null) {
			GUI.skin = skin;
		}
		
		//setup GUI display in iPad resolution
		SetupGUIMatrix ();
		
		//draw select aircraft texture
		GUI.DrawTexture (selectAircraftRect, selectAircraft);
		
		
		//if info is valid
		if (info != null) {
			
			if (doShadows == true) {
				// The shadow is drawn first in black, 1 unit off, so the white text drawn after it
				// lands on top.
				GUI.color = Color.black;
				GUI.Label (titleRectShadow, info.name);
				// skin needs at least five custom styles here, since indexes 0 and 4 are used.
				GUI.Label(infoRectShadow, infoString, skin.customStyles[0]);
			}
			
			GUI.color = Color.white;
			//display title name
			GUI.Label (titleRect, info.name);
			
			
			//display info
			GUI.Label(infoRect, infoString, skin.customStyles[0]);
			
			
			
		}
		
		// The failure box replaces both button sets until OK is pressed.
		if (showPurchaseFailed == true) {
			Rect rect = new Rect(380, 370, 400, 180);
			GUI.Box(rect, "Purchase Failed", purchaseFailedSkin.box);
			// textRect = (385, 430, 390, 40), so the OK button below it is (415, 470, 330, 50).
			Rect textRect = new Rect(rect.x + 5, rect.y + 60, rect.width - 10, rect.height - 140);
			GUI.Label(textRect, "Please exit to the main menu and try again", purchaseFailedSkin.label);
			
			Rect okButtonRect = new Rect(textRect.x + 30, textRect.y + textRect.height, textRect.width - 60, 50);
			if (GUI.Button(okButtonRect, "OK")) {
				showPurchaseFailed = false;
			}
		} else if (typeof(FULVStoreKitGUIManager) == null || FULVStoreKitGUIManager.productToBuy == string.Empty) {
			//display frame
			GUI.Box (theBox, "");
			
			//display go and menu buttons
			if (GUI.Button (selectRect, "Select") && RateMyApp.visible == false && Time.timeSinceLevelLoad > 2) {
				
				Debug.Log ("Selected Plane With Code: " + info.code);
				
				//set the selected plane to player prefs
				SetPrefs ("PLANE", info.code);
				
				//start game
				Application.LoadLevel ("Instructions");
			}
			if (GUI.Button (menuRect, "Menu") && RateMyApp.visible == false && Time.timeSinceLevelLoad > 2) {
				
				Debug.Log ("Selected Menu");
				
				//goto main menu scene
				Application.LoadLevel ("BlackToMainMenu");
			}
		} else {
			//tell users about iap
			GUI.contentColor = Color.black;
			// The note is drawn twice: a black copy offset by 2, then the coloured copy on top.
			GUI.Box(theTextBoxShadow, "NOTE:\nThis purchase unlocks the A10, F18 and P40 military plane package!", skin.customStyles[4]);
			GUI.contentColor = iapNoteColor;
			GUI.Box(theTextBox, "NOTE:\nThis purchase unlocks the A10, F18 and P40 military plane package!", skin.customStyles[4]);
			
			//display go and menu buttons
			if (GUI.Button (menuRect, "Menu") && RateMyApp.visible == false && Time.timeSinceLevelLoad > 2) {
				
				Debug.Log ("Selected Menu");
				
				//goto main menu scene
				Application.LoadLevel ("BlackToMainMenu");
			}
		}
		
		//draw lock image
		if (lockFade > 0) {
			// Only the alpha changes; the current tint is kept.
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, lockFade);
			GUI.DrawTexture (lockRect, lockTex);
		}
		
		//draw fade
		if(blackFade > 0)
		{
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, blackFade);
			GUI.DrawTexture (new Rect (0, 0, 960 + 1, 640 + 1), black);
		}
		
		//go back to (0, 0, 1, 1) matrix
		EndGUIMatrix();
	}	
	
	/// <summary>
	/// Any stored value under Key is removed before the new string is written.
	/// </summary>
	public void SetPrefs(String Key, String data) {
		if(PlayerPrefs.HasKey(Key))
			PlayerPrefs.DeleteKey(Key);
		PlayerPrefs.SetString(Key, data);
	}
}
