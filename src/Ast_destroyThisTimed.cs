/*
 * Destroys the object destroyTime seconds after Start runs, which is five seconds by default.
 */
using System;
using UnityEngine;

[Serializable]
public class Ast_destroyThisTimed : MonoBehaviour
{
	public Ast_destroyThisTimed()
	{
		this.destroyTime = 5f;
	}

	public virtual void Start()
	{
		UnityEngine.Object.Destroy(gameObject, this.destroyTime);
	}

	public virtual void Update()
	{
	}

	public float destroyTime;
}
