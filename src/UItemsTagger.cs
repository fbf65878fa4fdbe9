/*
 * While Left Alt is held, this turns on container selection and draws a name tag over each active
 * item within 15 units of the player that can be picked up or is falling. Each tag reuses the
 * nine-grid background: rectum is rewritten per item before base.render, and then the title is
 * drawn. Releasing Alt turns selection off once, guarded by the rendering flag.
 */
using System;
using UnityEngine;

[Serializable]
public class UItemsTagger : U9Grid {
	public UClippedTexture sprite;
	private bool rendering;
	public UClippedTexture tagBackground;
	public Font font;
	public GUIStyle guiStyle;

	public override void update(UnityEngine.Vector3 tPosition, UnityEngine.Vector3 tScale)
	{
		if(Input.GetKey(KeyCode.LeftAlt))	{
			rendering = true;
			EntityManager.getManager().turnOnContainersSelection();
		}
		else
		{
			if(rendering) 
				EntityManager.getManager().turnOffContainersSelection();
			rendering = false;
		}
		
		base.update(tPosition, tScale);
	}
	
	public override void render(UnityEngine.Color parentColor)
	{
		if(rendering)
		{
			var itemsOnStage = (EntityManager.getManager()==null)?null:EntityManager.getManager().GetItems();
			
			if(itemsOnStage!=null)
			{
				foreach(GameObject go in itemsOnStage)
				if(go.active)
				{
					var dist = PlayerController.getPlayer().transform.position - go.transform.position;
					
					if(dist.magnitude<15)
					{
						var itemBehaviour = (ItemBehaviour)go.GetComponent(typeof(ItemBehaviour));
						
						var item = itemBehaviour.item;
						if(itemBehaviour.IsPickupable() || itemBehaviour.IsFalling())
						{
							var cam = ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).GetCamera();
							Vector3 v =  cam.WorldToViewportPoint(go.transform.position);
							
							gridWidth = guiStyle.CalcSize(new GUIContent(item.title)).x+30;
							gridHeight = 0;
							
							// This uses integer arithmetic, so a screen height of 1000 gives 30000
							// / 600 = 50 pixels.
							var harmor = 30*Screen.height/600;
							rectum.x = v.x * Screen.width - gridWidth/2.0f*Screen.width/900;
							// Viewport y points up and GUI y points down, hence the flip.
							rectum.y = Screen.height - v.y * Screen.height - harmor;
							rectum.width = this.getWidth() * drawScale.x;
							rectum.height = this.getHeight() * drawScale.y;
							
							base.render(parentColor);

							guiStyle.normal.textColor = this.color;

							var m = GUI.matrix;
							// Scales by drawScale and translates by rectum/drawScale, so the
							// label's local offset of 15 lands at rectum plus 15 * drawScale. The
							// previous matrix is restored afterwards.
							GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0),
							                           new Quaternion(0,0,0,1),
							                           new Vector3(drawScale.x,drawScale.y,1)) *
										Matrix4x4.TRS(new Vector3(rectum.x/drawScale.x,rectum.y/drawScale.y,0),
							 				          new Quaternion(0,0,0,1),
							                          new Vector3(1,1,1));

                            GUI.Label(new Rect(15,15,this.getWidth(),this.getHeight()), item.title, guiStyle);
							GUI.matrix = m;
							
						}
					}
				}
			}
		}
	}

}
