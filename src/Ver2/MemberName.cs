/*
 * A name tag that follows an athlete in the gaming house. Each frame it converts the athlete's
 * world position to a canvas-anchored position, and it deactivates itself once the athlete's
 * sprite is hidden.
 */
using UnityEngine;

namespace Ver2
{
    public class MemberName : MonoBehaviour
    {
        private Transform Member;

        public void Init(GamingHouseAthlete athlete, string name)
        {
            Member = athlete.transform;
            // Moving to first sibling draws the tag behind later UI siblings.
            GetComponent<RectTransform>().SetAsFirstSibling();
            GetComponent<UnityEngine.UI.Text>().text = name;
        }

        public void Update()
        {
            // Deactivating the object also stops Update, so the tag stays off until something
            // reactivates it.
            if(!Member.GetComponent<SpriteRenderer>().enabled)
            {
                gameObject.SetActive(false);
                return;
            }

            var rectTrans = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>();
            var glo = new Vector3(Member.position.x, Member.position.y);
            // The anchor point sits 15 world units below the athlete's position.
            glo.y -= 15;
            var local = Camera.main.WorldToViewportPoint(glo);
            // Viewport 0 to 1 is mapped to canvas coordinates centred at 0; a viewport x of 0.5
            // gives 0 and 1 gives half the canvas width.
            var screen = new Vector2(local.x * rectTrans.sizeDelta.x - rectTrans.sizeDelta.x * 0.5f, local.y * rectTrans.sizeDelta.y - rectTrans.sizeDelta.y * 0.5f);
            GetComponent<RectTransform>().anchoredPosition = screen;
        }
    }
}
