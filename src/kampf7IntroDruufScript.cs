/*
 * When local x falls below 20 while its constant force is on, switches that force off and zeroes
 * both velocities.
 */
using UnityEngine;

[System.Serializable]
public class kampf7IntroDruufScript : MonoBehaviour
{
    public virtual void Update() {
        if(transform.localPosition.x < 20 && constantForce.enabled) {
            constantForce.enabled = false;
            rigidbody.velocity = new Vector3(0,0,0);
            rigidbody.angularVelocity = new Vector3(0,0,0);
        }
    }

}
