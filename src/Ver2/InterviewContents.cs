/*
 * Shows an interview news item and applies the player's chosen answer to the team. `InitInternal`
 * clears the view and places the reporter's question. Below it goes either the answer buttons or
 * the result block, depending on `IsComplete`. `Answer` records the choice and rolls a reaction
 * for each athlete, changing their condition and filling the positive and negative lists. It then
 * publishes an `InterviewEvent` and rebuilds through `InitInternal`. `Data` is assigned only in
 * `InitInternal`, so `Answer` works only after the view has been initialised.
 */
using System.Collections.Generic;
using Syvovan.UI;
using UnityEngine;
namespace Ver2 {
public class InterviewContents : NewsContents {
     [System.NonSerialized]
     private InterviewNews Data;
     public GameObject AskPrefab;
     public GameObject AnswerPrefab;
     public GameObject ResultPrefab;
     public void Answer(int index) {
          this.Data.AnswerIndex = index;
          this.Data.IsComplete = true;
          List<Athlete> list = new List<Athlete>(Store.Global.Get<TeamInfo>(0).Athletes);
          // Answer type 4 skips every reaction roll: both lists stay as they are, but the event is
          // still published and the view still switches to the result.
          if (this.Data.Types[index] != 4) {
               foreach (Athlete item in list) {
                    // The gap between the answer's type and the athlete's own interview type picks
                    // the reaction tier; for example, answer type 2 and athlete type 3 give
                    // distance 1.
                    int distance = Mathf.Abs(this.Data.Types[index] - item.InterviewType);
                    if (distance == 0) {
                         // An exact match gives a 90% chance of a positive response and +30
                         // condition; the other 10% gives no response at all.
                         if (UnityEngine.Random.Range(0f, 1f) <= 0.9f) {
                              this.Data.Positive.Add(new InterviewResponse {
                                   Look = item.Look,
                                   NameKey = item.Name,
                                   Answer = UnityEngine.Random.Range(0, I18n.Info.Table.GetSize("news.interview.response.positive"))
                              });
                              item.AddCondition(30);
                         }
                         continue;
                    }
                    if (distance == 1) {
                         // A single roll is split three ways: up to 0.4 is positive (+15), 0.4 to
                         // 0.8 is negative (-15), and the last 20% gives no response.
                         float roll = UnityEngine.Random.Range(0f, 1f);
                         if (roll <= 0.4f) {
                              this.Data.Positive.Add(new InterviewResponse {
                                   Look = item.Look,
                                   NameKey = item.Name,
                                   Answer = UnityEngine.Random.Range(0, I18n.Info.Table.GetSize("news.interview.response.positive"))
                              });
                              item.AddCondition(15);
                         }
                         else if (roll <= 0.8f) {
                              this.Data.Negative.Add(new InterviewResponse {
                                   Look = item.Look,
                                   NameKey = item.Name,
                                   Answer = UnityEngine.Random.Range(0, I18n.Info.Table.GetSize("news.interview.response.negative"))
                              });
                              item.AddCondition(-15);
                         }
                         continue;
                    }
                    // A distance of 2 or more gives a 60% chance of a negative response with -30
                    // condition, and otherwise nothing.
                    if (!(UnityEngine.Random.Range(0f, 1f) <= 0.6f)) {
                         continue;
                    }
                    this.Data.Negative.Add(new InterviewResponse {
                         Look = item.Look,
                         NameKey = item.Name,
                         Answer = UnityEngine.Random.Range(0, I18n.Info.Table.GetSize("news.interview.response.negative"))
                    });
                    item.AddCondition(-30);
               }
          }
          // Published after every athlete has been rolled, so the counts cover only the responses
          // added by this answer.
          EventHandler.Publish(new InterviewEvent {
               PositiveCount = this.Data.Positive.Count,
               NegativeCount = this.Data.Negative.Count
          });
          // Rebuilding with IsComplete now true replaces the answer buttons with the result block.
          this.InitInternal(this.Data);
          this.TriggerFocus();
     }
     protected override void InitInternal(News news) {
          ObjectPool.ClearChild(base.transform);
          this.Data = news as InterviewNews;
          GameObject gameObject = GameObject.Instantiate<GameObject>(this.AskPrefab);
          gameObject.transform.SetParent(base.transform, worldPositionStays: false);
          gameObject.GetComponent<InterviewAsk>().Init(this.Data.Key, this.Data.ReporterIndex);
          // y is the negative height of the question block, so the next block is anchored directly
          // below it.
          float y = (0f - gameObject.GetComponent<RectTransform>().rect.height);
          if (this.Data.IsComplete) {
               this.InitResult(this.Data, y);
          }
          else {
               this.InitAsk(this.Data, y);
          }
     }

     private void InitResult(InterviewNews data, float y) {
          GameObject gameObject = GameObject.Instantiate<GameObject>(this.ResultPrefab);
          gameObject.transform.SetParent(base.transform, worldPositionStays: false);
          gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x, y);
          gameObject.GetComponent<InterviewResult>().Init(data);
          // Each response row takes 26 units, counted for the longer of the two lists, plus 45 of
          // padding. For example, with a question 60 high, 3 positive and 1 negative: y = -60 - 78
          // - 45 = -183, and the height becomes 183.
          y -= Mathf.Max(data.Positive.Count, data.Negative.Count) * 26;
          y -= 45f;
          base.GetComponent<RectTransform>().sizeDelta = new Vector2(base.GetComponent<RectTransform>().sizeDelta.x, 0f - y);
     }

     private void InitAsk(InterviewNews data, float y) {
          GameObject gameObject = GameObject.Instantiate<GameObject>(this.AnswerPrefab);
          gameObject.transform.SetParent(base.transform, worldPositionStays: false);
          gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x, y);
          // Passing this lets the answer widget call Answer back with the chosen index.
          gameObject.GetComponent<InterviewAnswer>().Init(this, data.Key);
     }
}
}
