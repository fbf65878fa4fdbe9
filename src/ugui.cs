/*
 * Root of the GUI tree, driven by Unity's per-frame messages. Update reads the mouse and scales
 * the root so the GUI is 600 units tall. It runs the tree's update, then shows and positions the
 * tooltip for whichever object called setToolTip during that pass. LateUpdate clears requests that
 * were not renewed, so a tooltip lasts only while it is requested each frame. OnGUI renders the
 * tree and draws a texture cursor in place of the system one, and the static root field gives
 * other GUI code access to this instance.
 */
using UnityEngine;

[System.Serializable]
public class UGUI : UGUIObject
{
	[System.NonSerialized]
	public static UGUI root;
	
	/// <summary>
	/// When no root exists yet in either Village level, it disables every behaviour and object
	/// under this one and under LocalAssets, then loads VillageToonSelect.
	/// </summary>
	public virtual void Awake()
	{
		if (root == null)
		if (Application.loadedLevelName == "Village" || Application.loadedLevelName == "Village_broken")
		{
			Debug.Log("#########################");
			Debug.Log("# TE SALVE DE UN CRASH. AMAME! #");
			Debug.Log("#########################");
			MonoBehaviour[] k = null;
			k = GetComponentsInChildren<MonoBehaviour>();
			for (int i=0;i<k.Length;i++)
			{
						k[i].enabled=false;
						k[i].gameObject.active=false;
			}
			k = GameObject.Find("LocalAssets").GetComponentsInChildren<MonoBehaviour>();
			for (int i=0;i<k.Length;i++)
			{
						k[i].enabled=false;
						k[i].gameObject.active=false;
			}
			Application.LoadLevel("VillageToonSelect");
		}
	}
	
	/// <summary>
	/// When true, this instance never claims root in Start or Update.
	/// </summary>
	public bool denyRootPriviledge = false;

	public Texture[] cursors;
	private UClippedTexture currentCursor;
	
	public UToolTip toolTipObject;
	private UGUIObject lastGuiObjTooltip;
	private UGUIObject savedGuiObjTooltip;
	private bool lastTooltipCollisionIsStrong = false;
	private bool toolTipRequestedLastFrame = false;
	
	
	public UToolTip compareToolTipObject;
	public UToolTip compareToolTipObject2;
	private UGUIObject compareLastGuiObjTooltip;
	private UGUIObject compareLastGuiObjTooltip2;
	private UGUIObject compareSavedGuiObjTooltip;
	
	
	private float scale = 1.0f;
	public Vector3 rootScale = new Vector3(1,1,1);
	public Vector3 rootPos = new Vector3(0,0,0);
	public Color rootColor = new Color(1,1,1,1);
	
	
	/// <summary>
	/// Records the object whose tooltip is wanted this frame; a later call in the same frame
	/// replaces an earlier one, and the object's tooltipAlign is copied for placement.
	/// </summary>
	public virtual void setToolTip(UGUIObject uguio, bool strongCollision)
	{
		if (!uguio)
		{
			return;
		}
		
		lastTooltipCollisionIsStrong = strongCollision;
		
		lastGuiObjTooltip = uguio;
		toolTipRequestedLastFrame = true;
		
		tooltipAlign = uguio.tooltipAlign;
		
	}
	
	public virtual UGUIObject getCurrentToolTipOwner () {
		return lastGuiObjTooltip;
	}
	
	/// <summary>
	/// Clearing the saved owner makes the next Update treat the owner as new and call
	/// refreshToolTip again.
	/// </summary>
	public virtual void forceRefreshToolTip() {
	
		savedGuiObjTooltip = null;
	
	}
	
