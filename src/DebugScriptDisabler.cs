/*
 * Shows an optional top-centre button that turns off every enabled MonoBehaviour on this object
 * and its children, except this one.
 */
using System;
using UnityEngine;

// This script has to be added as a parent to all the scripts with a MonoBehavior

[Serializable]
public class DebugScriptDisabler : MonoBehaviour
{
    public bool showDisablerButton;

    public virtual void Update()
    {
    }

    public virtual void OnGUI()
    {
        if (this.showDisablerButton)
        {
            if (GUI.Button(new Rect(Screen.width * 0.5f - 70, 10, 140, 30), "Disable Scripts"))
            {
                // GetComponentsInChildren also returns this object's own components, which is why
                // the Equals check skips this script.
                var behaviours = this.GetComponentsInChildren(typeof(MonoBehaviour));
                foreach (Component it in behaviours)
                {
                    var icom = it;
                    var comp = (MonoBehaviour)icom;
                    if (comp.enabled && !comp.Equals(this))
                    {
                        comp.enabled = false;
                    }
                }
            }
        }
    }
}
