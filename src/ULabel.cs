/*
 * Lays out and draws a block of text as a stack of RichTextLine objects. Text is first passed
 * through TextManager. refreshWithText then splits it into lines, reading optional leading tags
 * such as <c=r,g,b a=n d=Name> that set a colour, an alignment or a speaker-name header.
 * addTextToBlock stacks each line below the previous one. update rebuilds the lines whenever text
 * differs from savedText, and render recolours one-line labels and then draws every line under a
 * scaled GUI matrix.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class ULabel : UGUIObject {	
	
	public Font font;
	/// <summary>
	/// Built by refreshWithText and null until the first non-empty text arrives; drawTextLines does
	/// nothing while it is null.
	/// </summary>
	private RichTextLine[] textLines;
	public string text;
	/// <summary>
	/// Translated text the current lines were built from; update compares text against it to decide
	/// on a rebuild, and editable labels write back into it.
	/// </summary>
	private string savedText;
	public TextAnchor alignment;
	/// <summary>
	/// Wrap width passed to each RichTextLine, pushed to every line again on each draw, and
	/// reported as the label's width.
	/// </summary>
	public float lineWidth = 500;
	
	// for quick positioning in render()
	private float drawOffsetY;
	private Vector2 posOffset;
	private Color lastColor = new Color(0, 0, 0, 0);
	
	// some copies for drawing
	public bool fixArabic;
	public bool editable;
	/// <summary>
	/// Any negative value means no limit; otherwise update cuts text to this many characters before
	/// checking for a rebuild.
	/// </summary>
	public int maxChars = -1;
	
	public bool enrichedText;
	
	private GUIStyle guiStyle;
	
	/// <summary>
	/// Running total of the line heights from the last rebuild; getHeight adds one lineHeight to it
	/// when addExtraLine is set.
	/// </summary>
	public float totalTextHeight;
	/// <summary>
	/// Widest line measured by addTextToBlock; it is only ever raised and is not reset between
	/// rebuilds.
	/// </summary>
	private float maxTextWidth;
	public bool addExtraLine = false;
	
	public bool debugRefreshText = false;
	
	private float lineHeight = 0;
	
	public virtual string getText()
	{
		return savedText;
	}
	
	public virtual GUIStyle getGuiStyle()
	{
		return guiStyle;
	}
	
	public virtual float getTextHeight()
	{
		return totalTextHeight;
	}
	
	public override float getWidth()
	{
		return lineWidth;
	}
	
	public override float getHeight()
	{
		return this.totalTextHeight + (addExtraLine ? lineHeight : 0);
	}
	
	public virtual float getTextWidth()
	{
		return maxTextWidth;
	}
	
	public override void initialize()
	{
		this.guiStyle = new GUIStyle();
		this.guiStyle.wordWrap = true;
		base.initialize();
		// Language 3 with fixArabic mirrors the label's own left alignments to the right here, but
		// not for enrichedText labels; the per-line mirroring in refreshWithText still applies to
		// every fixArabic label.
		if (TextManager.Get().GetLanguage() == 3 && this.fixArabic == true && !this.enrichedText)
		{
			// remove MIDDLE for LEFT/RIGHT in arabic 
			if(this.alignment == TextAnchor.UpperLeft || 
				this.alignment == TextAnchor.MiddleLeft || 
				this.alignment == TextAnchor.LowerLeft )
			{
				// Moves center.x down by one at the two ends: 0 becomes -1 and 1 becomes 0; other
				// values are kept.
				if (center.x == 0)
					center.x = -1;
				
				if (center.x == 1.0f)
					center.x = 0;
			}
			
			
			if( this.alignment == TextAnchor.UpperLeft )
				this.alignment = TextAnchor.UpperRight;
			
			if( this.alignment == TextAnchor.MiddleLeft )
				this.alignment = TextAnchor.MiddleRight;
			
			if( this.alignment == TextAnchor.LowerLeft )
				this.alignment = TextAnchor.LowerRight;
		}
		
		// Swaps the font for the one TextManager gives for the current language; refreshFont
		// repeats only this step.
		this.font = TextManager.Get().UnicodeFont(this.font);
		
		this.text = TextManager.Get().Text(this.text);
	}
	
	public virtual void refreshFont()
	{
		this.font = TextManager.Get().UnicodeFont(this.font);
	}
	
	/// <summary>
	/// Compares the raw argument with the stored, already translated text, then stores the
	/// translation and rebuilds at once instead of waiting for update; returns false with no work
	/// when they match.
	/// </summary>
	public virtual bool setText(string s)
	{
		if (this.text != s)
		{
			s = TextManager.Get().Text(s);
			this.text = s;
			refreshWithText(text);
			return true;
		} 
		else 
		{
			return false;
		}
	}
	
	public virtual void refreshColor()
	{
		// Only labels of zero or one line are recoloured, so multi-line blocks keep the colours
		// their tags gave; lastColor stops this from running every frame.
		if (this.textLines != null && this.textLines.Length <= 1 && color != this.lastColor)
		{
			for (var i = 0; i < textLines.Length; ++i)
				this.textLines[i].changeColor(this.color);
			
			lastColor = color;
		}
	}
	
	/// <summary>
	/// Rebuilds textLines, totalTextHeight, lineHeight and drawOffsetY from s. Null or empty input
	/// returns before anything changes, so the previous lines stay drawn.
	/// </summary>
	public virtual void refreshWithText(string s)
	{
		var lines = new Array();
		
		float tLineHeight = 0;
		
		if(string.IsNullOrEmpty(s))
			return;
		
		s = TextManager.Get().Text(s);
		savedText = s;

		totalTextHeight = 0;
		
		// Turns the two-character escape, a backslash followed by n, into a real newline.
		if (text.IndexOf("\\n") >= 0)
			s = s.Replace("\\n", "\n");
		
		// parse text for diferent alignments
		int previousEnd = 0;
		
		TextAnchor tAlig;
		Color tColor;
		string tText;
		
		// Each pass consumes one segment starting at previousEnd: either a tag plus its text up to
		// the next newline, or plain text up to the next '<'. It adds one line, or two when a
		// known dialog tag adds a name header.
		while(previousEnd < s.Length)
		{
			
			tAlig = this.alignment;
			tColor = this.color;
			tText = null;
			
			// A tag counts only when its '<' sits exactly at previousEnd and a '>' follows it; a
			// '<' later on instead ends the current plain segment.
			int start =  s.IndexOf(('<'), previousEnd);
			int mid = 0;
			if (start >= 0)
				mid = s.IndexOf(('>'), start);
			
			// rich text?
			if (start >= 0 && mid > 0 && start == previousEnd)
			{
				// load tag
				this.alignment = TextAnchor.UpperLeft;
				// The label's own alignment has just been forced to UpperLeft, so drawOffsetY
				// comes out 0 for any text holding a tag; tagText is everything between '<' and
				// '>'.
				string tagText = s.Substring(start + 1, mid - start - 1);
				// Attributes are separated by single spaces and recognised by their first letter,
				// upper or lower case; any other letter is ignored.
				string[] attrs = tagText.Split(' ');
				
				// parse the hell out of it!
				foreach(string attr in attrs)
				{
					// found color!
					if (attr[0] == 'C' || attr[0] == 'c')
					{
						string[] stuff = attr.Split('=');
						
						// Colour parts are 0 to 1 floats parsed with the invariant culture, so a
						// dot is the decimal mark: c=1,0.5,0 gives red 1, green 0.5, blue 0.
						string[] rgb = stuff[1].Split(',');
						float r = float.Parse(rgb[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
						float g = float.Parse(rgb[1], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
						float b = float.Parse(rgb[2], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
						
						tColor = new Color(r, g, b);
					}
					else if(attr[0] == 'A' || attr[0] == 'a') // align tag
					{
						string[] stuff = attr.Split('=');
						
						int tmp = UnityBuiltins.parseInt(stuff[1]);
						// The two digits are added, not combined: a=2 gives 2 (UpperRight), and
						// a=12 gives 1+2 = 3 (MiddleLeft).
						tAlig = (TextAnchor)(tmp/10 + tmp % 10);
					}
					else if(attr[0] == 'D' || attr[0] == 'd') // dialog tag
					{
						string[] stuff = attr.Split('=');
						
						string name = string.Empty;
						Color nameC = new Color();
						
						if(stuff.Length != 0)
						{
							// A known speaker key yields an upper-case display name and its colour
							// from QuestSystem.QS; an unknown key leaves name empty and adds no
							// header.
							string npcName = stuff[1];
                            if (npcName == "Bard")
                            {
                                name = "BARD";
                                nameC = QuestSystem.QS.barNameColor;
                            }
                            else if (npcName == "LordGraytail")
                            {
                                name = "LORD GRAYTAIL";
                                nameC = QuestSystem.QS.lordGraytailNameColor;
                            }
                            else if (npcName == "Phill")
                            {
                                name = "PHILL";
                                nameC = QuestSystem.QS.phillNameColor;
                            }
                            else if (npcName == "EmmettB")
                            {
                                name = "EMMETT B";
                                nameC = QuestSystem.QS.emmettBNameColor;
                            }
                            else if (npcName == "BlackDeath")
                            {
                                name = "BLACK DEATH";
                                nameC = QuestSystem.QS.blackDeathNameColor;
                            }
                            else if (npcName == "SirBickle")
                            {
                                name = "SIR BICKLE";
                                nameC = QuestSystem.QS.sirBickleNameColor;
                            }
                            else if (npcName == "Wizza")
                            {
                                name = "WIZZA";
                                nameC = QuestSystem.QS.wizzaNameColor;
                            }
                            else if (npcName == "Angie")
                            {
                                name = "ANGIE";
                                nameC = QuestSystem.QS.angieNameColor;
                            }
                            else if (npcName == "Max")
                            {
                                name = "MAX";
                                nameC = QuestSystem.QS.maxNameColor;
                            }
                            else if (npcName == "Charles")
                            {
                                name = "CHARLES";
                                nameC = QuestSystem.QS.charlesNameColor;
                            }
                            else if (npcName == "SirBuck")
                            {
                                name = "SIR BUCK";
                                nameC = QuestSystem.QS.sirBuckNameColor;
                            }
                            else if (npcName == "TownConstable")
                            {
                                name = "TOWN CONSTABLE";
                                nameC = QuestSystem.QS.townConstableNameColor;
                            }
                            else if (npcName == "SirGuy")
                            {
                                name = "SIR GUY";
                                nameC = QuestSystem.QS.sirGuyNameColor;
                            }
                            else if (npcName == "Gretchen")
                            {
                                name = "GRETCHEN";
                                nameC = QuestSystem.QS.gretchenNameColor;
                            }
                            else if (npcName == "Natalie")
                            {
                                name = "NATALIE";
                                nameC = QuestSystem.QS.natalieNameColor;
                            }
                            else if (npcName == "Brandon")
                            {
                                name = "BRANDON";
                                nameC = QuestSystem.QS.brandonNameColor;
                            }
                            else if (npcName == "Liam")
                            {
                                name = "LIAM";
                                nameC = QuestSystem.QS.liamNameColor;
                            }

                        }
						
						if(name != string.Empty)
						{
							// Adds a translated name-and-colon header line, left-aligned in the
							// speaker's colour, above the tag's own text, which is then also set
							// to UpperLeft.
							tLineHeight = addTextToBlock(lines, TextManager.Get().Text(name) + ":", TextAnchor.UpperLeft, nameC, (int)tLineHeight);
							tAlig = TextAnchor.UpperLeft;
						}
					}
				}
				
				// Tagged text runs to the next newline, and the length drops both '>' and the
				// newline: for <c=1,0,0>Hi followed by a newline at index 11, mid is 8,
				// previousEnd becomes 12 and the length 12-8-2 gives Hi.
				previousEnd = s.IndexOf('\n',mid) + 1;

				if(previousEnd > 0)
					tText = s.Substring(mid+1, (previousEnd - mid) - 2);
				else
				{
					// With no newline after the tag, the rest of the string becomes this line and
					// the loop ends.
					previousEnd = s.Length;
					tText = s.Substring(mid+1, s.Length - mid - 1);
				}
			}
			else
			{
				
				// The search starts one past previousEnd, so a '<' at previousEnd that had no '>'
				// is not found again. The length drops the character just before the next tag: for
				// Hi, a newline, then '<' at 3, tText is Hi.
				int nextTag =  s.IndexOf(('<'), previousEnd + 1);
				
				if( nextTag >= 0 )
				{
					tText = s.Substring(previousEnd, (nextTag - previousEnd) - 1);
					previousEnd = nextTag;
				}
				else
				{
					tText = s.Substring(previousEnd);
					previousEnd = s.Length;
				}
			}
			
			// Mirrors each line's left alignment for language 3 with fixArabic, whether or not
			// enrichedText is set.
			if(TextManager.Get().GetLanguage() == 3 && this.fixArabic == true)
			{
				// remove MIDDLE for LEFT/RIGHT in arabic 
				if(tAlig == TextAnchor.UpperLeft)
					tAlig = TextAnchor.UpperRight;
				
				if(tAlig == TextAnchor.MiddleLeft)
					tAlig = TextAnchor.MiddleRight;
				
				if(tAlig == TextAnchor.LowerLeft)
					tAlig = TextAnchor.LowerRight;
			}
			
			// add this line
			tLineHeight = addTextToBlock(lines, tText, tAlig, tColor, (int)tLineHeight);
			
		}
		
		// pass to vector? OPTIONAL
		textLines = new RichTextLine[lines.length];
		// Copies the untyped Array into a typed RichTextLine array for drawing.
		for (var i = 0; i < lines.length; ++i)
		{
			RichTextLine line = (RichTextLine)lines[i];
			this.textLines[i] = line;
		}
		
		// save tHight
		this.totalTextHeight = tLineHeight;
		// lineHeight is read before drawOffsetY, so getHeight already includes the extra line when
		// addExtraLine is set.
		this.lineHeight = guiStyle == null ? 0 : guiStyle.lineHeight;
		// The alignment's row (0 upper, 1 middle, 2 lower) times half the height: MiddleLeft (3)
		// gives floor(1)/2 = 0.5, so a block 40 high is drawn 20 higher, and lower rows shift by
		// the full height.
		this.drawOffsetY = Mathf.Floor((float)alignment / 3) / 2 * getHeight();
	}
	
	// helper
	private int addTextToBlock(Array lines, string tText, TextAnchor tAlig, Color tColor, int tLineHeight)
	{
		// The anchor's column (0 left, 1 centre, 2 right) becomes a horizontal fraction of 0, 0.5
		// or 1 handed to RichTextLine; enrichedText forces 0.
		int X = (int) tAlig % 3;
		float tAligOff = X / 2.0f;
		
		if (enrichedText)
			tAligOff = 0.0f;
		RichTextLine line = new RichTextLine(this.font, tText, tAlig, tColor, (int)this.lineWidth, editable, tAligOff);
		
		// sizes thing
		if(!(maxTextWidth >= line.getTextWidth()))
			maxTextWidth = line.getTextWidth();
		
		// Places the line at the running y and returns y plus its height; the caller passes this
		// back for the next line and finally stores it as totalTextHeight.
		line.setPos(0, tLineHeight);
		tLineHeight += line.getTextHeight();
		
		lines.Push(line);
		return tLineHeight;
	}
	
	public override void update(Vector3 tPosition, Vector3 tScale)
	{		
		// change text after max chars
		if(maxChars >= 0 && text.Length > maxChars)
			text = text.Substring(0, maxChars);
		
		// Rebuilds only when text changed since the last build, or on every frame while
		// debugRefreshText is on; the maxChars cut above runs first, so the rebuild sees the
		// shortened text.
		if (this.savedText != text || this.debugRefreshText)
		{
			refreshWithText(text);
		}
		
		base.update(tPosition, tScale);	
	}
	
	public override void render(Color parentColor)
	{
		// Order kept: base render, then the colour check, then the lines, which read rectum and
		// drawScale.
		base.render(parentColor);
		refreshColor();
		drawTextLines();
	}
	
	public virtual void drawTextLines()
	{
		if (this.textLines == null) 
			return;
		
		// A zero scale is skipped because the position below is divided by it.
		if (this.drawScale.x == 0 || this.drawScale.y == 0) 
			return;
		
		// Converts the rectangle position into unscaled units because the matrix below scales
		// everything back up; drawOffsetY then moves middle and lower aligned blocks up.
		posOffset.x = rectum.x / this.drawScale.x;
		posOffset.y = rectum.y / this.drawScale.y - this.drawOffsetY;
		
		Matrix4x4 matrix = GUI.matrix;
		GUI.matrix = Matrix4x4.Scale(new Vector3(this.drawScale.x, this.drawScale.y, 1));
			
		for (var i = 0; i < this.textLines.Length; ++i)
		{
			// Width is pushed to every line on each draw, so a lineWidth change shows without a
			// rebuild.
			this.textLines[i].changeWidth(this.lineWidth);
			this.textLines[i].draw(posOffset);
		}
		
		// Restores the caller's matrix so later GUI drawing is not scaled.
		GUI.matrix = matrix;
		
		if (editable)
		{
			// An editable label copies the first line's text into both text and savedText, so user
			// edits do not trigger a rebuild in update.
			text = this.textLines[0].getText();
			savedText = text;
		}
		
	}
	
	
}
