/*
 * After other updates each frame, moves this object to a pixel offset looked up by the target
 * renderer's current sprite. The x offset is mirrored when the target is flipped, and unknown
 * sprites give zero. With FitOrder set, it draws one layer above the target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GunnerFrame
{
	public Sprite Down;

	public Vector2Int Offset;
}
public class GunnerView : MonoBehaviour
{
	public SpriteRenderer Target;

	public List<GunnerFrame> Frames;

	public bool FitOrder;

	public void LateUpdate()
	{
		Vector2Int vector2Int = Frames.Find((GunnerFrame f) => f.Down == Target.sprite)?.Offset ?? Vector2Int.zero;
		if (Target.flipX)
		{
			vector2Int.x *= -1;
		}
		base.transform.localPosition = new Vector3(vector2Int.x, vector2Int.y, 0f);
		if (FitOrder)
		{
			GetComponent<SpriteRenderer>().sortingOrder = Target.sortingOrder + 1;
		}
	}
}
