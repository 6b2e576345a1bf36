/*
 * Name label that follows a member on screen every frame. It hides while the member is inactive
 * and destroys itself once the member is gone, and coach names use a highlight colour.
 */
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
	public class LockerRoomName : MonoBehaviour
	{
		public UILayoutConfig Layout;

		private Transform Member;

		public void Init(Transform athlete, string name, bool isCoach)
		{
			Member = athlete;
			// As the first sibling it draws before, and so under, the other children of its
			// parent.
			GetComponent<RectTransform>().SetAsFirstSibling();
			GetComponent<Text>().text = name;
			if (isCoach)
			{
				GetComponent<Text>().color = Layout.GetColor("MainSelectedYellow");
			}
		}

		public void Update()
		{
			if (!Member)
			{
				Object.Destroy(base.gameObject);
				return;
			}
			GetComponent<Text>().enabled = Member.gameObject.activeSelf;
			RectTransform component = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>();
			Vector3 vector = new Vector3(Member.position.x, Member.position.y);
			// The label sits 15 world units below the member's position.
			vector.y -= 15f;
			Vector2 vector2 = Camera.main.WorldToViewportPoint(vector);
			// Viewport 0..1 is mapped to canvas coordinates centred on zero; on a 1920-wide
			// canvas, viewport x 0.75 gives 1440 - 960 = 480.
			Vector2 anchoredPosition = new Vector2(vector2.x * component.sizeDelta.x - component.sizeDelta.x * 0.5f, vector2.y * component.sizeDelta.y - component.sizeDelta.y * 0.5f);
			GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
		}
	}
}
