/*
 * Builds the interview outcome from an InterviewNews. It shows the chosen answer and adds one
 * response slot per positive and negative reaction under the matching container. When both lists
 * are empty, only NoResponse is shown. When just one list is empty, that side gets a single
 * placeholder slot with its "none" key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ver2;

public class InterviewResult : MonoBehaviour
{
    public I18nLabel Answer;
    public GameObject Positive;
    public GameObject Negative;
    public GameObject NoResponse;
    public GameObject ResponseSlot;
    public GameObject NoResponseSlot;

    public void Init(InterviewNews news)
    {
        // The answer parameter reuses the same select key and index that were shown when
        // answering.
        Answer.SetBuildParam(new Dictionary<string, string>{
            { "answer", $"news.interview.{news.Key}.select[{news.AnswerIndex}]" },
        });
        // Returning early leaves both containers hidden and creates no slots.
        if (news.Positive.Count == 0 && news.Negative.Count == 0)
        {
            Positive.SetActive(false);
            Negative.SetActive(false);
            NoResponse.SetActive(true);
            return;
        }

        Positive.SetActive(true);
        Negative.SetActive(true);
        foreach (var response in news.Positive)
        {
            var resultObj = Instantiate(ResponseSlot);
            resultObj.GetComponent<InterviewResponseSlot>().Init(true, response);
            // SetParent with false keeps the prefab's local layout rather than its world position.
            resultObj.transform.SetParent(Positive.transform, false);
        }
        // A side with no reactions gets one placeholder slot, so it never appears blank.
        if (news.Positive.Count == 0)
        {
            var resultObj = Instantiate(NoResponseSlot);
            resultObj.transform.SetParent(Positive.transform, false);
            resultObj.GetComponent<I18nLabel>().text = "news.interview.positive_none";
        }
        foreach (var response in news.Negative)
        {
            var resultObj = Instantiate(ResponseSlot);
            resultObj.GetComponent<InterviewResponseSlot>().Init(false, response);
            resultObj.transform.SetParent(Negative.transform, false);
        }
        if (news.Negative.Count == 0)
        {
            var resultObj = Instantiate(NoResponseSlot);
            resultObj.transform.SetParent(Negative.transform, false);
            resultObj.GetComponent<I18nLabel>().text = "news.interview.negative_none";
        }
        // NoResponse is hidden only after both sides have been filled.
        NoResponse.SetActive(false);
    }
}
