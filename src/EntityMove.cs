/*
 * Drives an entity's horizontal movement each frame through the collision check controller it gets
 * from EntityMain. EntityGoto steers toward a target X/Z point set by SetGotoPos and stops itself
 * once within distanceMin of it. EntityGotoAngle instead walks along a fixed heading set by Goto
 * until StopMoving is called. Both clamp the character's current move speed to zero under
 * knockback or when negative, and scale it by frame time. After each step they measure how far the
 * entity actually moved to build up stuckedTime, which IsStucking and IsStucked report.
 * EntityKnockback holds no code.
 */
using UnityEngine;
using System;

[System.Serializable]
[RequireComponent(typeof(EntityMain))]
public class EntityGoto : MonoBehaviour
{
	/// <summary>
	/// Arrival radius; ArrivesToDestiny compares squared distances, so with 1 an offset of (0.6,
	/// 0.7) gives 0.85 &lt; 1 and counts as arrived.
	/// </summary>
	public float distanceMin = 1;
	public float stuckedTimeMax = 0.25f;	//最大値より大きくなると引っかかり状態
	public float stuckedRangeMax = 0.025f;	//この値より少ないと引っかかる状態
	public float defaultSpeed = 2.5f;

	EntityMain entityMain;

	float gotoPosX;
	float gotoPosZ;
	bool isMoving;
	float stuckedTime;

	/// <summary>
	/// Snapshots of the public tuning values that ResetPublicVariables restores; Start retakes
	/// them, so they hold whatever values the component had when Start ran.
	/// </summary>
	float defaultDistanceMin;
	float defaultStuckedTimeMax;
	float defaultStuckedRangeMax;
	float defaultDefaultSpeed;

	/// <summary>
	/// Copies the field initializer values; Start copies again later, once serialized inspector
	/// values have been applied.
	/// </summary>
	public EntityGoto()
	{
		defaultDistanceMin = distanceMin;
		defaultStuckedTimeMax = stuckedTimeMax;
		defaultStuckedRangeMax = stuckedRangeMax;
		defaultDefaultSpeed = defaultSpeed;
	}
	
	public virtual void Start()
	{
		entityMain = (EntityMain)GetComponent(typeof(EntityMain));
		// Targeting the current position makes ArrivesToDestiny true, so the entity starts out not
		// moving.
		ResetGotoPos();
		ResetIsMoving();

		defaultDistanceMin = distanceMin;
		defaultStuckedTimeMax = stuckedTimeMax;
		defaultStuckedRangeMax = stuckedRangeMax;
		defaultDefaultSpeed = defaultSpeed;

		stuckedTime = 0;
	}

	/// <summary>
	/// Also clears stuckedTime, which the EntityGotoAngle version leaves alone.
	/// </summary>
	public virtual void ResetPublicVariables()
	{
		distanceMin = defaultDistanceMin;
		stuckedTimeMax = defaultStuckedTimeMax;
		stuckedRangeMax = defaultStuckedRangeMax;
		defaultSpeed = defaultDefaultSpeed;

		stuckedTime = 0;
	}

