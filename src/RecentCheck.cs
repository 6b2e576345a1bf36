/*
 * Every frame, shows this object only when there is a save to load. In Continue mode, the file
 * named by RecentPlaying must exist in persistent data; otherwise, at least one .tfm file must
 * exist there.
 */
using System.IO;
using UnityEngine;

public class RecentCheck : MonoBehaviour
{
    public bool IsContinue;
    void Update()
    {
        if (IsContinue)
        {
            var name = PlayerPrefs.GetString("RecentPlaying", "");
            if (null == name)
            {
                gameObject.SetActive(false);
                return;
            }

            var RecentPath = Path.Combine(Application.persistentDataPath, name);
            gameObject.SetActive(File.Exists(RecentPath));
        }
        else
        {
            gameObject.SetActive(Directory.GetFiles(Application.persistentDataPath, "*.tfm").Length > 0);
        }
    }
}
