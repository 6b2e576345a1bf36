/*
 * Passes hair and body sprite data to the SpriteRenderer's material so its shader can place hair
 * over the animated body. Start picks a hair index: from today's coach data when Team is 0, and
 * from that team's info otherwise. SetHair sends the hair texture with its normalized rect and
 * keeps the texture size. Each frame, LateUpdate then sends the current sprite's rect and its
 * configured offset and rotation.
 */
using UnityEngine;

namespace Syvovan
{
	public class CoachHairMover : MonoBehaviour
	{
		public HairConfig Hair;
		public HairPosConfig Config;
		public int Team;
		private float HairWidth = 64f;
		private float HairHeight = 64f;

		void Start()
		{
			if (Team == 0)
			{
				SetHair(Store.Global.Get<TodayData>().CoachHair);
			}
			else
			{
				SetHair(Store.Global.Get<TeamInfo>(Team).Hair);
			}
		}

		void SetHair(int hairIndex)
		{
			Sprite spr = Hair.Hairs[hairIndex];
			Material mat = GetComponent<SpriteRenderer>().material;
			Rect rect = spr.rect;
			int textureWidth = spr.texture.width;
			int textureHeight = spr.texture.height;
			HairWidth = textureWidth;
			HairHeight = textureHeight;
			mat.SetTexture("_HairTexture", spr.texture);
			mat.SetVector("_HairRect", new Vector4(rect.xMin / textureWidth, rect.yMin / textureHeight, rect.xMax / textureWidth, rect.yMax / textureHeight));
		}

		void LateUpdate()
		{
			SpriteRenderer spr = GetComponent<SpriteRenderer>();
			Rect rect = spr.sprite.rect;
			int textureWidth = spr.sprite.texture.width;
			int textureHeight = spr.sprite.texture.height;
			Material mat = spr.material;
			Vector2Int offset = Config.GetPosition(spr.sprite).Offset;
			var rotation = Config.GetPosition(spr.sprite).Rotation;
			// A 90 degree pose gets an extra fixed shift of 7 pixels in x and 16 in y before
			// normalizing.
			if (rotation == 90f)
			{
				offset.y += 16;
				offset.x += 7;
			}
			// Pixel offset divided by the hair texture size; offset (8, 16) on a 64 × 64 texture
			// gives (0.125, 0.25), which is sent negated.
			Vector2 v = new Vector2(offset.x / HairWidth, offset.y / HairHeight);
			mat.SetVector("_SpriteRect", new Vector4(rect.xMin / textureWidth, rect.yMin / textureHeight, rect.xMax / textureWidth, rect.yMax / textureHeight));
			mat.SetFloat("_HairOffX", -v.x);
			mat.SetFloat("_HairOffY", -v.y);
			mat.SetFloat("_HairRotation", -rotation * Mathf.Deg2Rad);
		}
	}
}
