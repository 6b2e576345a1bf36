/*
 * Creates one slot per new champion name, initialising each slot before it is parented under
 * Container.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Ver2 {
public class PatchNewChampion : MonoBehaviour
{
    public Transform Container;
    public GameObject SlotPrefab;

    public void Init(List<string> champs) {
        foreach (var item in champs) {
            var slot = GameObject.Instantiate(SlotPrefab);
            slot.GetComponent<PatchNewChampionSlot>().Init(item);
            slot.transform.SetParent(Container, false);
        }
    }
}
}