	/// <summary>
	/// The first call in a frame fills the first compare tooltip in the UpRight column. A second
	/// call fills the other one at the first object's place, then moves it down by the first
	/// tooltip's height so the two stack.
	/// </summary>
	public virtual void setToolTipToCompare(UGUIObject uguio)
	{
		
		if (!uguio) return;
		
		if (compareLastGuiObjTooltip)
		{
			compareLastGuiObjTooltip2 = uguio;
			compareToolTipObject2.setText(uguio.toolTip);
			compareToolTipObject2.transform.position = translateAsAlign(compareSavedGuiObjTooltip.rectum.x + compareSavedGuiObjTooltip.rectum.width / 2, compareSavedGuiObjTooltip.rectum.y + compareSavedGuiObjTooltip.rectum.height / 2, compareToolTipObject2.getWidth(), compareToolTipObject2.getHeight(), ToolTipAlign.UpRight);
			
		
			Vector3 comparePosition = compareToolTipObject2.transform.position;
			comparePosition.y = comparePosition.y - compareToolTipObject.getHeight();
			compareToolTipObject2.transform.position = comparePosition;
				
		}
		else
		{
			
			compareLastGuiObjTooltip = uguio;
	
			compareToolTipObject.setText(compareLastGuiObjTooltip.toolTip);
			
			if (compareSavedGuiObjTooltip != compareLastGuiObjTooltip) {
				compareSavedGuiObjTooltip = compareLastGuiObjTooltip;
			}
				
			compareToolTipObject.transform.position = translateAsAlign(compareSavedGuiObjTooltip.rectum.x + compareSavedGuiObjTooltip.rectum.width / 2, compareSavedGuiObjTooltip.rectum.y + compareSavedGuiObjTooltip.rectum.height / 2, compareToolTipObject.getWidth(), compareToolTipObject.getHeight(), ToolTipAlign.UpRight);
		}
	}
		

	
	
	/// <summary>
	/// Turns an object's screen centre and a tooltip size into the tooltip's position for the given
	/// alignment.
	/// </summary>
	private Vector3 translateAsAlign (float x, float y, float width, float height, ToolTipAlign toolTipAlign)
	{
		
		
		
		
		Vector3 finalPos = new Vector3(0,0,0);
		Rect cam = guiRefresher.camPlayableArea;
		
		
		
		float calculatedX = x;
		float calculatedY = y;
		
	
		
		
		// On a 1000-pixel-wide screen with drawScale 1, a 200-wide box at x 700 flips left to 500;
		// it is then clamped on screen, raised by its height plus 10, and divided back into GUI
		// units.
		if (toolTipAlign == ToolTipAlign.Fixed)
		{
			
			if (calculatedX > Screen.width / 2)
				calculatedX -= width * drawScale.x;
				
			if (calculatedX < 0)
				calculatedX = 0;
			
			if (calculatedX + width * drawScale.x > Screen.width)
				calculatedX = Screen.width - width * drawScale.x;
				
				
			calculatedY -= (height + 10) * drawScale.y;
			
			if (calculatedY < 0)
				calculatedY = 0;
				
			
			if (calculatedY + (height + 10) * drawScale.y > Screen.height)
				calculatedY = Screen.height - (height + 10) * drawScale.y;
				
			
			finalPos.x = calculatedX / drawScale.x;
			finalPos.y = calculatedY / drawScale.y;
		}
		else if (toolTipAlign == ToolTipAlign.UpRight)
		{
			// Right-aligned to the camera area's right edge in root units; y is capped so the
			// centre plus half the height stays at most half of getHeight().
			finalPos.x = cam.x / rootScale.x + cam.width / rootScale.x - width;
			
			
			
			if (calculatedY + height / 2 > getHeight() / 2 )  calculatedY = getHeight() / 2 - height / 2;
			
			
		
			
			finalPos.y = calculatedY - height/ 2;
		}
		else if (toolTipAlign == ToolTipAlign.DownRight)
		{
			finalPos.x = (cam.x + cam.width) / rootScale.x  - width + 24/ rootScale.x;
			
			
		
			
			// Keeps the top edge at or below half of getHeight() plus 6 × rootScale.y.
			if (calculatedY - height / 2 < getHeight() / 2 + 6 * rootScale.y)  calculatedY = getHeight() / 2 + 6 * rootScale.y +height / 2;
			
			
			
			
			finalPos.y = calculatedY - height/ 2;
		}
		else if (toolTipAlign == ToolTipAlign.DownLeft)
		{
			finalPos.x = cam.x / rootScale.x;
			finalPos.y = getHeight() / 2 + 6 * rootScale.y;
		
			
		
			// A box at y 306 with height 400 would end at 706, so it is raised by 106 to end at
			// 600.
			if (finalPos.y + height > 600)
			 	finalPos.y -= (finalPos.y + height - 600);
			
		}
		
		
		return finalPos;
	}
	
	private void setToolTipText (string text)
	{
		
		
		if (toolTipObject)
		{
		
			toolTipObject.setText(text);
			
			
			
			
			
			toolTipObject.transform.position = translateAsAlign(lastGuiObjTooltip.rectum.x + lastGuiObjTooltip.rectum.width / 2, lastGuiObjTooltip.rectum.y + lastGuiObjTooltip.rectum.height / 2, toolTipObject.getWidth(), toolTipObject.getHeight(), tooltipAlign);
		
		}
	}
	
