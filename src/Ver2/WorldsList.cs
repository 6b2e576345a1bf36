/*
 * Bracket popup for the current season's Tournament. Each match in a round fills two slots, blue
 * then red. The played matches set two values on this popup's own copy of the line material:
 * _Progress, how far the bracket has been played, and _Winner, a bitmask of which side won each
 * played match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class WorldsList : PopupWindow
    {
        public TeamLogoConfig LogoConfig;
        public List<WorldsSlot> R16;
        public List<WorldsSlot> R8;
        public List<WorldsSlot> R4;
        public List<WorldsSlot> Final;
        public Image Line;
        public I18nLabel Desc;

        protected override void OpenInternal()
        {
            int nowSeason = Store.Global.Get<TodayData>().Time.Season;
            Tournament worlds = Store.Global.QuerySingle<Competition>(t => t is Tournament && t.Season == nowSeason) as Tournament;
            // Progress is the 1-based number of the last played match in scan order: R16 matches
            // are 1–8, R8 9–12, R4 13–14 and the final 15. Later rounds overwrite it, so a played
            // second R8 match gives 10.
            int progress = 0;
            // A bit is set when the red side won: R16 match i uses bit i (0–7), R8 uses bits 8–11,
            // R4 bits 12–13 and the final bit 14. Red wins in R16 matches 0 and 2 give 1 + 4 = 5.
            // Ties leave the bit clear.
            int winner = 0;
            for (int i = 0; i < worlds.Matches[0].Count; i++)
            { 
                R16[i * 2 + 0].Init(worlds.Matches[0][i], TeamType.Blue);
                R16[i * 2 + 1].Init(worlds.Matches[0][i], TeamType.Red);
                if (worlds.Matches[0][i].IsPlaying)
                {
                    progress = i + 1;
                    if (worlds.Matches[0][i].RedScore > worlds.Matches[0][i].BlueScore)
                        winner += 0x1 << (i + 0);
                }
            }
            for (int i = 0; i < worlds.Matches[1].Count; i++)
            { 
                R8[i * 2 + 0].Init(worlds.Matches[1][i], TeamType.Blue);
                R8[i * 2 + 1].Init(worlds.Matches[1][i], TeamType.Red);
                if (worlds.Matches[1][i].IsPlaying)
                {
                    progress = i + 9;
                    if (worlds.Matches[1][i].RedScore > worlds.Matches[1][i].BlueScore)
                        winner += 0x1 << (i + 8);
                }
            }
            for (int i = 0; i < worlds.Matches[2].Count; i++)
            { 
                R4[i * 2 + 0].Init(worlds.Matches[2][i], TeamType.Blue);
                R4[i * 2 + 1].Init(worlds.Matches[2][i], TeamType.Red);
                if (worlds.Matches[2][i].IsPlaying)
                {
                    progress = i + 13;
                    if (worlds.Matches[2][i].RedScore > worlds.Matches[2][i].BlueScore)
                        winner += 0x1 << (i + 12);
                }
            }
            Final[0].Init(worlds.Matches[3][0], TeamType.Blue);
            Final[1].Init(worlds.Matches[3][0], TeamType.Red);
            if (worlds.Matches[3][0].IsPlaying)
            {
                progress = 15;
                if (worlds.Matches[3][0].RedScore > worlds.Matches[3][0].BlueScore)
                    winner += 0x1 << (14);
            }

            Desc.SetBuildParam(
                new()
                {
                    { "season", worlds.Season.ToString() },
                }
            );
            Material mtr = Instantiate(Line.material);
            mtr.SetFloat("_Progress", progress);
            mtr.SetFloat("_Winner", winner);
            Line.material = mtr;
        }
    }
}
