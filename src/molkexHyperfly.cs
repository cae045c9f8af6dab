using UnityEngine;
using System;

[Serializable]
public class molkexHyperfly : MonoBehaviour {
  public virtual void Update () {Vector3 pos= transform.position;
    pos.y+= (Time.deltaTime * 10);
    transform.position= pos;
}
}
