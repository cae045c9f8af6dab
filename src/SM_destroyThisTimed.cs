/*
 * Destroys its own game object destroyTime seconds after Start runs, 5 by default.
 */
using UnityEngine;
using System;

[Serializable]
public class SM_destroyThisTimed : MonoBehaviour {
  public float destroyTime;
  public SM_destroyThisTimed () {destroyTime= 5;
}
  public virtual void Start () {
    Destroy(gameObject, destroyTime);
}
  public virtual void Update () {
}
}
