using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Random 생성기
/// </summary>
public class CloudGenerator : MonoBehaviour
{
    /// <summary>
    /// 생성할 오브젝트 prefab
    /// </summary>
    public GameObject CloudPrefab;

    /// <summary>
    /// 가능한 구름 이미지 리스트
    /// </summary>
    public List<Sprite> CloudImages;

    /// <summary>
    /// 구름 최소 이동속도, 최대 이동속도
    /// </summary>
    public RangeInfo CloudSpeed;

    /// <summary>
    /// 구름 생성 최소 높이, 생성 최대높이
    /// </summary>
    public RangeInfo CloudY;

    /// <summary>
    /// 구름 최소 생성시간, 생성 최대시간
    /// </summary>
    public RangeInfo CloudGen;

    /// <summary>
    /// 구름 x 시작좌표
    /// </summary>
    public float CloudStartX;

    /// <summary>
    /// 구름 x 끝좌표
    /// </summary>
    public float CloudEndX;
    
    protected virtual void Start()
    {
        StartCoroutine(CloudRoutine());
    }

    private IEnumerator CloudRoutine()
    {
        // Runs for the life of the object; each cloud gets its own move routine.
        while (true)
        {
            yield return new WaitForSeconds(CloudGen.RandomFloat());
            GameObject clone = Instantiate(CloudPrefab);
            clone.GetComponent<SpriteRenderer>().sprite = CloudImages.RandomSelect(new UnityRandom());
            clone.transform.SetParent(transform, false);
            // The height is drawn with RandomInt, so clouds sit only at whole-number heights.
            clone.transform.localPosition = new Vector2(CloudStartX, CloudY.RandomInt());
            StartCoroutine(CloudMove(clone.transform, CloudSpeed.RandomFloat()));
        }
    }

    private IEnumerator CloudMove(Transform cloud,float speed)
    {
        // Clouds move left and are destroyed once they pass CloudEndX. This needs CloudStartX
        // greater than CloudEndX.
        while (cloud.localPosition.x > CloudEndX)
        {
            // Translate works in local space by default, matching the localPosition check above.
            cloud.Translate(-speed * Time.deltaTime, 0, 0);
            yield return null;
        }

        Destroy(cloud.gameObject);
    }
}
