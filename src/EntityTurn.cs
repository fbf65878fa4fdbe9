/*
 * Rotates the entity's Character child about the vertical axis, either at once or interpolated
 * over several frames. turn records the start and target yaw, plus a duration in proportion to the
 * angle at fullTurnTime seconds per 180 degrees. LateUpdate advances the timer and writes the
 * interpolated yaw; on reaching the end it writes the target and resets the timer to the -1
 * sentinel. turnFromPos turns toward a point on the XZ plane.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
[RequireComponent(typeof(EntityMain))]
public class EntityTurn : MonoBehaviour
{
    public float fullTurnTime = 0.5f;

    private int TIME_OFF = -1;

    EntityMain entityMain;

    Transform character;

    float prevAngle;
    float nextAngle;
    float timeCurrent;
    float timeEnd;

    public virtual void Start()
    {
        entityMain = (EntityMain)this.GetComponent(typeof(EntityMain));

        character = transform.Find("EntityCommonAtts/Character");
        prevAngle = character.transform.rotation.eulerAngles.y;
        nextAngle = prevAngle;

        timeCurrent = TIME_OFF;
        timeEnd = 0;
    }

    public virtual void LateUpdate()
    {
        if (!TurningIsOn())
            return;

        timeCurrent += Time.deltaTime;

        object angle;

        if (timeCurrent < timeEnd)
        {
            // Linear blend: prev 0, next 90, timeEnd 0.25 and timeCurrent 0.1 give 36 degrees.
            angle = prevAngle + (((nextAngle - prevAngle) * timeCurrent) / timeEnd);
        }
        else
        {
            timeCurrent = TIME_OFF;
            angle = nextAngle;
        }

        Quaternion rot = character.transform.rotation;
        Vector3 euler = rot.eulerAngles;
        euler.y = RuntimeServices.UnboxSingle(angle);
        rot.eulerAngles = euler;
        character.transform.rotation = rot;
    }

    public virtual void turnFromPos(float posX, float posZ, bool forced)
    {
        // Yaw is measured from +Z toward +X, so a point straight along +X gives 90 degrees after
        // conversion.
        float angle = Mathf.Atan2(posX - transform.position.x, posZ - transform.position.z);
        angle = (angle * 180) / (float)(Math.PI); 
        turn(angle, forced);
    }

    public virtual void turn(float newNextAngle, bool forced)
    {
        if (character.transform.rotation.eulerAngles.y == newNextAngle)
            return;

        if (forced)
        {
            // Cancels any running interpolation, so LateUpdate does not overwrite the snap.
            timeCurrent = TIME_OFF;

            Quaternion rot = character.transform.rotation;
            Vector3 euler = rot.eulerAngles;
            euler.y = newNextAngle;
            rot.eulerAngles = euler;
            character.transform.rotation = rot;
        }
        else
        {
            prevAngle = character.transform.rotation.eulerAngles.y;
            nextAngle = newNextAngle;

            var delta = nextAngle - prevAngle;
            // Picks the short way round: prev 350 and target 10 give delta -340, so next becomes
            // 370, a 20 degree turn.
            if (delta > 180)
                nextAngle -= 360;
            else if (delta < -180)
                nextAngle += 360;

            var turnAngle = nextAngle - prevAngle;
            if (turnAngle < 0)
                turnAngle = -turnAngle;

            // With fullTurnTime 0.5, a 90 degree turn takes 0.25 seconds.
            timeEnd = (fullTurnTime * turnAngle) / 180;
            timeCurrent = 0;
        }
    }

    public virtual bool TurningIsOn()
    {
        return (timeCurrent != TIME_OFF);
    }

    public virtual float GetTurningAngle()
    {
        return character.transform.rotation.eulerAngles.y;
    }

    public virtual float GetTurningAngleNext()
    {
        return nextAngle;
    }

    public virtual void Main()
    {
    }
}
