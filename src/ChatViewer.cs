/*
 * Draws the Chat state every frame and shows the choice buttons, whose Choice(idx) forwards to
 * Chat.Choice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChatViewer : MonoBehaviour
{
    public Text TitleText;
    public Text ChatText;
    public GameObject SmallChoiceBase;
    public List<GameObject> SmallChoices;
    public GameObject BigChoiceBase;
    public List<GameObject> BigChoices;

    void Update()
    {
        if (TitleText)
            TitleText.text = Chat.NowTitle;
        ChatText.text = Chat.PlayingMessage;
    }

    public void OpenChoice(bool isBig, ChoiceInfo[] choiceInfos)
    {
        var Base = isBig ? BigChoiceBase : SmallChoiceBase;
        var choices = isBig ? BigChoices : SmallChoices;
        Base.SetActive(true);

        // All buttons of the chosen set are hidden, then one per ChoiceInfo is shown and labelled
        // through its child named Text, so choices must not outnumber the list.
        foreach (var c in choices)
        {
            c.SetActive(false);
        }

        for (int i = 0; i < choiceInfos.Length; i++)
        {
            choices[i].SetActive(true);
            choices[i].transform.Find("Text").GetComponent<Text>().text = choiceInfos[i].Name;
        }
        StartCoroutine(ChoiceRoutine(choices[0]));
    }

    private IEnumerator ChoiceRoutine(GameObject selected)
    {
        // Selection of the first button is deferred two frames past the buttons' activation.
        yield return null;
        yield return null;
        EventSystem.current.SetSelectedGameObject(selected);
    }

    public void Choice(int idx)
    {
        Chat.Choice(idx);
    }

}
