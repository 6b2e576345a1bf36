/*
 * Stages the locker-room scene. Init destroys everything spawned earlier, scatters random props
 * and colours the room and chairs for the blue or red side. RunRoutine spawns the coach, the
 * starting players and the candidates, then walks them along Path to randomly assigned slots.
 * Every spawned object goes into the shared Players list, and the coach is added to it last, so
 * AddCondition, SetPos and AfterSelectRoutine find people there. AfterSelectRoutine walks the
 * coach and the selected players back out through Start and closes the door. The Move helpers
 * start their walk coroutines on this view, so StopAllCoroutines here halts them all.
 */
#nullable enable

namespace Ver2.Ingame.Stadium {
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class LockerRoomView: MonoBehaviour {
        /// <summary>
        /// Entries may lack LockerRoomPeople or LockerRoomPlayer, so every lookup tests for the
        /// component before using it.
        /// </summary>
        readonly List<GameObject> Players = new();

        [SerializeField] public Sprite? BlueBG, RedBG, BlueChair, RedChair;
        [SerializeField] public List<SpriteRenderer> Chairs;
        [SerializeField] public List<Transform> CandSit;
        [SerializeField] public List<LockerRoomPosition> Standing, ChairSits;

        [SerializeField] public Transform Start;
        [SerializeField] public List<Transform> Path;
        [SerializeField] public List<LockerRoomPosition> CandEnds;
        [SerializeField] public LockerRoomPosition Coach;
        [SerializeField] public RangeInfo ObjX, ObjY;
        [SerializeField] public Animator Door;
        [SerializeField] public Transform ReturnPath;
        [SerializeField] public GameObject? CoachPrefab, PlayerPrefab, ObjectPrefab;

        /// <summary>
        /// Searches standing spots, then chair seats, then candidate end spots for a slot whose
        /// view position equals pos under Unity's approximate Vector3 equality. A person is
        /// therefore matched to a bubble only while standing on its slot, and null comes back
        /// anywhere else.
        /// </summary>
        LockerRoomBubble? FindChat(Vector3 pos) {
            var p = Standing.Find(pi => pi.ViewPos.position == pos);
            if (p is not null) return p?.Chat;

            p = ChairSits.Find(pi => pi.ViewPos.position == pos);
            if (p is not null) return p?.Chat;

            p = CandEnds.Find(pi => pi.ViewPos.position == pos);
            if (p is not null) return p?.Chat;

            return null;
        }

        /// <summary>
        /// Must run before RunRoutine each time: destroys every object spawned earlier, then places
        /// new props and picks the blue or red background and chair sprite.
        /// </summary>
        public void Init(bool isBlue) {
            foreach(var p in Players) Destroy(p);
            Players.Clear();

            CreateObjects();

            GetComponent<SpriteRenderer>().sprite = isBlue? BlueBG : RedBG;
            foreach(var c in Chairs) {
                c.sprite = isBlue? BlueChair : RedChair;
            }
        }

        /// <summary>
        /// Skips to the end state. Stopping this view's coroutines halts every walk in progress,
        /// the door is opened, and each object carrying LockerRoomPeople has its own SetPos called.
        /// </summary>
        public void SetPos() {
            StopAllCoroutines();
            Door.SetBool("Open", true);
            foreach(var p in Players) {
                if (p.GetComponent<LockerRoomPeople>()) p.GetComponent<LockerRoomPeople>().SetPos();
            }
        }

        void CreateObjects() {
            // Random.Range with ints excludes the upper bound, so 4 to 7 props are placed.
            var num = Random.Range(4, 8);
            var locs = new List<Vector3>();
            for (var i = 0; i < num; i++) {
                var obj = Instantiate(ObjectPrefab);
                obj.transform.SetParent(transform, false);
                obj.transform.localPosition = new Vector2(ObjX.RandomInt(), ObjY.RandomInt());
                // Re-rolls the spot while it lies within 10 units of any earlier prop. After 101
                // re-rolls it gives up and keeps the last roll, so a crowded range still
                // terminates.
                for (var j = 0; locs.Any(o => Vector3.Distance(o, obj.transform.localPosition) <= 10f) && j <= 100; j++) {
                    obj.transform.localPosition = new Vector2(ObjX.RandomInt(), ObjY.RandomInt());
                }
                locs.Add(obj.transform.localPosition);
                Players.Add(obj);
            }
        }

        /// <summary>
        /// A zero delta gives an ellipsis, and a gain draws from one shared positive list. A loss
        /// draws from a list keyed by selected and the match result: for example, selected 2 with
        /// win false reads a random index in [0, size) of
        /// stadium.locker_room.type2.response.lose.negative.
        /// </summary>
        string MemberSay(int delta, int selected, bool win) {
            if (delta == 0) return "...";

            var type = delta > 0 ? "positive" : "negative";
            if (type == "positive") {
                var size = I18n.Info.Table.GetSize("stadium.locker_room.response.positive");
                return I18n.Info.Table.Get($"stadium.locker_room.response.positive[{Random.Range(0, size)}]");
            } else {
                var key = $"stadium.locker_room.type{selected}.response.{(win? "win" : "lose")}.negative";
                var size = I18n.Info.Table.GetSize(key);
                return I18n.Info.Table.Get($"{key}[{Random.Range(0, size)}]");
            }
        }

        /// <summary>
        /// For the player whose ID matches, the bubble at the player's current position shows the
        /// line, then the condition animation runs, each awaited in turn. The player must stand on
        /// a slot for FindChat to return a bubble.
        /// </summary>
        public IEnumerator AddCondition(Athlete athlete, int delta, int selected, bool win) {
            foreach(var p in Players) {
                var comp = p.GetComponent<LockerRoomPlayer>();
                if (comp && comp.ID == athlete.ID) {
                    var chat = FindChat(p.transform.position);
                    yield return chat!.Run(MemberSay(delta, selected, win), 0.25f);
                    yield return comp.TriggerCondition(delta, 1.6f);
                }
            }
        }

        /**
         * Run animation for locker room when game started.
         */
        public IEnumerator RunRoutine(MatchSchedule schedule) {
            // These are copies, so slots can be removed as they are handed out without touching
            // the serialized lists.
            var remainStanding = new List<LockerRoomPosition>(Standing);
            var remainChairs = new List<LockerRoomPosition>(ChairSits);
            // The team with ID 0 is the one shown in the room, whichever side it plays on.
            // AfterSelectRoutine reads the same team from the global store.
            var athletes = (schedule.BlueTeam.ID == 0? schedule.BlueTeam : schedule.RedTeam).Athletes;
            var sorted = athletes.Where(a => a.Belong == AthleteBelong.FirstTeam).ToList();

            // First-team athletes keep their list order: the first PlayerCount start and the rest
            // become candidates. For example, with 7 first-team athletes and PlayerCount 5, 5 walk
            // in and 2 sit as candidates.
            var matched = sorted.Take(schedule.PlayerCount).ToList();
            var cands = sorted.Skip(schedule.PlayerCount).ToList();

            var players = new List<GameObject>();
            for (var i = 0; i < matched.Count; i++) {
                var p = Create(PlayerPrefab!, matched[i].Look);
                p.transform.position = Start.transform.position;
                p.GetComponent<LockerRoomPlayer>().ID = matched[i].ID;
                p.SetActive(false);
                players.Add(p);

                // A coin flip sends the player to a free standing spot, falling back to a chair
                // when none is left. The chosen slot is removed so no two players share one, and
                // ChairSits must hold enough seats for every player who does not stand.
                if (Random.Range(0, 2) == 0 && remainStanding.Count > 0) {
                    var idx = Random.Range(0, remainStanding.Count);
                    p.GetComponent<LockerRoomPeople>().Last = remainStanding[idx].ViewPos.position;
                    p.GetComponent<LockerRoomPeople>().IsChair = false;
                    remainStanding.RemoveAt(idx);
                } else {
                    var idx = Random.Range(0, remainChairs.Count);
                    p.GetComponent<LockerRoomPeople>().Last = remainChairs[idx].ViewPos.position;
                    p.GetComponent<LockerRoomPeople>().IsChair = true;
                    remainChairs.RemoveAt(idx);
                }
            }

            /* Create candidates */
            var candPlayers = new List<GameObject>();
            for(var i = 0; i < cands.Count; i++) {
                var p = Create(PlayerPrefab!, cands[i].Look);
                // Candidates start seated at CandSit[i] and later walk straight to CandEnds[i], so
                // both lists need at least as many entries as there are candidates.
                p.transform.position = CandSit[i].position;
                p.GetComponent<LockerRoomPlayer>().ID = cands[i].ID;
                p.GetComponent<SpriteRenderer>().flipX = true;
                p.GetComponent<Animator>().SetBool("Sit", true);
                p.GetComponent<LockerRoomPeople>().Last = CandEnds[i].ViewPos.position;
                candPlayers.Add(p);
            }

            /* Create coach */
            var coach = Create(CoachPrefab!, new AthleteLooks { Hair = 1 });
            // Because it is created last, the coach ends up as the final entry of Players, which
            // AfterSelectRoutine relies on.
            coach.SetActive(false);
            coach.transform.position = Start.transform.position;
            coach.GetComponent<LockerRoomPeople>().Last = Coach.ViewPos.position;

            /* Run routine */
            yield return new WaitForSeconds(1f);
            Door.SetBool("Open", true);
            yield return new WaitForSeconds(1f);
            coach.SetActive(true);
            // The coach follows Path to its spot and clears flipX on arrival, while arriving
            // players set it.
            Move(coach, Coach.ViewPos, true, () => {
                coach.GetComponent<SpriteRenderer>().flipX = false;
            });
            yield return new WaitForSeconds(0.2f);

            // Players enter 0.2 seconds apart, each following Path to the slot stored in Last;
            // chair users also switch to the sitting pose on arrival.
            for (var i = 0; i < matched.Count; i++) {
                var player = players[i];
                player.SetActive(true);

                if (!player.GetComponent<LockerRoomPeople>().IsChair) {
                    var idx = Random.Range(0, remainStanding.Count);
                    Move(player, () => {
                        player.GetComponent<SpriteRenderer>().flipX = true;
                    });
                } else {
                    var idx = Random.Range(0, remainChairs.Count);
                    Move(player, () => {
                        player.GetComponent<SpriteRenderer>().flipX = true;
                        player.GetComponent<Animator>().SetBool("Sit", true);
                    });
                }
                
                yield return new WaitForSeconds(0.2f);
            }

            yield return new WaitForSeconds(0.4f);

            // Candidates stand up together and walk directly to their end spots without following
            // Path.
            for(var i = 0; i < candPlayers.Count; i++) {
                candPlayers[i].GetComponent<Animator>().SetBool("Sit", false);
                Move(candPlayers[i], CandEnds[i].ViewPos, false);
            }

            while (Players.Any(a => a.GetComponent<LockerRoomPeople>() && a.GetComponent<LockerRoomPeople>().IsInMove)) yield return null;
            // The loop above polls every frame until no person is still walking, then the routine
            // pauses half a second before it ends.
            yield return new WaitForSeconds(0.5f);
        }

        /**
         * Return routine animationn.
         */
        IEnumerator ReturnMove(GameObject obj) {
            // Builds the exit route: a detour through ReturnPath when the object stands right of
            // it, then Path in reverse, then Start, where the object is deactivated. The int casts
            // truncate coordinates toward zero.
            var path = new List<Vector2Int>();

            if (obj.transform.position.x > ReturnPath.position.x) path.Add(new((int)ReturnPath.position.x, (int)ReturnPath.position.y));

            foreach(var p in Enumerable.Reverse(Path)) path.Add(new((int)p.position.x, (int)p.position.y));
            path.Add(new((int)Start.position.x, (int)Start.position.y));
            var route = obj.GetComponent<LockerRoomPeople>().Move(path, () => {
                obj.SetActive(false);
            });

            // Started on this view rather than on the person, so StopAllCoroutines in SetPos or
            // AfterSelectRoutine halts it.
            StartCoroutine(route);
            return route;
        }


        IEnumerator Move(GameObject obj, LockerRoomPeople.AfterMove? callback = null) {
            var path = new List<Vector2Int>();
            foreach(var p in Path) path.Add(new((int)p.position.x, (int)p.position.y));
            // The final waypoint is the slot assigned in Last, floored to integers; for example,
            // (3.7, -1.2) becomes (3, -2).
            path.Add(Vector2Int.FloorToInt(obj.GetComponent<LockerRoomPeople>().Last));
            var route = obj.GetComponent<LockerRoomPeople>().Move(path, callback);

            StartCoroutine(route);
            return route;
        }

        /// <summary>
        /// With withPath false the object heads straight for goal, as candidates do; otherwise it
        /// follows Path first.
        /// </summary>
        IEnumerator Move(GameObject obj, Transform goal, bool withPath = true, LockerRoomPeople.AfterMove? callback = null) {
            var path = new List<Vector2Int>();
            if (withPath) {
                foreach(var p in Path) path.Add(new((int)p.position.x, (int)p.position.y));
            }
            path.Add(new((int)goal.position.x, (int)goal.position.y));
            var route = obj.GetComponent<LockerRoomPeople>().Move(path, callback);

            StartCoroutine(route);
            return route;
        }

        /// <summary>
        /// Every created object is recorded in Players, and HairMover, when present, applies the
        /// looks.
        /// </summary>
        GameObject Create(GameObject prefab, AthleteLooks look) {
            var obj = Instantiate(prefab);
            obj.transform.SetParent(transform, false);
            if (obj.GetComponent<HairMover>()) obj.GetComponent<HairMover>().Init(look);
            Players.Add(obj);
            return obj;
        }

        public IEnumerator CoachSay(string txt) {
            var chat = Coach.Chat;
            yield return chat.Run(txt, 0.4f);
        }

        // 선택한 선수들이 탈의실에서 나가는 연출
        // 1. 코치가 퇴장
        // 2. 출전 선수들이 순서대로 퇴장
        public IEnumerator AfterSelectRoutine(int count) {
            // Halts walks still running from RunRoutine before the exit walks begin.
            StopAllCoroutines();
            var coach = Players[^1];
            ReturnMove(coach);
            yield return new WaitForSeconds(0.2f);

            
            // The selection is recomputed as the first count first-team athletes of stored team 0,
            // the same order RunRoutine used. With count equal to PlayerCount, these are exactly
            // the players who walked in, and each leaves 0.2 seconds after the previous one.
            var bullpens = Store.Global.Get<TeamInfo>(0).Athletes.Where(a => a.Belong == AthleteBelong.FirstTeam).Take(count).ToList();
            foreach(var p in bullpens) {
                var obj = Players.Find(o => o.GetComponent<LockerRoomPlayer>() && o.GetComponent<LockerRoomPlayer>().ID == p.ID);
                obj.GetComponent<Animator>().SetBool("Sit", false);
                ReturnMove(obj);
                yield return new WaitForSeconds(0.2f);
            }

            while (Players.Any(a => a.GetComponent<LockerRoomPeople>() && a.GetComponent<LockerRoomPeople>().IsInMove)) yield return null;
            // The door closes only after every exit walk has finished.
            yield return new WaitForSeconds(0.5f);
            Door.SetBool("Open", false);
            yield return new WaitForSeconds(1f);
        }
    }
}
