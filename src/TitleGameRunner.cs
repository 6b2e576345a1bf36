/*
 * Plays demo matches behind the title screen in an endless loop. Each round marks the view as
 * playing, builds a random four-against-four game, initializes the view with it, and starts the
 * simulation. It then subscribes to respawn events, waits for ViewRoutine to finish, and resets,
 * with half-second pauses between steps. MakeGame shuffles all champions and gives each side four
 * of them, played by placeholder athletes at base stats.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using Random = UnityEngine.Random;

public class TitleGameRunner : GameView
{
    void Start()
    {
        StartCoroutine(TitleRun());
    }

    IEnumerator TitleRun() {
        while (true) {
            IsPlay = true;

            yield return new WaitForSeconds(0.5f);

            var game = MakeGame();
            Init(game);
            var simulator = GameRunner.RunGame(game);
            // A new respawn subscription is added every round, and each respawn starts a
            // RespawnRoutine for that champion's view.
            Subscribe((RespawnEvent e) => {
                var view = GetChampionView(e.Entity);
                StartCoroutine(RespawnRoutine(view, e));
            });

            // The loop waits here until ViewRoutine has played out the whole simulated game.
            yield return ViewRoutine(simulator);

            yield return new WaitForSeconds(0.5f);

            ResetAll();

            yield return new WaitForSeconds(0.5f);
        }
    }

    Game MakeGame() {
        // Champions are rebuilt before every demo game.
        Config.Game.BuildChampions();

        var champions = Config.Game.GetChampions();
        new UnityRandom().Shuffle(champions);
        // After the shuffle, entries 0 to 3 play blue and entries 4 to 7 play red, so at least
        // eight champions are needed.
        var blue = champions.Take(4).ToList();
        var red = champions.Skip(4).Take(4).ToList();

        // The seed is drawn from 0 to 99,999,999, so each demo game plays out differently.
        var game = new Game(4, 1, Config.Game, null, null, new RandomWrapper(Random.Range(0, 100000000)), true, default(Strategy), default(Strategy));

        //소환사 생성
        for (var i = 0; i < 4; i++) {
            // Every demo athlete has Attack and Defence at stat value 1 and no champion
            // experience.
            var stat = new AthleteStat() {
                Attack = ExpValue.ByStatValue(1),
                Defence = ExpValue.ByStatValue(1),
                Exp = new List<ChampionExp>()
            };
            var info = new Athlete(false, stat) {
                ID = i,
                Name = "",
                Team = null,
                Look = default,
                Result = new PlayerResult(),
                Properties = new List<AthleteProperty>()
            };
            game.AddChampion(blue[i].Name, TeamType.Blue, info, false, false, new PatchData(blue[i].Name));
        }

        for (var i = 0; i < 4; i++) {
            var stat = new AthleteStat() {
                Attack = ExpValue.ByStatValue(1),
                Defence = ExpValue.ByStatValue(1),
                Exp = new List<ChampionExp>()
            };
            var info = new Athlete(false, stat) {
                ID = i,
                Name = "",
                Team = null,
                Look = default,
                Result = new PlayerResult(),
                Properties = new List<AthleteProperty>()
            };
            game.AddChampion(red[i].Name, TeamType.Red, info, false, false, new PatchData(blue[i].Name));
        }

        return game;
    }
}