	public virtual void Update ()
	{
		if (!isMoving)
			return;

		// Without a collision controller there is no way to move, so the move is dropped instead
		// of moving the transform directly.
		if (entityMain.GetCollisionCheckController() == null)
		{
			SetIsMoving(false);
			return;
		}

		Character ch = ((EntityMain)GetComponent(typeof(EntityMain))).GetCharacter();
		float speed = 0.0f;

		if (ch != null)
		{
			speed = ch.GetMoveSpeedCurrent();

			// ショック状態の処理
			// 待機状態の場合はスピード｢0｣
			if( ch.GetCurrentShock() == ShockOn.KNOCKBACK ) 
			{
				if( !(speed <= (0)) ) speed = 0;
			}
			// 移動状態の場合の処理
			else
			{
				// スピードが負の場合はスピード｢0｣
				if( !(speed >= (0)) ) speed = 0;
			}
		}
		else
		{
			// Nullの場合は、初期スピードを使用
			speed = defaultSpeed;
		}

		// Converts units per second into this frame's step, e.g. 2.5 at a 0.02 s frame gives 0.05.
		speed *= Time.deltaTime;
		
		float oldPosX = 0;
		float oldPosZ = 0;
		{
			// Absolute coordinates are recorded here and again after the move for the stuck check
			// below.
			bool min_x = (transform.position.x >= (0));
			oldPosX = transform.position.x;
			if( !min_x ) oldPosX = -oldPosX;
			bool min_z = (transform.position.z >= (0));
			oldPosZ = transform.position.z;
			if( !min_z ) oldPosZ = -oldPosZ;
		}

		// Atan2 of (dx, dz) measures the heading from +Z toward +X, so Sin gives the X part and
		// Cos the Z part; a target straight along +X gives angle π/2 and a step of (speed, 0, 0).
		float angle = Mathf.Atan2(gotoPosX - transform.position.x, gotoPosZ - transform.position.z);

		if (entityMain.entityType == EntityTypes.TYPE_PLAYER)
		{
			// The player pushes companions with the same per-frame step before it moves.
			entityMain.PushCompanions(speed);
		}

		entityMain.GetCollisionCheckController().Move((new Vector3(Mathf.Sin(angle) * speed, 0.0f, Mathf.Cos(angle) * speed)));

		// Rechecks arrival after the move, so isMoving drops on the frame the entity comes within
		// range; the stuck check below still runs for this frame.
		SetIsMovingFromCurrentPos();

		//stuckedTimeチェックのために、移動した座標を計算
		float newPosX = 0;
		float newPosZ = 0;
		{
			bool min_x = (transform.position.x >= (0));
			newPosX = transform.position.x;
			if( !min_x ) newPosX = -newPosX;
			bool min_z = (transform.position.z >= (0));
			newPosZ = transform.position.z;
			if( !min_z ) newPosZ = -newPosZ;
		}

		// Sums per-axis changes of the absolute coordinates rather than a straight-line distance;
		// with |x| going from 1.00 to 1.02 and z unchanged, 0.02 < 0.025 counts as a stuck frame.
		float disMoved = 0;
		if ( !(newPosX <= oldPosX))
		{
			disMoved += newPosX - oldPosX;
		}
		else
		{
			disMoved += oldPosX - newPosX;
		}
		if( !(newPosZ <= oldPosZ) ) 
		{
			disMoved += newPosZ - oldPosZ;
		}
		else
		{
			disMoved += oldPosZ - newPosZ; //総移動量。いわば移動力。
		}

		// A step below stuckedRangeMax (0.025 by default) adds frame time. Once stuckedTimeMax
		// (0.25 s) is reached, the target is reset to the current position, which also ends the
		// move, and stuckedTime stays at the maximum until the next SetGotoPos.
		if ( !(disMoved >= stuckedRangeMax))
		{
			stuckedTime += Time.deltaTime;
			if( !(stuckedTime < stuckedTimeMax) ) 
			{
				// The clamp keeps stuckedTime exactly equal to stuckedTimeMax, which IsStucked
				// compares with ==; it comes after ResetGotoPos, which clears stuckedTime.
				ResetGotoPos();
				stuckedTime = stuckedTimeMax; //stuckedTimeを一定以上にはさせない。
			}
		}
		else
		{
			stuckedTime = 0;
		}
	}
	
	/// <summary>
	/// A target already inside distanceMin leaves isMoving false at once.
	/// </summary>
	public virtual void SetGotoPos(float posX, float posZ)
	{
		gotoPosX = posX;
		gotoPosZ = posZ;
		SetIsMovingFromCurrentPos();
		stuckedTime = 0;
	}

	public virtual void ResetGotoPos()
	{
		SetGotoPos(transform.position.x, transform.position.z);
	}

