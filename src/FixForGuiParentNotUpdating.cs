/*
 * Every frame until it succeeds, anchors this object's UGUIObject to its parent's UGUIObject; once
 * @fixed is set it does nothing more.
 */
using System;
using UnityEngine;

[Serializable]
public class FixForGuiParentNotUpdating : MonoBehaviour {

	public bool @fixed;
	void Update () {
		if (!@fixed)
		{
			UGUIObject frame = this.gameObject.GetComponent(typeof(UGUIObject)) as UGUIObject;
			if (frame!=null)
			{
				UGUIObject parent = this.transform.parent.gameObject.GetComponent(typeof(UGUIObject)) as UGUIObject;
				if (parent!=null)
				{
					frame.anchor.anchoredTo = parent;
					@fixed = true;
				}
			}
		}

	}
}
