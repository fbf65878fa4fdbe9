/*
 * Floating name tag over a portal, drawn as a nine-grid box holding the target map's name. Show
 * and Hide set static state shared by all instances, so any UPortalTag draws the portal shown
 * last. render projects that portal through the player's camera each frame and sizes the box to
 * the text.
 */
using UnityEngine;

[System.Serializable]
public class UPortalTag : U9Grid {
	
	public UClippedTexture sprite;
	public Font font;
	public GUIStyle guiStyle;
	
	[System.NonSerialized]
	private static bool renderear;
	[System.NonSerialized]
	private static int world, level;
	[System.NonSerialized]
	private static GameObject portal;
	
	public static void Show(GameObject _portal, int _world, int _level)
	{
		renderear = true;
		
		portal = _portal;
		world = _world;
		level = _level;
		
	}
	
	public static void Hide()
	{
		portal = null;
		renderear = false;
	}
	
	public override void render (Color parentColor)
	{
		if(renderear)
		{
			if(portal)
			{
			
				// This local world holds the map name and hides the static field of the same name.
				var world = ULevelLabel.getNameForMap(UPortalTag.world, UPortalTag.level);
			
				if(!string.IsNullOrEmpty(world) && world != string.Empty)
				{
			
					var cam = ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).GetCamera();
					
					var pos = cam.WorldToViewportPoint(portal.transform.position + new Vector3(0f,2.5f,0f));
					
					// The box is the text width plus 30, and the label below is drawn 15 in from
					// its corner.
					this.gridWidth = this.guiStyle.CalcSize(new GUIContent(world)).x + 30;
					this.gridHeight = 0;
					
					// The lift scales with screen height: 30 at 600 pixels, 60 at 1200.
					int offY = (int)(30.0f * Screen.height / 600.0f);
					
					// Centres the box over the projected point, with the half width scaled by
					// Screen.width/900.
					this.rectum.x = pos.x * Screen.width - (this.gridWidth/2) * Screen.width / 900;
					this.rectum.y = Screen.height - pos.y * Screen.height - offY;	
					
					this.rectum.width = this.getWidth() * this.drawScale.x;
					this.rectum.height = this.getHeight() * this.drawScale.y;
					
					base.render (parentColor);
					
					this.guiStyle.normal.textColor = this.color;
					
					var matrix = GUI.matrix;
					// Scales by drawScale and translates to the box corner in unscaled units, so
					// the label at (15, 15) stays inside the box at any scale.
					GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(drawScale.x, drawScale.y, 1)) * Matrix4x4.TRS(new Vector3(this.rectum.x / this.drawScale.x, this.rectum.y / this.drawScale.y, 0), Quaternion.identity, new Vector3(1,1,1));
					
					GUI.Label(new Rect(15, 15, getWidth(), getHeight()), world, this.guiStyle);
					
					GUI.matrix = matrix;
				}
				
			}
		}
	}
}
