/*
 * A node in a tree of immediate-mode GUI elements built on Unity components. initialize registers
 * each object with the UGUIObject on its transform's parent, and a per-frame update pass runs
 * top-down: it computes each object's screen rect from the parent's draw position and scale, does
 * hover and tooltip checks against the shared static mouse state, sorts children by z and
 * recurses. render then walks the same child list, multiplying colors down the tree. Events go to
 * eventHandler through SendMessage, or bubble up to parents that set dispatchChildEvents.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class UGUIObject : MonoBehaviour {
	protected internal bool createdOnRuntime;
	[NonSerialized] protected static bool mouseOverGUI;
	[NonSerialized] protected static UGUIObject mouseBusy;
	[NonSerialized] protected static Vector2 mouse;
	[NonSerialized] protected static bool mouseLDown;
	[NonSerialized] protected static bool mouseRDown;

	public MonoBehaviour eventHandler;
	public bool dispatchChildEvents;
	public bool areaClickeable=true;
	public object referenceObject;

	public string toolTip = "";
	public ToolTipAlign tooltipAlign = ToolTipAlign.Fixed;
	
	public UGUIObject parent;
	public bool sortChilds = true;
	public bool forceSortEveryFrame;
	public UnityScript.Lang.Array childs = new UnityScript.Lang.Array();
	public Anchor anchor = new Anchor();
	public Vector2 center = new Vector2(0,0);
	public Vector2 offset = new Vector2(0,0);
	public bool pixelPerfect;
	public Rect toolTipRect;
	public ToolTipExtraArea addToToolTipRect = new ToolTipExtraArea(10,10,10,10);
	public bool debugAddToToolTipRect;
	[NonSerialized] private static Texture2D debugAddToToolTipRectTexture;

	
	public Rect rectum = new Rect(0,0,0,0);
	public bool fixXScale;
	public Vector3 drawScale = new Vector3();
	public Vector3 drawPos = new Vector3();
	public Color color = new Color(1,1,1,1);

	private bool lastActiveState;
	public bool mouseOver;
	public string stag = "";
	public int hackUpdates2;
	
	/// <summary>
	/// The implicit Unity bool conversion makes this true only while mouseBusy refers to a live
	/// object.
	/// </summary>
	public static bool isMouseBusy()
	{
		return mouseBusy;
	}
	
	public virtual void Start() 
	{
		initialize();
		
		// The debug texture is static, so the first object to start creates it and every instance
		// shares it.
		if(!debugAddToToolTipRectTexture)
		{
			debugAddToToolTipRectTexture = new Texture2D(1,1,TextureFormat.ARGB32,false);
			Color[] colors = debugAddToToolTipRectTexture.GetPixels();
			for(int i=0;i<colors.Length;i++)
				colors[i] = new Color(0.1f,0.9f,0.6f,0.5f);
			debugAddToToolTipRectTexture.SetPixels(colors);
			debugAddToToolTipRectTexture.Apply(false);
		}
	}

	public virtual void initialize() 
	{
		if(this.GetComponent(typeof(UGUIObject))==null)
			return;

		// Runtime-created objects only have the parent field set by createObject; here their
		// transform is moved under it so the lookup below finds that parent.
		if(createdOnRuntime)
			if(parent!=null)
				if(transform.parent!=parent.transform)
					transform.parent = parent.transform;
		
		if(eventHandler)
			setEventHandler(eventHandler);

		// Registration follows the transform hierarchy, not the parent field; addChild then sets
		// the field to match.
		UGUIObject uParent = transform.parent.GetComponent(typeof(UGUIObject)) as UGUIObject;
		
		if(uParent)
			uParent.addChild(this);

		lastActiveState = enabled && gameObject.active;
	}

	public virtual void destroy()
	{
		dispatch("OnKill", this);
		
		if(parent!=null)
			parent.removeChild(this);
		Destroy(this.gameObject);
	}
	
	public virtual void addChild(UGUIObject child)
	{
		// Removing from the old parent first means re-adding an object that is already a child
		// does not duplicate it in the list.
		if(child.parent)
			child.parent.removeChild(child);
		child.parent = this;
		child.gameObject.transform.parent = transform;
		childs.Push(child);
		// Marks the list so the next update re-sorts it by z.
		sortChilds = true;
	}
	
	private void removeChild(UGUIObject child)
	{
		if(RuntimeServices.EqualityOperator(childs, null))
			return;
		// Only the first matching entry is removed.
		for(int i=0;i<childs.Count;i++)
			if(RuntimeServices.EqualityOperator(childs[i],child))
			{
				childs.RemoveAt(i);break;
			}

	}
	
	public virtual UGUIObject createObject(string name, System.Type type)
	{
		// The new object is not in childs yet; it is linked when its Start runs initialize.
		GameObject obj = new GameObject(name);
		UGUIObject ugui = obj.AddComponent(type) as UGUIObject;
		obj.active = true;
		ugui.createdOnRuntime = true;
		ugui.parent = this;
		return ugui;
	}
	
	public virtual void dispatch(string method, object obj)
	{
		// SendMessage with DontRequireReceiver does nothing if the handler has no such method.
		// Without a handler, the event climbs to a parent only while each ancestor has
		// dispatchChildEvents set.
		if(eventHandler)
			eventHandler.SendMessage(method, obj, SendMessageOptions.DontRequireReceiver);
		else if(parent!=null && parent.dispatchChildEvents)
			parent.dispatch(method, obj);
	}
	
	public virtual void setEventHandler(MonoBehaviour @delegate)
	{
		this.eventHandler = @delegate;
		if(eventHandler && eventHandler is UEventHandler)
			(eventHandler as UEventHandler).setReference(this);
	}
	
	public virtual string getName()
	{
		return gameObject.name;
	}
	
	public virtual float getWidth()
	{
		return 0;
	}
	
	public virtual float getHeight()
	{
		return 0;
	}
	
	public virtual void LateUpdate() {
		// Whenever the application is not in play mode, objects flagged as created at runtime are
		// unlinked and destroyed immediately.
		if(createdOnRuntime && !Application.isPlaying)
		{
			if(parent)
				parent.removeChild(this);			
			DestroyImmediate(this.gameObject);
		}
	}
	
	
	public virtual void checkMouseClick () {
		if(this==UGUI.root)
			return;

		// Hovering any non-root element while either button is held tells EntityManager to ignore
		// both buttons.
		if(mouseOver)
			if( Input.GetMouseButton(0) || Input.GetMouseButton(1))
			{
				EntityManager.mouseLButtonDenied = true;
				EntityManager.mouseRButtonDenied = true;
			}
	}
	
	public virtual void update (Vector3 tPosition, Vector3 tScale) {
		
		if(fixXScale)
		{
			// At 900x600 this is 1. At 1800x1200 it is 2 + (0.5 - 1) * 2 = 1, and at 1800x600 it
			// is 2.
			float iw = Screen.width/900f + (600f / Screen.height - 1 )* (Screen.width/900f);
			Vector3 scale = transform.localScale;
			scale.x = iw;
			transform.localScale = scale;
		}
		
		drawScale.x = transform.localScale.x * tScale.x;
		drawScale.y = transform.localScale.y * tScale.y;
		
		// center is a pivot fraction. For a width of 100, center.x 0.5 and scale 1, the rect
		// shifts left by 50 * tScale.x. Base objects report 0 size, so this is 0 for them.
		float widthCenter =  this.getWidth() * center.x * transform.localScale.x;
		float heightCenter =  this.getHeight() * center.y * transform.localScale.y;
		
		if(anchor.anchoredTo)
		{
			drawPos.x = anchor.anchoredTo.rectum.x + anchor.anchoredTo.rectum.width * anchor.anchorX - widthCenter * tScale.x;
			drawPos.y = anchor.anchoredTo.rectum.y + anchor.anchoredTo.rectum.height * anchor.anchorY - heightCenter * tScale.y;
			
			// Writes a local position back from the anchored draw position, so the transform
			// follows the anchor.
			float x = (drawPos.x-tPosition.x + widthCenter * tScale.x) / tScale.x;
			Vector3 position = transform.localPosition;
			position.x = x;
			transform.localPosition = position;
			
			float y = (drawPos.y-tPosition.y + heightCenter * tScale.y) / tScale.y;
			position = transform.localPosition;
			position.y = y;
			transform.localPosition = position;
		}
		else
		{
			drawPos.x = tPosition.x + (this.transform.localPosition.x+center.x) * tScale.x - widthCenter * tScale.x;
			drawPos.y = tPosition.y + (this.transform.localPosition.y+center.y) * tScale.y - heightCenter * tScale.y;
		}

		rectum.x = drawPos.x + offset.x * tScale.x;
		rectum.y = drawPos.y + offset.y * tScale.y;
		rectum.width = this.getWidth() * drawScale.x;
		rectum.height = this.getHeight() * drawScale.y;
		
		// The tooltip area is the rect grown by the scaled margins. A width of 100 with left and
		// right margins of 10 and tScale 1 gives 120, starting 10 further left.
		toolTipRect = rectum;
		toolTipRect.x -= addToToolTipRect.left*tScale.x;
		toolTipRect.y -= addToToolTipRect.up*tScale.y;
		toolTipRect.width += (addToToolTipRect.left+addToToolTipRect.right)*tScale.x;
		toolTipRect.height += (addToToolTipRect.up+addToToolTipRect.down)*tScale.y;

		mouseOver = rectum.Contains(mouse);
		if(mouseOver)
			mouseOverGUI = true;

		if(areaClickeable)
			checkMouseClick();

		if(!string.IsNullOrEmpty(toolTip) && toolTip.Length>0)
			if(toolTipRect.Contains(mouse))
				if(this is ULabel)
					UGUI.root.setToolTip(this, true);
				else
					UGUI.root.setToolTip(this, mouseOver);

		
		int i=0;
		if(sortChilds || this.forceSortEveryFrame)
		{
		    // Pairwise swaps leave children in ascending z. Render draws in list order, so higher
		    // z is drawn last and appears on top.
		    for(i=0; i<childs.Count; i++)
		    for(int j=i+1; j<childs.Count; j++) {
				UGUIObject tempchildi = childs[i] as UGUIObject;
				UGUIObject tempchildj = childs[j] as UGUIObject;
				
				if(tempchildi.gameObject == null) {
					continue;
				}
					
				if(tempchildi.transform.position.z > tempchildj.transform.position.z) {
					UGUIObject temp = tempchildi;
					childs[i] = childs[j];
					childs[j] = temp;
				}
		    }
		    sortChilds = false;
		}
		
		// Rounding applies only to rectum, after hit testing. The drawPos passed to children stays
		// unrounded.
		if(pixelPerfect) {
			rectum.x = Mathf.Floor(rectum.x + 0.5f);
			rectum.y = Mathf.Floor(rectum.y + 0.5f);
		}
		
		for(i=0; i<this.childs.Count; i++)
		{
			UGUIObject temp = childs[i] as UGUIObject;
			
			if(temp != null && temp.enabled && temp.gameObject.active)
				temp.update(drawPos, drawScale);
		}
		
		// Each pending count reruns the whole update within the same call.
		if(hackUpdates2 > 0)
		{
			hackUpdates2--;
			update(tPosition,tScale);
		}
	}

	public virtual void render (Color parentColor) 
	{
		UGUIObject temp = null;
		var guiColor = GUI.color;
		
		for(int i=0; i<this.childs.Count; i++)
		{	
			temp = childs[i] as UGUIObject;
			
			if(temp == null || temp.gameObject == null || !temp.enabled || !temp.gameObject.active)
				continue;

			// Colors multiply down the tree. A parent of (1,1,1,0.5) and a child of (1,0,0,1) give
			// (1,0,0,0.5). GUI.color is restored after the loop.
			Color color = parentColor * temp.color;
			GUI.color = color;
			temp.render(color);
		}
		GUI.color = guiColor;

		if(debugAddToToolTipRect)
			if(debugAddToToolTipRectTexture)
				GUI.DrawTexture(toolTipRect, debugAddToToolTipRectTexture,ScaleMode.ScaleToFit,true, toolTipRect.width/toolTipRect.height);
	}

	public virtual void refreshToolTip()
	{
	}
}
