/*
 * Cycles the renderer's main texture through textures, moving one entry each time more than
 * textureTime seconds pass and wrapping to the first. Start gives the renderer its own copy of
 * material, so the swaps leave the shared asset alone.
 */
using System;
using UnityEngine;

[Serializable]
public class PosbiTransformkanoneScript : MonoBehaviour
{
	public Texture[] textures;

	public Material material;

	public float textureTime;

	private int textureIndex;

	private float textureTimer;

	public virtual void Start()
	{
		renderer.material = new Material(material);
	}

	public virtual void Update()
	{
		textureTimer += Time.deltaTime;
		if (!(textureTimer <= textureTime))
		{
			textureTimer = 0f;
			textureIndex++;
			if (textureIndex >= textures.Length)
			{
				textureIndex = 0;
			}
			renderer.material.mainTexture = textures[textureIndex];
		}
	}
}
