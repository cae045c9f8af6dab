using System;
using UnityEngine;

[Serializable]
public class Ast_GetRandomTexture : MonoBehaviour
{
	public virtual void Awake()
	{
		// Picks an index from 0 to length-1; an empty array throws.
		this.rndNr = UnityEngine.Random.Range(0, this.textures.Length);
		renderer.material.mainTexture = this.textures[(int)this.rndNr];
	}

	public virtual void Update()
	{
	}

	public Texture[] textures;

	private float rndNr;
}
