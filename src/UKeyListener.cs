/*
 * A GUI object that, on a press of its key, calls OnKeyAction and dispatches the OnKeyAction
 * event, at most once per press.
 */
using System;
using UnityEngine;

[Serializable]
public class UKeyListener : UGUIObject {
	public string listenToKey="";
	private bool isKeyDown=false;
	
	public override void initialize() {
		base.initialize();
		
		if(string.IsNullOrEmpty(listenToKey))
			listenToKey = "";
		else {
			// A non-empty key is replaced by the lowercased character after the first "[" in the
			// localized tooltip, if one exists.
			var t = TextManager.Get().Text(toolTip);
			if(t.Contains("["))
				listenToKey = t.Substring(t.IndexOf("[")+1, 1).ToLower();
		}
	}
	
	public virtual void OnKeyAction() {
	}
	
	public override void update(Vector3 tPosition, Vector3 tScale)
	{
		base.update(tPosition, tScale);

		if(listenToKey.Length==0)
			return;

		if(Input.GetKeyDown(listenToKey))
		{
			if(!isKeyDown)
			{
				OnKeyAction();
				dispatch("OnKeyAction", this);
				isKeyDown=true;
			}
		}
		else isKeyDown=false;
	}
}
