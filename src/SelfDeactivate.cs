/*
 * Counts elapsed frame time and, once it passes time, resets the count and deactivates this object
 * and its children.
 */
using System;
using UnityEngine;

[Serializable]
public class SelfDeactivate : MonoBehaviour
{
    public float time;
    private float activeTime;

    public virtual void Update()
    {
        this.activeTime += Time.deltaTime;
        if (!(this.activeTime <= this.time))
        {
            this.activeTime = 0;
            this.gameObject.SetActiveRecursively(false);
        }
    }
}
