/*
 * Empty component; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class HistoryPerfTab : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
