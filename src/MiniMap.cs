/*
 * Shows a top-down camera's view as a sprite, cropped and scaled around the player, with small
 * colored markers for companions, living enemies, openable containers and quest items. When the
 * quest system's map type or ID changes, update recomputes the map size and the factors that
 * relate world units to minimap pixels. render lets the camera run only while the drawCamera
 * counter is positive and lowers it by one per call; forceRedraw refills it. Markers are placed
 * relative to the player position stored by update and fade out near the minimap edge.
 */
using System;
using UnityEngine;


[Serializable]
public class MiniMap : UAnimatedSprite {
	
	public Camera minimapCamera;
	public Vector3 playerPos = new Vector3(0,0,0);
	public Texture companionTexRef;
	
	private bool rendered =false;
	
	/// <summary>
	/// Number of render calls left during which the minimap camera stays enabled.
	/// </summary>
	public int drawCamera = 0;
	
	[System.NonSerialized]
	public static bool ReadyForThis = false;
	
	[System.NonSerialized]
	static int MIN_DRAWS = 3;
	
	[System.NonSerialized]
	static float minimapPixelSize = 130;
	[System.NonSerialized]
	static float texturePixelSize = 1024;

	public float width =  150; 
	public float height =  150; 
	float mapSize = 0;
	
	[System.NonSerialized]
	private static MiniMap instance;
	
	private int lastMapType;
	private int lastMapID;

	public float visibleArea;
	
	private float sizeFactor = 1;
	private float scaleFactor = 1;
	private float moveFactor = 1;
	
	public Color clrCompanions;
	public Color clrEnemies;
	public Color clrContainers;
	public Color clrQuestItem;
	
	public virtual void OnApplicationFocus()
	{
		forceRedraw();
	}
	
	/// <summary>
	/// Both static setters need initialize to have run first, since they write through instance.
	/// </summary>
	public static void forceRedrawCustom(int count) 
	{ 
		instance.drawCamera = count;
	
	}
	
	public static void forceRedraw() 
	{
		instance.drawCamera = MIN_DRAWS;
	
	}
	
	public override void initialize()
	{
		instance = this;
			
		base.initialize();
		
				
		animatedSprite.animation.animated = true;
		
		animatedSprite.animation.frameWidth = (int)width;
		animatedSprite.animation.frameHeight = (int)height;
		
	}
	
	
	private float maxDist;
	private float minDist;
	
	public override void update(Vector3 tPosition, Vector3 tScale)
	{
			if (!ReadyForThis)
		return;
		
		// A new map re-enables the camera and forces the size recomputation below.
		if (lastMapType != QuestSystem.mapType || lastMapID != QuestSystem.mapID)
		{
			lastMapType =QuestSystem.mapType;
			lastMapID = QuestSystem.mapID;
			
			minimapCamera.enabled = true;
			
			rendered = false;
		}
		
	  if ( !rendered )
      {  
		  minimapCamera.transform.position = new Vector3(0, 100, 0);
		  
		  // Each map edge is scaled by 1.414. On each axis the size is twice the larger distance
		  // of an edge from the origin: with mapLeft -50 and mapWidth 100, the X size is 141.4.
		  float boundRight =Generator.mapLeft * 1.414f;
		  float boundLeft = (Generator.mapLeft + Generator.mapWidth) * 1.414f;
		  float boundTop = Generator.mapTop * 1.414f;
		  float boundBottom =  (Generator.mapTop - Generator.mapHeight) * 1.414f;
		 
		  float tsizeX =  ( -boundRight <= boundLeft) ? boundLeft : - boundRight;
		  tsizeX *= 2; 
		  
		  float tsizeY = (boundTop <= -boundBottom) ? -boundBottom : boundTop ;
		  tsizeY *= 2; 
		  
		  mapSize = ( tsizeX <= tsizeY) ? tsizeY  : tsizeX ;
		  
		  // A zero mapSize keeps the previous factors. For mapSize 200 and visibleArea 50,
		  // sizeFactor is 4, scaleFactor is 200*130/(50*1024), about 0.51, and moveFactor is 2.6.
		  if (mapSize != 0)
		  {
		  sizeFactor = mapSize / visibleArea;
		  scaleFactor = mapSize * minimapPixelSize / (visibleArea * texturePixelSize);
		  moveFactor = minimapPixelSize / visibleArea;
		  }
		  
		  // An orthographic size of half mapSize makes the camera view span the whole map.
		  minimapCamera.orthographicSize = mapSize  / 2.0f;
		  
		  rendered = true;
      }
	  
	  
	  playerPos = PlayerController.getPlayer().transform.position;
	
		
		
	
		if( !minimapCamera ) 
		{
			return;
		}
		
		
		
		base.update(tPosition, tScale);
		
		if (animatedSprite!=null)
		animatedSprite.update();
		
		
		Vector3 scale = gameObject.transform.localScale;
		scale.x = scaleFactor;
		scale.y = scaleFactor;
		gameObject.transform.localScale = scale;
		
		// The frame dimensions grow as the scale shrinks, so the drawn size stays width by height:
		// with scaleFactor about 0.51, a width of 150 gives a frame of about 295.
		animatedSprite.animation.frameWidth  = (int)(width / scaleFactor);
		animatedSprite.animation.frameHeight = (int)(height / scaleFactor);
		
		// Offsets the frame from the texture center by the player's world X and Z converted to
		// minimap pixels, so the cropped frame follows the player.
		animatedSprite.animation.frameOffset  = new Vector2( 
		texturePixelSize / 2.0f - animatedSprite.animation.frameWidth/2.0f + (playerPos.x * moveFactor) / scaleFactor,
		texturePixelSize /2.0f - animatedSprite.animation.frameHeight/ 2.0f  - (playerPos.z * moveFactor) / scaleFactor );
		
		
		// Markers fade between 90% and 100% of half the smaller side of the drawn rect.
		maxDist = (rectum.width >= rectum.height ? rectum.height : rectum.width) / 2;
		minDist = maxDist * 0.9f; 
		
	}
	
	
	private int contadorLoco;
	