	/// <summary>
	/// A 1920×1080 screen gives 1920 / (1080 / 600) = 1066.67 units.
	/// </summary>
	public override float getWidth() 
	{
		return Screen.width / ((Screen.height / getHeight()));
	}
	
	public override float getHeight()
	{
		return 600;
	}
	
	/// <summary>
	/// A valid id with a texture hides the system cursor and uses that texture; any other id clears
	/// the texture and shows the system cursor again.
	/// </summary>
	public virtual void SetCursor (int id)
	{
		if (id >= 0 && id < cursors.Length && cursors[id] != null) {
			
			
			if (Screen.showCursor) Screen.showCursor = false;
			
			if (currentCursor.texture != cursors[id]) 
				currentCursor.texture = cursors[id];
			
			
			
		}
		else {
			
			if (!Screen.showCursor) {
				
				currentCursor.texture = null;
				Screen.showCursor = true;
			
			}
			
		}
	}
	
	public override void Start()
	{
	
		if (!denyRootPriviledge) root = this;
		// Created before SetCursor(0) because SetCursor writes to its texture.
		if (currentCursor == null) currentCursor = new UClippedTexture();
		forceSortEveryFrame = true;
		SetCursor(0);
		
	}
	
	public virtual void Update()
	{
		
		
		if (!denyRootPriviledge) root = this;
		
		
		
		mouse.x = Input.mousePosition.x;
		// Flipped because Input.mousePosition counts up from the bottom while GUI y counts down
		// from the top.
		mouse.y = Screen.height - Input.mousePosition.y;
		mouseLDown = Input.GetMouseButton(0);
		// The right button is not read while mouseBusy holds an object, so it keeps its last value
		// during a drag.
		if (!mouseBusy) mouseRDown = Input.GetMouseButton(1);
		
		EntityManager.mouseLButtonDenied = false;
		EntityManager.mouseRButtonDenied = false;
		
		// A 1080-pixel-high screen gives scale 1.8.
		scale = Screen.height / getHeight();
		
		rootScale.x = scale;
		rootScale.y = scale;
		
		update(rootPos, rootScale);
		
		// Shown only if some object asked for a tooltip during the update just run.
		if (toolTipObject) toolTipObject.enabled = toolTipRequestedLastFrame;
		
		if (lastGuiObjTooltip)
		{
		
			// refreshToolTip runs only when the owner changes; text and position are still set on
			// every frame.
			if (lastGuiObjTooltip != savedGuiObjTooltip)
				lastGuiObjTooltip.refreshToolTip();
				
				
			setToolTipText(lastGuiObjTooltip.toolTip);
			
			
			savedGuiObjTooltip = lastGuiObjTooltip;
			
		}
		
		if (root)
		if (UGUI.root.compareToolTipObject)
		{
			UGUI.root.compareToolTipObject.enabled = UGUI.root.compareLastGuiObjTooltip != null;
			if (UGUI.root.compareToolTipObject2)
			{
				UGUI.root.compareToolTipObject2.enabled = UGUI.root.compareToolTipObject.enabled && UGUI.root.compareLastGuiObjTooltip2 != null;
			}
		}
	}
	
	/// <summary>
	/// An owner not renewed is cleared here one frame after its last request, and compare owners
	/// are cleared on every frame.
	/// </summary>
	public override void LateUpdate()
	{
		lastTooltipCollisionIsStrong = false;
		if (!toolTipRequestedLastFrame)
		    lastGuiObjTooltip = null;
		toolTipRequestedLastFrame = false;
		if (root)
		{
			UGUI.root.compareLastGuiObjTooltip = null;
			UGUI.root.compareLastGuiObjTooltip2 = null;
		}
	}
	
	public virtual void OnGUI()
	{
		
		render(rootColor);
		
		
		
		// The cursor is drawn after the tree so it shows on top; without a texture the system
		// cursor is turned back on.
		if (currentCursor != null && currentCursor.texture != null)
		{
			
			currentCursor.update();
			
			
			currentCursor.render(new Rect(mouse.x, mouse.y, currentCursor.texture.width, currentCursor.texture.height), new Vector3(1,1,1));
			
		
		}
		else {
			if (!Screen.showCursor) Screen.showCursor = true;
			
		}
		
	}
}
