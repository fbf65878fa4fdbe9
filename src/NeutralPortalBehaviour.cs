/*
 * Animates a portal entity. On its first LateUpdate it registers with EntityManager, plays the
 * open sound and grows its "Mesh" child from scale 0 over one second, then waits at full scale. If
 * disappear is positive, the waiting state at once starts shrinking over disappear seconds and
 * then destroys the entity through EntityManager. Five UVAnimator parts scroll their textures
 * every frame in every state.
 */
using System;
using UnityEngine;
[RequireComponent(typeof(EntityGetCharacterRefs))]
[RequireComponent(typeof(EntityCollisionAreaCheck))]
[RequireComponent(typeof(EntityRenderArea))]
[RequireComponent(typeof(EntityMain))]
[Serializable]
public class NeutralPortalBehaviour : MonoBehaviour
{
	public static int NEUTRAL_PORTAL_STATE_START;
	public static int NEUTRAL_PORTAL_STATE_WAITING = 1;
	public static int NEUTRAL_PORTAL_STATE_APPEARING = 2;
	public static int NEUTRAL_PORTAL_STATE_DISAPPEARING = 3;
	/// <summary>
	/// Seconds the shrink lasts; the default -1, or any value at or below 0, keeps the portal in
	/// WAITING.
	/// </summary>
	public float disappear;
	public TelepAreaScriptData aparitionAreaRef;
	public GotoPlace goToPlace;
	public UVAnimator part1;
	public UVAnimator part2;
	public UVAnimator part3;
	public UVAnimator part4;
	public UVAnimator part5;
	private EntityMain entityMain;
	private int state;
	private Transform mesh;
	private float stateTime;
	private float stateTimeEnd;
	public NeutralPortalBehaviour()
	{
		this.disappear = - 1;
	}
	
	public virtual void Start()
	{
		this.entityMain = (EntityMain) this.GetComponent(typeof(EntityMain));
		// ScaleMesh works on this direct child, so the object needs a child called Mesh.
		this.mesh = this.transform.Find("Mesh");
		SetState(NEUTRAL_PORTAL_STATE_START);
	}
	
	public virtual void AddToManager()
	{
		((EntityManager) EntityManager.getManager().gameObject.GetComponent(typeof(EntityManager))).AddNeutral(this.gameObject);
	}
	
	public virtual void StartInUpdate()
	{
		this.AddToManager();
		this.SetState(NEUTRAL_PORTAL_STATE_APPEARING);
	}
	
	public virtual void SetState(int newState)
	{
		if (newState == NEUTRAL_PORTAL_STATE_START)
		{
			
			
		}
		
		else if (newState == NEUTRAL_PORTAL_STATE_WAITING)
		
		{
			this.ScaleMesh(1.0f);
		}
		
		else if (newState == NEUTRAL_PORTAL_STATE_APPEARING)
		
		{
			// Appearing restarts from zero scale and resets the timer with a one-second end.
			this.ScaleMesh(0);
			
			this.entityMain.PlaySoundAtObject(this.gameObject, SoundLibrary.PortalOpen);
			this.stateTime = 0;
			this.stateTimeEnd = 1.0f;
		}
		
		else if (newState == NEUTRAL_PORTAL_STATE_DISAPPEARING)
		
		{
			this.ScaleMesh(1.0f);
			this.stateTime = 0;
			// For example, disappear = 2 gives a two-second shrink before the entity is destroyed.
			this.stateTimeEnd = disappear;
			
		}
		
		this.state = newState;
		
	}
	
	public virtual void ResetState()
	{
		this.SetState(state);
		
	}
	
	public virtual int GetState()
	{
		return this.state;
		
	}
	
	public virtual void SetGotoWorld(int world)
	{
		switch (world)
		
		{
			
		}
	}
	
	public virtual void SetGotoLevel(int level)
	
	{
		switch (level)
		
		{
			
		}
	}
	
	public virtual void SetGotoLocation(int world, int level)
	
	{
		this.SetGotoWorld(world);
		this.SetGotoLevel(level);
	}
	
	public virtual void LateUpdate()
	
	{
		if (this.state == NEUTRAL_PORTAL_STATE_START)
		{
			// With no return here, the same frame still updates the parts and adds deltaTime to
			// the freshly started APPEARING timer.
			StartInUpdate();
		}
		
		// part1 to part5 must be assigned before the first LateUpdate, since each is called
		// unconditionally.
		this.part1.update();
		this.part2.update();
		this.part3.update();
		this.part4.update();
		this.part5.update();
		if (this.state == NEUTRAL_PORTAL_STATE_WAITING)
		{
			if (this.disappear > 0)
			{
				this.SetState(NEUTRAL_PORTAL_STATE_DISAPPEARING);
			}
		}
		else if (this.state == NEUTRAL_PORTAL_STATE_APPEARING)
		{
			this.stateTime += Time.deltaTime;
			// At 60 fps the appear phase ends after about 60 frames, when stateTime reaches 1.0
			// and WAITING sets the scale to 1.
			if (this.stateTime >= this.stateTimeEnd)
			{
				this.SetState(NEUTRAL_PORTAL_STATE_WAITING);
			}
			else
			{
				// easeOutQuad gets elapsed time, two scale values and the duration; its result is
				// converted to float and used as the uniform mesh scale.
				this.ScaleMesh(Convert.ToSingle(SymeriaUtils.easeOutQuad(this.stateTime, 0, 1.0f, this.stateTimeEnd)));
			}
		}
		else if (this.state == NEUTRAL_PORTAL_STATE_DISAPPEARING)
		{
			this.stateTime += Time.deltaTime;
			if (this.stateTime >= this.stateTimeEnd)
			{
				// Reaching the end hands the entity to EntityManager for destruction instead of
				// setting another state.
				EntityManager.getManager().destroyEntity((EntityMain)this.gameObject.GetComponent(typeof(EntityMain)));
			}
			else
			{
				this.ScaleMesh(Convert.ToSingle(SymeriaUtils.easeOutQuad(this.stateTime, 1.0f, 0, this.stateTimeEnd)));
			}
		}
	}
	
	public virtual void ScaleMesh(float scale)
	
	{
		// Writes x, y and z one at a time, rereading localScale between writes, so all three axes
		// end with the same scale.
		Vector3 localScale = this.mesh.transform.localScale;
		localScale.x = scale;
		this.mesh.transform.localScale = localScale;
		localScale = this.mesh.transform.localScale;
		localScale.y = scale;
		this.mesh.transform.localScale = localScale;
		localScale = this.mesh.transform.localScale;
		localScale.z = scale;
		this.mesh.transform.localScale = localScale;
	}
	
	public virtual bool IsCheckable()
	{
		// Checkable only before the first LateUpdate or while fully shown, never during either
		// scale transition.
		return this.state != NEUTRAL_PORTAL_STATE_APPEARING && this.state != NEUTRAL_PORTAL_STATE_DISAPPEARING;
	}
	
	public virtual void PlayAnim(string anim)
	
	{
		this.entityMain.PlayAnim(anim, false);
	}
	
	public virtual void OnDisable()
	{
		if (this == null)
		{
			UPortalTag.Hide();
		}
	}
	
	public virtual void Main()
	{
	}
}
