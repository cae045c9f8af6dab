/*
 * Fades the material's _TintColor alpha down from beginTintAlpha by fadeSpeed per second, keeping
 * RGB white.
 */
using UnityEngine;
using System;

[Serializable]
public class SM_materialAlphaFader : MonoBehaviour {
  public float fadeSpeed;
  public float beginTintAlpha;
  public SM_materialAlphaFader () {
    fadeSpeed= 1f;
    beginTintAlpha= 0.5f;
}
  public virtual void Start () {
}
  public virtual void Update () {
    // With the defaults, alpha hits zero after half a second and keeps falling below zero.
    beginTintAlpha-= Time.deltaTime * fadeSpeed;
    renderer.material.SetColor("_TintColor", new Color(1, 1, 1, beginTintAlpha));
}
}
