/*
 * On start, plays one clip picked at random from animList at a random speed between minSpeed and
 * maxSpeed.
 */
using UnityEngine;
using System;

[Serializable]
public class SM_animRandomizer : MonoBehaviour {
  public AnimationClip[] animList;
  public AnimationClip actualAnim;
  public float minSpeed;
  public float maxSpeed;
  public SM_animRandomizer () {
    minSpeed= 0.7f;
    maxSpeed= 1.5f;
}
  public virtual void Start () {
    // Integer Range excludes Length, which gives a valid index only when animList is not empty.
    float a= Mathf.Round(UnityEngine.Random.Range(0, animList.Length));
    actualAnim= animList[(int)a];
    animation.Play(actualAnim.name);
    animation[actualAnim.name].speed= UnityEngine.Random.Range(minSpeed, maxSpeed);
}
}
