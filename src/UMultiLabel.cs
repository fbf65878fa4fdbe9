/*
 * Stack of coloured ULabel children inside a fixed area; append creates each label at runtime and
 * clear destroys them all.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UMultiLabel : UGUIObject {

	public Rect area = new Rect(0,0,300,200);
	
	public float scrollPos;
	public bool autoScroll = true;
	
	public Font font;
	
	private Array labels;
	
	public override void initialize()
	{
		this.labels = new Array();
		this.append("-hola!",new Color(0,1,0));
		this.append("-callate.",new Color(1,0,0));
	}
	
	public override float getWidth()
	{
		return this.area.width;
	}
	
	public override float getHeight()
	{
		return this.area.height;
	}
	
	public virtual void clear()
	{
		// Destroys every label, empties the list and resets scrollPos.
		for(var i = 0; i < this.labels.length; ++i){
			((ULabel)this.labels[i]).destroy();
		}
		this.labels.clear();
		this.scrollPos = 0;			
	}
	
	public virtual void append(string text, Color color)
	{
		// Each entry gets its own GameObject named after its text, marked createdOnRuntime and
		// added as a child.
		var newObject = new GameObject(text);
		var label = (ULabel)newObject.AddComponent(typeof(ULabel));
		
		label.createdOnRuntime = true;
		label.setText(text);
		label.lineWidth = this.area.width;
		label.color = color;
		label.font = this.font;
		
		this.labels.push(label);
		
		this.addChild(label);
		
		// With autoScroll on, scrollPos becomes the summed height of all labels, the new one
		// included, and the new label sits at that y: heights 20, 20 and 30 put it at 70. With it
		// off, each label sits at 0.
		this.scrollPos = 0;
		
		if(autoScroll){
			for(var i = 0; i < this.labels.length; ++i){
				this.scrollPos+=((ULabel)this.labels[i]).getHeight();	
			}
		}
		
		label.transform.localPosition = new Vector3(0,this.scrollPos,0); 
			
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale)
	{
		base.update (tPosition, tScale);
	}
	
	public override void render(Color parentColor)
	{
		base.render(parentColor);
	}
}
