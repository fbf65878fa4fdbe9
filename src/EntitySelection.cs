/*
 * Highlights an entity for as long as TurnOn keeps being called each frame. With a shader name
 * set, every skinned and plain mesh renderer under the animator gets the selection shader, and its
 * old shader is kept for TurnOff to restore. With an empty name, a halo's tint alpha fades in and
 * out instead, driven by shineTime in LateUpdate. Portal entities can also show and hide a portal
 * tag.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
[RequireComponent(typeof(EntityMain))]
public class EntitySelection : MonoBehaviour
{
    public bool showPortalTip;

    public string selectionShader = "EnemySelectionShader";

    [global::System.NonSerialized]
    static float shineDuration = 0.2f;

    /// <summary>
    /// Old shaders, pushed in step with the renderers in shaders, so the same index pairs them on
    /// restore.
    /// </summary>
    Array lastShaders;
    bool selected;

    EntityMain entityMain;

    bool isOn;

    bool isOnTwoTimes;
    float shineTime;

    Color color;

    GameObject halo;

    Array shaders;
    Array materiales;

    public virtual void Start()
    {
        // An empty shader name selects the halo path; halo is only looked up here, so otherwise it
        // stays null and setColor skips it.
        if (selectionShader == string.Empty)
        {
            halo = transform.Find("EntityCommonAtts/Selection/Halo").gameObject;
            if (this.GetComponent<EntityMain>().entityType != EntityTypes.TYPE_PLAYER)
                ((MeshRenderer)halo.GetComponent(typeof(MeshRenderer))).enabled = true;
        }

        lastShaders = new Array();
        color = new Color(1, 1, 1, 0);

        setColor(0);

        shaders = new Array();
        materiales = new Array();
        selected = false;

        shineTime = 0;

        TurnOff();
    }

    public virtual void LateUpdate()
    {
        if (isOn)
        {
            // shineTime climbs and clamps at shineDuration; 0.15 plus a 0.1 frame gives 0.25,
            // which is clamped to 0.2.
            if (shineTime < shineDuration)
            {
                shineTime += Time.deltaTime;
                if (shineTime > shineDuration)
                    shineTime = shineDuration;
            }

            // TurnOn sets isOnTwoTimes; if no TurnOn came since the last LateUpdate, it is already
            // false and the highlight switches off.
            if (isOnTwoTimes)
                isOnTwoTimes = false;
            else
                TurnOff();
        }
        else
        {
            if (shineTime > 0)
            {
                shineTime -= Time.deltaTime;
                if (shineTime < 0)
                    shineTime = 0;
            }
        }

        if (selectionShader == string.Empty)
            setColor(shineTime / shineDuration);
    }

    public virtual void TurnOn()
    {
        // selected stops a second swap, which would otherwise record the selection shader as the
        // old one.
        if (!selected && selectionShader != string.Empty)
        {
            selected = true;

            // Needs a CharacterAnimator on this object; renderers are gathered from the children
            // of its animator transform.
            Transform animator = this.GetComponent<CharacterAnimator>().GetAnimator();

            Array componentsInChildren;
            componentsInChildren = (Array)animator.GetComponentsInChildren(typeof(SkinnedMeshRenderer));

            foreach (SkinnedMeshRenderer smr in componentsInChildren)
            {
                lastShaders.Push(smr.material.shader);
                // The shader is looked up under the DALBENIA folder by the name set in
                // selectionShader.
                smr.material.shader = Shader.Find("DALBENIA/" + selectionShader);
                shaders.Push(smr);
            }

            componentsInChildren = (Array)animator.GetComponentsInChildren(typeof(MeshRenderer));

            foreach (MeshRenderer mr in componentsInChildren)
            {
                lastShaders.Push(mr.material.shader);
                mr.material.shader = Shader.Find("DALBENIA/" + selectionShader);
                shaders.Push(mr);
            }
        }

        isOn = true;

        isOnTwoTimes = true;

        if (showPortalTip)
        {
            NeutralPortalBehaviour portal = (NeutralPortalBehaviour)this.GetComponent(typeof(NeutralPortalBehaviour));
            if (portal!=null)
            {
                UPortalTag.Show(gameObject, portal.goToPlace.world, portal.goToPlace.level);
            }
        }
    }

    public virtual void TurnOff()
    {
        // Restores by walking the renderers in push order with a parallel index, then clears both
        // lists so the next TurnOn starts fresh.
        if (selectionShader != string.Empty && shaders.length > 0)
        {
            int i = 0;
            foreach (Renderer rend in shaders)
            {
                Material m = rend.material;
                m.shader = (Shader)lastShaders[i++];
            }

            shaders.Clear();
            lastShaders.Clear();

            selected = false;
        }

        isOn = false;

        if (showPortalTip)
        {
            NeutralPortalBehaviour portal = (NeutralPortalBehaviour)this.GetComponent(typeof(NeutralPortalBehaviour));
            if (portal != null)
            {
                UPortalTag.Hide();
            }
        }
    }

    public virtual void setColor(float alpha)
    {
        color.a = alpha;
        // The player's own halo is never tinted.
        if (halo != null && this.gameObject != PlayerController.getPlayer())
            halo.renderer.material.SetColor("_TintColor", color);
    }

    public virtual void Main()
    {
    }
}