	public override void render(Color parentColor)
	{
		if (ReadyForThis)
		{
			// After a not-ready period, the first 100 render calls are skipped before anything is
			// drawn.
			if (contadorLoco > 0)
				contadorLoco--;
			else
			{ 
			
		if (drawCamera > 0)
			if (mapSize != 0)
			{
			   sizeFactor = mapSize / visibleArea;
			   scaleFactor = mapSize * minimapPixelSize / (visibleArea * texturePixelSize);
		       moveFactor = minimapPixelSize / visibleArea;
			}
	
		// The camera renders only for as many calls as drawCamera has left; forceRedraw's value of
		// 3 gives three calls.
		minimapCamera.enabled = drawCamera > 0 ? true : false;
		
		if (drawCamera > 0) drawCamera--;
		
		animatedSprite.render( rectum, drawScale);
		
		base.render ( parentColor );
		
        UnityScript.Lang.Array companions = CompanionManager.getManager().getList();
        int i;
        for ( i=0; companions != null && i<companions.length; i++)
        {
            CompanionMain at = companions[i] as CompanionMain;
            if ( at )
            {
                drawMinimapObjectReference( at.transform.position, clrCompanions );
            }
        }

        UnityScript.Lang.Array enemies = EntityManager.getManager().GetEnemies();
        for ( i=0; enemies != null && i<enemies.length; i++){
            GameObject enemy = enemies[i] as GameObject;
            if ( enemy && (enemy.GetComponent( typeof (EntityMain)) as EntityMain).IsAlive() )
            {
                drawMinimapObjectReference( enemy.transform.position, clrEnemies );
            }
        }

        UnityScript.Lang.Array containers = EntityManager.getManager().GetContainers();
        for ( i=0; containers !=null && i<containers.length; i++){
            GameObject cont = containers[i] as GameObject;
            if ( cont && (cont.GetComponent( typeof (ContainerBehaviour)) as ContainerBehaviour).IsOpenable() )
            {
                drawMinimapObjectReference( cont.transform.position, clrContainers );
            }
        }

		UnityScript.Lang.Array items = EntityManager.getManager().GetItems();
        for ( i=0; items !=null && i<items.length; i++)
		{

            GameObject item = items[i] as GameObject;
			// Null entries are skipped before GetComponent is called on them.
			if (item == null)
				continue;
			UssableTypes type = (item.GetComponent( typeof (ItemBehaviour)) as ItemBehaviour).item.getType();
            if ( item != null && type == UssableTypes.QUEST_ITEM)
            {
                drawMinimapObjectReference( item.transform.position, clrQuestItem );
            }
			
		}
				
			}
		} else {
			// While the minimap is not ready, this keeps the delay and the redraw count primed for
			// when ReadyForThis turns true.
			contadorLoco = 100;
		    drawCamera = MIN_DRAWS;
		}
	}
	
	
    public virtual void drawMinimapObjectReference(Vector3 objPos , Color clr)
    {
		// Offset from the player in minimap pixels, turned into screen units by localFactor. The
		// -3 centers the 6-pixel marker, and world Z maps to screen Y with its sign flipped.
		Vector3 relativePos = (objPos - playerPos) * moveFactor;
		float localFactor =  (drawScale.y / gameObject.transform.localScale.y) ; 
		float relPosX  = rectum.x + (rectum.width)/2 - 3.0f + (relativePos.x * localFactor);
        float relPosY  = rectum.y + (rectum.height)/2 - 3.0f - (relativePos.z * localFactor);
		
		float distanceFromCenter = Mathf.Sqrt( relativePos.x*relativePos.x + relativePos.z*relativePos.z ) * localFactor;
				float alpha = 1;
				// Full alpha inside minDist, a linear fade to 0 at maxDist, and nothing drawn
				// beyond it: with maxDist 75 and minDist 67.5, a distance of 71.25 gives an alpha
				// of 0.5.
				if ( distanceFromCenter < minDist)
					alpha = 1;
				else if ( distanceFromCenter < maxDist)
					alpha = 1-(distanceFromCenter-minDist)/(maxDist-minDist);
				else
					return;

		GUI.depth = 100;
		
        GUI.color = clr;
		Color guiColor = GUI.color;
		guiColor.a = alpha;
		GUI.color = guiColor;
        GUI.DrawTexture( new Rect( relPosX, relPosY, 6,6), companionTexRef);
		
    }
}
