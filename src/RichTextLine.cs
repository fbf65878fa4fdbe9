/*
 * Holds one line of word-wrapped GUI text with its style and layout rectangle, drawn as an IMGUI
 * label or, when editable, as a text field. defineContent fixes the rectangle's height from the
 * text at the given width, and draw places the line at pos plus an offset.
 */
using System;
using UnityEngine;

[Serializable]
public class RichTextLine
{
	
	
	private GUIContent content;
	private GUIStyle guiStyle;
	private Rect rectArea;
	private Vector2 pos;
	public bool editable = false;
	
	/// <summary>
	/// Fraction of the line width shifted left when drawing: 0 keeps pos as the left edge, 0.5
	/// centers the line on it, and 1 puts the right edge there.
	/// </summary>
	private float offXFactor;
	
	
	public RichTextLine()
	{
		initialize();	
	}
	
	public RichTextLine(Font fnt ,string text, TextAnchor align, Color clr, int lineWidth, bool editable, float xfactor)
	{
		// initialize must run first, since defineContent writes into the content and style it
		// creates.
		initialize();
		defineContent(fnt, text, align, clr, lineWidth, editable, xfactor);
	}
	
	/*********************************************************
	 * 											Get Line Size Methods
	 *********************************************************/
	public virtual int getTextHeight()
	{
		return (int)rectArea.height;
	}
	
	public virtual int getTextWidth()
	{
		Vector2 size =  guiStyle.CalcSize(content);

		// Reports the text's natural width, capped at the rectangle width.
		if (rectArea.width <=size.x)
		{
			return (int)(rectArea.width);
		} else
		{
			return (int)(size.x);
		}
	}
	
	/*********************************************************
	 * 											Public Methods
	 *********************************************************/
	public virtual void changeColor(Color color)
	{
		guiStyle.normal.textColor = color;
	}
	
	
	/*******************************************
	 * 		Line Creation Methods
	 *******************************************/
	public virtual void initialize()
	{
		content = new GUIContent();
		guiStyle = new GUIStyle();
		rectArea = new Rect(0,0,0,0);
	}
	
	
	public virtual void defineContent(Font fnt ,string text, TextAnchor align, Color clr, int lineWidth, bool editable, float xfactor)
	{
		content.text = text;
		guiStyle.alignment = align;
		guiStyle.normal.textColor = clr;
		guiStyle.wordWrap = true;
		guiStyle.font = fnt;
		offXFactor = xfactor;
		this.editable = editable;
		
		// The height is the wrapped text height at lineWidth plus 3 pixels; changeWidth does not
		// recompute it later.
		rectArea = new  Rect( 0,0,lineWidth,guiStyle.CalcHeight(content, lineWidth) + 3 );
	}
	
	
	/***************************
	 * 				get functions
	 ***************************/
	public virtual string getText()
	{
		return content.text;
	}
	
	
	/***************************
	 * 				set functions
	 ***************************/
	public virtual void setPos(float posx, float posy)
	{
		pos.x = posx;
		pos.y = posy;
	}
	
	public virtual void setPos(Vector2 pos)
	{
		this.pos = pos;
	}
	
	/***************************
	 * 				change width
	 ***************************/
	public virtual void changeWidth(float width)
	{
		rectArea.width = width;
	}
	
	/***************************
	 * 				draw methods
	 ***************************/
	
	
	public virtual void draw(Vector2 drawOffset)
	{
		// With a width of 200 and an offXFactor of 0.5, the line starts 100 pixels left of pos
		// plus the offset.
		rectArea.x = pos.x + drawOffset.x - (offXFactor * rectArea.width);
		rectArea.y = pos.y+ drawOffset.y;
		if (editable) {
					
		// The edited text is written back, so getText returns what the user typed.
		content.text = GUI.TextField(rectArea, content.text, guiStyle);
		
		} else

			GUI.Label(rectArea, content, guiStyle);
		
	}
	
	
}
