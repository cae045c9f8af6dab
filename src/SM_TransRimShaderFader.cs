/*
 * Fades a material's rim strength each frame by lowering its "_AllPower" float linearly from
 * startStr to below zero.
 */
using UnityEngine;
using System;

[Serializable]
public class SM_TransRimShaderFader : MonoBehaviour {
  public float startStr;
  public float speed;
  private float timeGoes;
  private float currStr;
  public SM_TransRimShaderFader () {startStr= 2;
    speed= 3;
}
  public virtual void Update () {
    // The fall rate is speed times startStr, so the defaults 3 and 2 reach zero after a third of a
    // second.
    timeGoes+= Time.deltaTime * (speed * startStr);
    currStr= startStr - timeGoes;
    renderer.material.SetFloat("_AllPower", currStr);
}
}