	public virtual void SetIsMoving(bool val)
	{
		isMoving = val;
	}

	public virtual void ResetIsMoving()
	{
		SetIsMoving(false);
	}

	/// <summary>
	/// Called from SetGotoPos and after every step in Update.
	/// </summary>
	public virtual void SetIsMovingFromCurrentPos()
	{
		if (ArrivesToDestiny())
		{
			SetIsMoving(false);
		}
		else
		{
			SetIsMoving(true);
		}
	}

	public virtual bool ArrivesToDestiny()
	{
		float distanceX = gotoPosX - transform.position.x; 
		float distanceZ = gotoPosZ - transform.position.z;
		return distanceX*distanceX + distanceZ*distanceZ < distanceMin*distanceMin;
	}

	public virtual bool IsMoving()
	{
		return isMoving;
	}

	/// <summary>
	/// True after a single short step; IsStucked needs the time to reach the maximum.
	/// </summary>
	public virtual bool IsStucking()
	{
		return stuckedTime> 0;
	}

	/// <summary>
	/// Exact float equality; only holds after the clamp in Update sets stuckedTime to the maximum,
	/// until the next SetGotoPos.
	/// </summary>
	public virtual bool IsStucked()
	{
		return stuckedTime == stuckedTimeMax;
	}
}

[System.Serializable]
[RequireComponent(typeof(EntityMain))]
public class EntityGotoAngle : MonoBehaviour
{
	public float stuckedTimeMax = 0.25f;	//最大値より大きくなると引っかかり状態
	public float stuckedRangeMax = 0.025f;	//この値より少ないと引っかかる状態

	EntityMain entityMain;

	bool isMoving;
	/// <summary>
	/// Heading in radians from +Z toward +X, as used by Mathf.Sin and Mathf.Cos in Advance.
	/// </summary>
	float angle;
	float stuckedTime;

	float defaultStuckedTimeMax;
	float defaultStuckedRangeMax;

	///////////////////
	// カエル特別対応
	///////////////////
	bool hackFrog = false;
	/// <summary>
	/// Found on the first moving frame; hackFrog is set then if that child object's name contains
	/// "Frog".
	/// </summary>
	Animation anim = null;

	public virtual void Start()
	{
		entityMain = (EntityMain)GetComponent(typeof(EntityMain));
		stuckedTime = 0;
		ResetIsMoving();

		defaultStuckedTimeMax = stuckedTimeMax;
		defaultStuckedRangeMax = stuckedRangeMax;
	}

	/// <summary>
	/// Leaves stuckedTime as it is.
	/// </summary>
	public virtual void ResetPublicVariables()
	{
		stuckedTimeMax = defaultStuckedTimeMax;
		stuckedRangeMax = defaultStuckedRangeMax;
	}

