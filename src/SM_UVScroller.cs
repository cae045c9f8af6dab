/*
 * Scrolls the main texture of one material slot, with an offset on each axis that grows by its own
 * speed per second.
 */
using UnityEngine;
using System;

[Serializable]
public class SM_UVScroller : MonoBehaviour {
  public int targetMaterialSlot;
  public float speedY;
  public float speedX;
  private float timeWentX;
  private float timeWentY;
  public SM_UVScroller () {speedY= 0.5f;
}
  public virtual void Start () {
}
  public virtual void Update () {
    timeWentY+= Time.deltaTime * speedY;
    timeWentX+= Time.deltaTime * speedX;
    // targetMaterialSlot must index an existing material on the renderer.
    renderer.materials[targetMaterialSlot].SetTextureOffset("_MainTex", new Vector2(timeWentX, timeWentY));
}
}
