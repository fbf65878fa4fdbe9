/*
 * On Start, passes the serialized text through UnityArabicSupport.ArabicFixer.Fix and shows the
 * result in this object's GUIText; text defaults to empty.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class JavaScriptSetArabicText : MonoBehaviour
	{
	public String text;

	public JavaScriptSetArabicText() { text = String.Empty; }

	public virtual void Start()
		{
		this.gameObject.guiText.text = UnityArabicSupport.ArabicFixer.Fix( text );
		}

	public virtual void Update() { }

	public virtual void Main() { }
	}
