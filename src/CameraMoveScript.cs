/*
 * Moves the object and the main camera's orthographic size through a queue of up to ten
 * destinations, one after another. setDestination adds entries, and Update interpolates toward
 * slot 0. When a move finishes, Update shifts the queue forward one slot. An empty slot is marked
 * by Vector3.zero, so the origin itself cannot be queued as a target.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraMoveScript : MonoBehaviour
{
	public virtual void Start()
	{
		// setDestination may already have built the arrays by calling Start early. Returning here
		// keeps Unity's own later Start call from wiping that queue.
		if (this.destinations != null)
		{
			return;
		}
		this.position = transform.position;
		this.currentSize = Camera.mainCamera.orthographicSize;
		this.destinations = new Vector3[10];
		this.size = new float[10];
		this.speed = new float[10];
		for (int i = 0; i < this.destinations.Length; i++)
		{
			this.destinations[i] = Vector3.zero;
		}
	}

	public virtual void setDestination(Vector3 d, float newSize, float newSpeed)
	{
		if (this.destinations == null)
		{
			this.Start();
		}
		for (int i = 0; i < this.destinations.Length; i++)
		{
			// The destination is placed in the first empty slot. Entries are kept packed from
			// index 0, because Update only ever moves toward slot 0.
			if (this.destinations[i] == Vector3.zero)
			{
				this.destinations[i] = d;
				this.size[i] = newSize;
				this.speed[i] = newSpeed;
				return;
			}
		}
		// When all ten slots are full, the newest request overwrites the last slot, and that
		// earlier entry is lost.
		this.destinations[this.destinations.Length - 1] = d;
		this.size[this.destinations.Length - 1] = newSize;
		this.speed[this.destinations.Length - 1] = newSpeed;
	}

	public virtual void Update()
	{
		if (this.destinations[0] != Vector3.zero)
		{
			// deltaTime is 0 only at the start of a move, so the starting position and size are
			// captured once and then held fixed for the whole move.
			if (this.deltaTime == 0f)
			{
				this.position = transform.position;
				this.currentSize = Camera.mainCamera.orthographicSize;
			}
			// speed is the fraction of the move completed per second. For example, speed 0.5 makes
			// the move take 2 seconds.
			this.deltaTime = this.deltaTime + Time.deltaTime * this.speed[0];
			transform.position = Vector3.Lerp(this.position, this.destinations[0], this.deltaTime);
			Camera.mainCamera.orthographicSize = this.currentSize - (this.currentSize - this.size[0]) * this.deltaTime;
			if (this.deltaTime >= 1f)
			{
				this.deltaTime = 0f;
				this.position = this.destinations[0];
				Camera.mainCamera.orthographicSize = this.size[0];
				// This shifts every entry down one slot, and the last slot is then marked empty.
				// As a result, the next Update begins the following queued move.
				for (int i = 1; i < this.destinations.Length; i++)
				{
					this.destinations[i - 1] = this.destinations[i];
					this.size[i - 1] = this.size[i];
					this.speed[i - 1] = this.speed[i];
				}
				this.destinations[this.destinations.Length - 1] = Vector3.zero;
			}
		}
	}

	private Vector3 position;

	private float currentSize;

	private Vector3[] destinations;

	private float[] size;

	private float[] speed;

	private float deltaTime;
}
