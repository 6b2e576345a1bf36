/*
 * Shows one ban position in three looks. Off gives the empty state with the large marker, and
 * OnTurn reveals the empty slot when that ban is due. Init shows the banned champion's face and
 * name with the small marker.
 */
using UnityEngine;
using UnityEngine.UI;

//밴 정보를 표시
public class BanSlot : MonoBehaviour
{
    public Image Face;			//ban한 얼굴
    public I18nLabel Name;		//ban한 이름
    public GameObject Slot;

    public GameObject BanLarge;
    public GameObject BanSmall;

    //밴 안된 상태 초기화
    public void Off()
    {
        BanLarge.SetActive(true);
        BanSmall.SetActive(false);
        Face.gameObject.SetActive(false);
        Name.gameObject.SetActive(false);
        Slot.SetActive(false);
    }

    //밴할 차례(빈 슬롯 표시)
    public void OnTurn()
    {
        Slot.SetActive(true);
    }

    //밴처리
    public void Init(EntityViewInfo champion)
    {
        Face.gameObject.SetActive(true);
        Name.gameObject.SetActive(true);
        Face.sprite = champion.ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        // The label holds a localization key built from the lowercased champion name.
        Name.text = "champion." + champion.Name.ToLower();
        Slot.SetActive(false);
        BanLarge.SetActive(false);
        BanSmall.SetActive(true);
    }
}
