/*
 * A drag handle whose local x runs from 0 to limit.x and y from 0 to limit.y, with value as the
 * fraction x/limit.x. With steps above zero, the position maps to step indices and snaps on
 * release. OnChange fires when the step changes, or on release when there are no steps.
 */
using System;
using UnityEngine;

[Serializable]
public class USlidder : UButton {

	public Vector2 limit;
	public int steps;

	Vector2 initialPos;
	bool dragged;
	Vector2 currentPos;
	
	int step;

	public override void initialize ()
	{
		base.initialize ();
	}

	public virtual void setStep (int pos)
	{
		step = pos;
		// Converts a step to a position: with limit.x 200 and 5 steps, step 2 sits at 200/4*2 =
		// 100.
		float val = step * (limit.x/(steps-1));
		Vector3 localPos = transform.localPosition;
		localPos.x = val;
		transform.localPosition = localPos;
	}

	public virtual int getStep ()
	{
		return step;
	}

	public virtual void setValue (float val)
	{
		float posVal = limit.x * val;
		Vector3 localPos = transform.localPosition;
		localPos.x = posVal;
		transform.localPosition = localPos;
	}

	public virtual float getValue ()
	{
		return transform.localPosition.x/limit.x;
	}

	public override void update(Vector3 tPosition, Vector3 tScale)
	{
		base.update(tPosition, tScale);
		
			// A drag ends when both mouse buttons are up or the pointer leaves the band 15 units
			// above or below the rect.
			if(dragged && (!mouseLDown && !mouseRDown || mouse.y<rectum.y-15 || mouse.y>(rectum.y+rectum.height+15))) {
				dragged = false;
				if(steps>0) {
					float val = step * (limit.x/(steps-1));
					Vector3 stepPos = transform.localPosition;
					stepPos.x = val;
					transform.localPosition = stepPos;
				}
				if(steps<=0)
					dispatch("OnChange", this);
			}
		
		// A click starts a drag, recording the pointer and handle positions.
		if(state == UState.CLICKED && !dragged) {
			dragged = true;
			initialPos.x = mouse.x;
			initialPos.y = mouse.y;
			currentPos = new Vector2(transform.localPosition.x, transform.localPosition.y);
		}

		if(steps>0) {
			int old = step;
			// Rounds to the nearest step: x 130 of 200 with 5 steps gives 130/200*4+0.5 = 3.1, so
			// step 3.
			step = (int)((transform.localPosition.x/limit.x) * (steps-1) + 0.5f);
			if(step != old)
				dispatch("OnChange", this);
		}
		
		if(dragged) {
			// Pointer movement is divided by the scale to get local units. initialPos is reset at
			// the end, so each frame adds only its own delta.
			currentPos.x -= (initialPos.x - mouse.x)/tScale.x;
			currentPos.y -= (initialPos.y - mouse.y)/tScale.y;
			
			Vector3 localPos = transform.localPosition;
			localPos.x = currentPos.x;
			transform.localPosition = localPos;
			localPos = transform.localPosition;
			localPos.y = currentPos.y;
			transform.localPosition = localPos;
			
			if(transform.localPosition.x > limit.x) {
				localPos = transform.localPosition;
				localPos.x = limit.x;
				transform.localPosition = localPos;
			}
			else if(transform.localPosition.x < 0) {
				localPos = transform.localPosition;
				localPos.x = 0;
				transform.localPosition = localPos;
			}
			if(transform.localPosition.y > limit.y) {
				localPos = transform.localPosition;
				localPos.y = limit.y;
				transform.localPosition = localPos;
			}
			else if(transform.localPosition.y < 0) {
				localPos = transform.localPosition;
				localPos.y = 0;
				transform.localPosition = localPos;
			}

			initialPos = new Vector2(mouse.x, mouse.y);
		}
	}

}
