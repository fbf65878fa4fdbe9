/*
 * Scrolls the renderer's main texture offset each frame by incX and incY per second, starting from
 * the material's original offset. For example, incY 0.21 shifts the offset by 0.21 after one
 * second.
 */
using System;
using UnityEngine;

[Serializable]
public class UVAnimatorLiquid : MonoBehaviour {
     public float incX;
     public float incY = 0.21f;
     public bool animate = true;
     float offX;
     float offY;
     
     public virtual void Start () {
          offX = renderer.material.mainTextureOffset.x;
          offY = renderer.material.mainTextureOffset.y;
     }
     
     public virtual void Update () {
          offX += incX * Time.deltaTime;
          offY += incY * Time.deltaTime;
          renderer.material.mainTextureOffset = new Vector2(offX, offY);
     }
}
