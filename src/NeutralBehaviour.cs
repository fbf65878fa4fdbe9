/*
 * Drives a neutral entity through integer states, playing each state's animation on EntityMain.
 * Start caches EntityMain, and the first LateUpdate registers with EntityManager and picks
 * CLOSE_OFF for levers or IDLE for everything else. OPENING becomes OPEN once the current
 * animation stops playing.
 */
using System;
using UnityEngine;
[RequireComponent(typeof(EntityAttackAreaCheck))]
[RequireComponent(typeof(CharacterAnimator))]
[RequireComponent(typeof(EntityGetCharacterRefs))]
[RequireComponent(typeof(EntityMain))]
[RequireComponent(typeof(EntityTurn))]
[RequireComponent(typeof(EntityRenderArea))]
[RequireComponent(typeof(EntityCollisionAreaCheck))]

[Serializable]
public class NeutralBehaviour : MonoBehaviour
{
	/// <summary>
	/// Left unassigned, so it is 0, apart from the other states 1 to 5.
	/// </summary>
	public static int NEUTRAL_STATE_START;
	public static int NEUTRAL_STATE_IDLE = 1;
	public static int NEUTRAL_STATE_CLOSE_OFF = 2;
	public static int NEUTRAL_STATE_CLOSE_ON = 3;
	public static int NEUTRAL_STATE_OPENING = 4;
	public static int NEUTRAL_STATE_OPEN = 5;

	private EntityMain entityMain;

	private int state;

	public virtual void Start ()
	{
		this.entityMain = (EntityMain)this.GetComponent (typeof(EntityMain));
		SetState(NEUTRAL_STATE_START);
	}
	public virtual void AddToManager()
	{
		((EntityManager)EntityManager.getManager ().GetComponent (typeof(EntityManager))).AddNeutral (gameObject);
	}
	public virtual void StartInUpdate ()
	{
		this.AddToManager ();
		if (this.entityMain.entitySubType == EntityTypes.NEUTRAL_SUBTYPE_LEVER) {
			SetState (NEUTRAL_STATE_CLOSE_OFF);
		} else {
			SetState (NEUTRAL_STATE_IDLE);
		}
	}
	public virtual void SetState (int newState)
	{
		// Each branch skips PlayAnim when that animation is already current, so re-entering a
		// state does not restart it.
		if (newState == NEUTRAL_STATE_START) {
			
		} else if (newState == NEUTRAL_STATE_IDLE) {
			if (entityMain.GetCurrentAnim () != "idle")
				PlayAnim ("idle");
		} else if (newState == NEUTRAL_STATE_CLOSE_OFF) {
			if (entityMain.GetCurrentAnim () != "close")
				PlayAnim ("close");
		} else if (newState == NEUTRAL_STATE_CLOSE_ON) {
			if (entityMain.GetCurrentAnim () != "close")
				PlayAnim ("close");
		} else if (newState == NEUTRAL_STATE_OPENING) {
			if (entityMain.GetCurrentAnim () != "opening")
				PlayAnim ("opening");
		} else if (newState == NEUTRAL_STATE_OPEN) {
			if (entityMain.GetCurrentAnim () != "open")
				PlayAnim ("open");
		}
		state = newState;
	}
	public virtual void ResetState ()
	{
		// Reapplies the current state, replaying its animation only if another one has replaced
		// it.
		this.SetState (state);
	}
	public virtual int GetState ()
	{
		return state;
	}
	public virtual void LateUpdate ()
	{
		// The return skips state handling on the frame that registers the entity and picks its
		// first state.
		if (state == NEUTRAL_STATE_START) {
			StartInUpdate ();
			return;
		}
		if (state == NEUTRAL_STATE_IDLE) {

		} else if (state == NEUTRAL_STATE_CLOSE_OFF) {

		} else if (state == NEUTRAL_STATE_OPENING) {
			if (!entityMain.CurrentAnimIsPlaying ())
				SetState (NEUTRAL_STATE_OPEN);
		}
	}


	public virtual bool IsMouseCheckable ()
	{
		// True only for START, IDLE and CLOSE_ON.
		return (state != NEUTRAL_STATE_CLOSE_OFF 
			&& state != NEUTRAL_STATE_OPENING 
			&& state != NEUTRAL_STATE_OPEN);
	}
	public virtual bool LeverIsOpen ()
	{
		return state == NEUTRAL_STATE_OPEN;
	}

	public virtual void PlayAnim(string anim)
	{
		PlayAnim (anim, 1.0f);
	}
	public virtual void PlayAnim(string anim, float speed) 
	{
		entityMain.PlayAnim (anim, false);
	}

	/// <summary>
	/// Moves the lever to CLOSE_ON, which keeps the "close" animation and still passes
	/// IsMouseCheckable.
	/// </summary>
	public virtual void TurnOnLaver()
	{
		SetState (NEUTRAL_STATE_CLOSE_ON);
	}

	public virtual void Main()
	{
	}
}
