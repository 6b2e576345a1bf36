/*
 * Builds the kill feed: once Init subscribes to KillLogEvent on the game view, each event spawns a
 * MatchKillLog as the first child of this container, so the newest entry is on top. Clear destroys
 * entries still alive; entries that already faded out and destroyed themselves fail the Unity null
 * check and are skipped.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MatchKillLogList : MonoBehaviour
{
    public GameObject KillLogPrefab;

    readonly List<GameObject> Logs = new List<GameObject>();

    GameView View;
    public void Init(GameView view)
    {
        Logs.Clear();
        View = view;

        View.Subscribe<KillLogEvent>(OnKillLog);
    }

    void OnKillLog(KillLogEvent context)
    {
        var log = Instantiate(KillLogPrefab);
        log.transform.SetParent(transform, false);
        log.transform.SetAsFirstSibling();
        log.GetComponent<MatchKillLog>().Init(context.KillerTeam, context.KillerChamp, context.KilledChamp);
        Logs.Add(log);
    }
    
    public void Clear()
    {
        foreach(var o in Logs)
        {
            if(o)
            {
                Destroy(o);
            }
        }
        Logs.Clear();
    }



}
