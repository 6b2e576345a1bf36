/*
 * Shows a scrim's score and per-champion slots, either for a stored ScrimStat or for a newly
 * simulated game. The stored path fills the slots and score and leaves closing available. The live
 * path builds a Game with random athlete stats and starts GameRunner. ViewRoutine then consumes
 * the frame queue at a paced rate, feeding events to the slots and counting kills into the score.
 * At the last frame it stores and saves a new ScrimStat, and re-enables closing. Closing calls the
 * list's Rerender.
 */
using Syvovan.UI;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class ScrimResultUI : PopupWindow
    {
        public Config Config;

        public UILayoutConfig LayoutConfig;

        public Text Score;

        public GameObject CloseButton;

        public List<ScrimResultSlot> BlueSlots;

        public List<ScrimResultSlot> RedSlots;

        public GameObject ProgressDesc;

        public GameObject Gauge;

        public RectTransform Bar;

        public ScrimListUI ListUI;

        /// <summary>
        /// Running tallies shown by UpdateUI, either copied from a record or counted from kill
        /// events.
        /// </summary>
        int BlueScore;
        int RedScore;

        public void Open(ScrimStat stat)
        {
            BlueScore = stat.BlueScore;
            RedScore = stat.RedScore;

            UpdateUI();

            Gauge.SetActive(false);
            ProgressDesc.SetActive(false);

            CloseButton.SetActive(true);

            // always open result
            FocusStack.Push(GetComponent<CanvasGroup>(), true);

            // Slots beyond the record's champion count are hidden, and only the active slots are
            // initialised.
            for (int i = 0; i < BlueSlots.Count; ++i)
            {
                BlueSlots[i].gameObject.SetActive(i < stat.BlueStat.Count);

                if(BlueSlots[i].gameObject.activeSelf)
                    BlueSlots[i].Init(stat.BlueStat[i]);
            }
            for (int i = 0; i < RedSlots.Count; ++i)
            {
                RedSlots[i].gameObject.SetActive(i < stat.RedStat.Count);

                if (RedSlots[i].gameObject.activeSelf)
                    RedSlots[i].Init(stat.RedStat[i]);
            }
        }

        public void Open(List<ChampionInfo> blue, List<ChampionInfo> red)
        {
            BlueScore = 0;
            RedScore = 0;

            Gauge.SetActive(true);
            ProgressDesc.SetActive(true);

            Bar.localScale = new Vector3(0.0f, 1.0f, 1.0f);

            UpdateUI();

            // scrim should not be bypassed
            FocusStack.Lock();
            // Stays locked until ViewRoutine finishes, and the close button stays hidden until
            // then as well.
            FocusStack.Push(GetComponent<CanvasGroup>(), true);

            CloseButton.SetActive(false);

            // A fresh seed per run, so repeated scrims with the same picks can play out
            // differently.
            int seed = UnityEngine.Random.Range(0, 1000000000);

            Game game = new Game(blue.Count, 1, Config.Game, null, null, new RandomWrapper(seed), true);

            // blue and red must not be longer than the slot lists. Each slot gets the champion
            // number returned by AddChampion.
            for (int i = 0; i < blue.Count; ++i)
            {
                var athlete = new Athlete(false, CreateStat());

                int no = game.AddChampion(blue[i].Name, TeamType.Blue, athlete, false, false);

                BlueSlots[i].Init(blue[i], no);
            }

            for (int i = 0; i < red.Count; ++i)
            {
                var athlete = new Athlete(false, CreateStat());

                int no = game.AddChampion(red[i].Name, TeamType.Red, athlete, false, false);

                RedSlots[i].Init(red[i], no);
            }

            for (int i = 0; i < BlueSlots.Count; ++i)
            {
                BlueSlots[i].gameObject.SetActive(i < blue.Count);
            }
            for (int i = 0; i < RedSlots.Count; ++i)
            {
                RedSlots[i].gameObject.SetActive(i < red.Count);
            }

            // ViewRoutine polls the returned queue and waits a frame whenever it is empty.
            var queue = GameRunner.RunGame(game);

            StartCoroutine(ViewRoutine(game, queue));
        }

        AthleteStat CreateStat()
        {
            var comp = Store.Global.Get<TeamInfo>(0).Participating;

            // Attack and defence are drawn from the range spanned by the participating teams'
            // lowest and highest values.
            var minatk = comp.Teams.Min(t => t.Attack);
            var maxatk = comp.Teams.Max(t => t.Attack);
            var mindef = comp.Teams.Min(t => t.Defence);
            var maxdef = comp.Teams.Max(t => t.Defence);

            return new AthleteStat
            {
                Attack = ExpValue.ByStatValue(Random.Range(minatk, maxatk)),
                Defence = ExpValue.ByStatValue(Random.Range(mindef, maxdef)),
                Exp = new List<ChampionExp>()
            };
        }

        protected override void CloseAfter()
        {
            ListUI.Rerender();
        }

        IEnumerator ViewRoutine(Game game, ConcurrentQueue<GameFrameData> frames)
        {
            // Frames play at five times real speed. For example, FramePerSecond 30 gives about
            // 0.0067 seconds per frame instead of 0.033.
            float frameSec = 0.2f / Config.Game.Setting.FramePerSecond;

            float playedTime = 0.0f;

            yield return new WaitForSeconds(0.5f);

            int frame = 0;
            // A placeholder with IsLast false, so the outer loop runs before any real frame is
            // read.
            GameFrameData peeked = new GameFrameData
            {
                IsLast = false
            };

            while (!peeked.IsLast)
            {
                // play every frame due by the elapsed time
                while (!peeked.IsLast && frame * frameSec < playedTime)
                {
                    // Progress is frame over GameLength, capped at 1.
                    var prog = Mathf.Min(1.0f, frame / (float)Config.Game.Setting.GameLength);

                    Bar.localScale = new Vector3(prog, 1.0f, 1.0f);

                    // Yields one frame at a time until the runner has produced the next frame.
                    while (!frames.TryDequeue(out peeked))
                        yield return null;

                    // handle events
                    foreach (var ev in peeked.EntityEvents)
                    {
                        HandleEvent(ev);
                    }

                    frame += 1;
                }

                yield return null;
                // Elapsed time is counted only after the yield, so it measures real time spent in
                // the loop.
                playedTime += Time.deltaTime;
            }

            Bar.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            FocusStack.Unlock();
            // The record is stored only once the last frame arrives, so its scores are the final
            // tallies.
            Store.Global.Add(new ScrimStat
            {
                BlueScore = BlueScore,
                RedScore = RedScore,
                BlueStat = game.FindChampions(c => c.Team == TeamType.Blue).Select(c => c.Stat.Stat).ToList(),
                RedStat = game.FindChampions(c => c.Team == TeamType.Red).Select(c => c.Stat.Stat).ToList()
            });

            CloseButton.SetActive(true);
            Store.Global.SaveFile();
            GetComponent<UIElement>().TriggerFocus();
        }

        void HandleEvent(EntityEvent e)
        {
            foreach (var slot in BlueSlots)
                slot.HandleEvent(e);
            foreach (var slot in RedSlots)
                slot.HandleEvent(e);

            // A kill adds a point to the team named by ke.Team, and any team other than Blue
            // counts as red.
            if(e is KillEvent ke)
            {
                if(ke.Team == TeamType.Blue)
                {
                    BlueScore += 1;
                }
                else
                {
                    RedScore += 1;
                }

                UpdateUI();
            }
        }

        void UpdateUI()
        {
            string winColor = ColorUtility.ToHtmlStringRGB(LayoutConfig.GetColor("RankWin"));

            // A tie is shown without colour.
            if(BlueScore > RedScore)
            {
                Score.text = $"<color=#{winColor}>{BlueScore}</color> : {RedScore}";
            }
            else if (BlueScore < RedScore)
            {
                Score.text = $"{BlueScore} : <color=#{winColor}>{RedScore}</color>";
            }
            else
            {
                Score.text = $"{BlueScore} : {RedScore}";
            }
        }
    }
}