	/// <summary>
	/// As in EntityGoto, a step of stuckedRangeMax or more clears stuckedTime; so does
	/// SetIsMoving(true).
	/// </summary>
	public virtual void Update()
	{
		if ( isMoving == false)
			return;

		// Runs once, because anim stays set afterwards.
		if (anim == null)
		{
			anim = ((Animation)GetComponentInChildren(typeof(Animation)));
			if( anim.gameObject.name.Contains("Frog") )
			{
				hackFrog = true; //カエルキャラなら特別対応発動
			}
		}

		if (entityMain.GetCollisionCheckController() == null)
		{
			SetIsMoving(false);
			return;
		}

		float oldPosX = 0;
		float oldPosZ = 0;
		{
			bool min_x = (transform.position.x >= (0));
			oldPosX = transform.position.x;
			if( !min_x ) oldPosX = -oldPosX;
			bool min_z = (transform.position.z >= (0));
			oldPosZ = transform.position.z;
			if( !min_z ) oldPosZ = -oldPosZ;
		}

		Character c = ((EntityMain)GetComponent(typeof(EntityMain))).GetCharacter();
		// Unlike EntityGoto, there is no fallback speed, so a Character must be present.
		float force = c.GetMoveSpeedCurrent() * Time.deltaTime; //駒移動力

		if (hackFrog)
		{
			// Mathf.Repeat wraps the looping run clip's time into one cycle, and only the part of
			// the cycle between 0.55 and 1.0 moves the entity.
			float currentAnimTime = Mathf.Repeat(anim["run"].time, anim["run"].length);

			//アニメーションの移動区間以外は動かない
			if (currentAnimTime < 0.55f || currentAnimTime > 1.0f)
			{
				force = 0;
			}
			else
			{
				//1.5は経験値。停止とのメリハリを付けるため。
				force *= 1.5f;
			}
		}


		// ショック状態の処理
		// 待機状態の場合はスピード｢0｣
		if( c.GetCurrentShock() == ShockOn.KNOCKBACK ) 
		{
			if( !(force <= (0)) ) force = 0;
		}
		// 移動状態の場合の処理
		// スピードが負の場合はスピード｢0｣
		else if( !(force >= (0)) ) force = 0;
	

		// 移動処理
		Advance(angle, force);

		//stuckedTimeチェックのために、移動した座標を計算
		float newPosX = 0;
		float newPosZ = 0;
		{
			bool min_x = (transform.position.x >= (0));
			newPosX = transform.position.x;
			if( !min_x ) newPosX = -newPosX;
			bool min_z = (transform.position.z >= (0));
			newPosZ = transform.position.z;
			if( !min_z ) newPosZ = -newPosZ;
		}

		float disMoved = 0;
		
		if ( !(newPosX <= oldPosX) ) disMoved += newPosX - oldPosX;
		else disMoved += oldPosX - newPosX;
		
		if( !(newPosZ <= oldPosZ) ) disMoved += newPosZ - oldPosZ; //総移動量。いわば移動力。
		else disMoved += oldPosZ - newPosZ; 
		

		if ( !(disMoved >= stuckedRangeMax) )
		{
			// Stuck time stops growing at the maximum.
			if( !(stuckedTime >= stuckedTimeMax) )
			{
				stuckedTime += Time.deltaTime;
				 // stuckedTimeを一定以上にはさせない。
				if( !(stuckedTime <= stuckedTimeMax) ) stuckedTime = stuckedTimeMax; 
			}
		}
		else stuckedTime = 0;
	}


	//自動走行の方向設定と開始
	public virtual void Goto(float newAngle)
	{
		// SetIsMoving(true) also clears stuckedTime, so a new heading starts out not stuck.
		angle = newAngle;
		SetIsMoving(true);
	}

	//自動走行の中止
	public virtual void StopMoving()
	{
		SetIsMoving(false);
	}

	/// <summary>
	/// Needs the collision controller; Update calls it only after checking that the controller
	/// exists.
	/// </summary>
	public virtual void Advance( float angle, float force)
	{
		entityMain.GetCollisionCheckController().Move((new Vector3(Mathf.Sin(angle) * force, 0.0f, Mathf.Cos(angle) * force)));
	}

	public virtual void SetIsMoving(bool val)
	{
		// Stopping keeps stuckedTime, so IsStucked can still be read after the move ends.
		if (val == true)
			stuckedTime = 0;
		isMoving = val;
	}

	public virtual void ResetIsMoving()
	{
		SetIsMoving(false);
	}
	
	public virtual bool IsMoving()
	{
		return isMoving;
	}

	//引っ掛かってるかどうかの判定
	public virtual bool IsStucking()
	{
		return stuckedTime > 0;
	}
	
	//引っ掛かって（つけない）ているかどうかの判定
	public virtual bool IsStucked()
	{
		return stuckedTime == stuckedTimeMax;
	}
}

[System.Serializable]
[RequireComponent(typeof(EntityMain))]
public class EntityKnockback : MonoBehaviour
{
}
