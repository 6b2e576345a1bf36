/*
 * Fills a UI card for one athlete. Init stores the athlete, destroys the exp, property and star
 * objects it made earlier, builds new ones under their containers, and writes the name, age and
 * stats. The stat text comes from RenderStat, which adds to the base stats two kinds of bonus kept
 * in fields: property bonuses that AdjustStat works out from a PropertyCheckData, and a champion
 * experience value that SelectChamp sets. Init must run before AdjustStat or SelectChamp, because
 * both read the stored athlete, and SelectChamp also indexes the slots that Init builds. Each
 * optional reference is tested with Unity's implicit bool, so a prefab can leave it out.
 */
using Syvovan.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class AthleteBrief : MonoBehaviour
    {
        public UILayoutConfig Layout;
        public GameConfig GameConfig;
        public bool ViewEmptyStar;
        public GameObject ExpSlot;
        public GameObject PropSlot;
        public Transform Exp;
        public Transform Prop;
        public MemberLook Look;
        public I18nLabel Name;
        public Text Attack;
        public Text Defence;
        public Text AttackAdd;
        public Text DefenceAdd;
        public Text Fan;
        public I18nLabel Age;
        public Text AgeText;
        public GameObject StarFull;
        public GameObject StarEmpty;
        public Transform StarContainer;
        public ConditionLabel Condition;

        [NonSerialized]
        private Athlete Info;

        /// <summary>
        /// These lists own the objects Init creates. The next Init destroys every object in them
        /// and then empties them.
        /// </summary>
        public readonly List<GameObject> ExpSlots = new List<GameObject>();
        public readonly List<GameObject> PropertySlots = new List<GameObject>();
        public readonly List<GameObject> StarSlots = new List<GameObject>();

        /// <summary>
        /// AttackAddValue and DefenceAddValue hold the summed property bonuses from AdjustStat.
        /// ExpValue comes from SelectChamp and is added to both attack and defence.
        /// </summary>
        private int AttackAddValue;
        private int DefenceAddValue;
        private int ExpValue;
        private int ConditionAdd;
        /// <summary>
        /// These flags are true when any property gave a nonzero bonus. RenderStat uses them to
        /// pick the text colour.
        /// </summary>
        private bool AttackChanged;
        private bool DefenceChanged;

        public Athlete GetInfo()
        {
            return Info;
        }

        public void Init(Athlete athlete)
        {
            Info = athlete;
            AttackAddValue = 0;
            DefenceAddValue = 0;
            ExpValue = 0;
            AttackChanged = false;
            DefenceChanged = false;

            // Reset.
            foreach (GameObject obj in ExpSlots)
            {
                // Destroy removes the objects at the end of the frame, so the lists are cleared
                // separately below to keep the new slots from mixing with the old ones.
                Destroy(obj);
            }
            foreach (GameObject obj in PropertySlots)
            {
                Destroy(obj);
            }
            foreach (GameObject obj in StarSlots)
            {
                Destroy(obj);
            }

            ExpSlots.Clear();
            PropertySlots.Clear();
            StarSlots.Clear();

            // Exp
            if (Exp)
            {
                List<ChampionExp> exps = athlete.GetExps();
                foreach (ChampionExp exp in exps)
                {
                    // Slots are added in the same order as GetExps returns them. SelectChamp
                    // depends on this, because it pairs exps[i] with ExpSlots[i].
                    GameObject slot = Instantiate(ExpSlot);
                    slot.GetComponent<MemberChampSlot>().Init(exp, true);
                    slot.transform.SetParent(Exp, false);
                    ExpSlots.Add(slot);
                }
            }

            // Property
            if (Prop)
            {
                foreach (AthleteProperty property in athlete.Properties)
                {
                    GameObject slot = Instantiate(PropSlot);
                    slot.GetComponent<MemberPropertySlot>().Init(property);
                    slot.transform.SetParent(Prop, false);
                    PropertySlots.Add(slot);
                }
            }

            // Look
            Look.Init(athlete);
            Name.text = athlete.Name;

            // The bonuses were just reset to zero, so this shows the base stats in white.
            RenderStat();

            // Age
            if (Age)
            {
                Age.SetBuildParam(new Dictionary<string, string>
                {
                    { "age", string.Format("{0}", athlete.Age)  }
                });
            }

            if (AgeText)
            {
                AgeText.text = string.Format("{0}", athlete.Age);
            }

            // Potential
            if (StarContainer)
            {
                // One full star per point of Potential.
                for (int i = 0; i < athlete.Potential; ++i)
                {
                    GameObject star = Instantiate(StarFull);
                    star.transform.SetParent(StarContainer, false);
                    StarSlots.Add(star);
                }

                if (ViewEmptyStar)
                {
                    // Pads the row with empty stars up to three. For example, Potential 1 gives
                    // one full star and two empty ones, and Potential 3 or more adds no empty
                    // stars.
                    for (int i = athlete.Potential; i < 3; ++i)
                    {
                        GameObject star = Instantiate(StarEmpty);
                        star.transform.SetParent(StarContainer, false);
                        StarSlots.Add(star);
                    }
                }
            }
        }

        private void RenderStat()
        {
            if (Attack)
            {
                if (!AttackChanged)
                    Attack.color = Color.white;
                else
                    Attack.color = Layout.GetColor("Property");

                // For example, base 50 with a property bonus of 3 and ExpValue 2 shows 55.
                Attack.text = string.Format("{0}", Info.Attack + AttackAddValue + ExpValue);
            }
            if (Defence)
            {
                if (!DefenceChanged)
                    Defence.color = Color.white;
                else
                    Defence.color = Layout.GetColor("Property");

                Defence.text = string.Format("{0}", Info.Defence + DefenceAddValue + ExpValue);
            }
            if (AttackAdd)
            {
                // The "(+n)" labels show only the exp part of the bonus, never the property part.
                // They are hidden while ExpValue is zero.
                AttackAdd.gameObject.SetActive(ExpValue > 0);
                if (ExpValue > 0)
                {
                    AttackAdd.text = string.Format("(+{0})", ExpValue);
                }
            }
            if (DefenceAdd)
            {
                DefenceAdd.gameObject.SetActive(ExpValue > 0);
                if (ExpValue > 0)
                {
                    DefenceAdd.text = string.Format("(+{0})", ExpValue);
                }
            }
            if (Fan)
            {
                Fan.text = string.Format("{0}", Info.Fan);
            }
            if (Condition)
            {
                Condition.Init(Info.Condition, ConditionAdd);
            }
        }

        /// <summary>
        /// Runs the plain Init first so that ExpSlots exists, then hands the team and athlete to
        /// each exp slot's ExpColorSetter.
        /// </summary>
        public void Init(Athlete athlete, TeamType team)
        {
            Init(athlete);
            foreach (GameObject exp in ExpSlots)
            {
                exp.GetComponent<ExpColorSetter>().Init(team, athlete, null);
            }
        }

        /// <summary>
        /// Passes the check data to every property slot, then sums each property's attack and
        /// defence bonus and redraws. ConditionAdd is replaced by data.Condition, not added to it.
        /// </summary>
        public void AdjustStat(PropertyCheckData data)
        {
            foreach (GameObject prop in PropertySlots)
            {
                MemberPropertySlot slot = prop.GetComponent<MemberPropertySlot>();
                slot.UpdateApply(data);
            }

            AttackAddValue = 0;
            DefenceAddValue = 0;
            ConditionAdd = data.Condition;
            AttackChanged = false;
            DefenceChanged = false;

            foreach (AthleteProperty property in Info.Properties)
            {
                int attack = property.GetAttack(data);
                int defence = property.GetDefence(data);
                AttackAddValue += attack;
                DefenceAddValue += defence;
                // A flag stays true once any single property gives a nonzero value. For example,
                // +2 from one property and -2 from another sum to 0, but the stat is still drawn
                // in the "Property" colour.
                AttackChanged = AttackChanged || attack != 0;
                DefenceChanged = DefenceChanged || defence != 0;
            }

            RenderStat();
        }

        /// <summary>
        /// Writes attack and defence straight from the offsets passed in. It leaves out ExpValue
        /// and takes white from the layout's "White" entry instead of Color.white.
        /// </summary>
        private void AdjustStat(int attack, int defence, bool attackChanged, bool defenceChanged)
        {
            if (!attackChanged)
            {
                Attack.color = Layout.GetColor("White");
            }
            else
            {
                Attack.color = Layout.GetColor("Property");
            }
            Attack.text = string.Format("{0}", Info.Attack + attack);

            if (!defenceChanged)
            {
                Defence.color = Layout.GetColor("White");
            }
            else
            {
                Defence.color = Layout.GetColor("Property");
            }
            Defence.text = string.Format("{0}", Info.Defence + defence);
        }

        /// <summary>
        /// Highlights the exp slot whose name matches champ and clears the others with null. It
        /// then takes that champion's exp value and redraws. This needs ExpSlots to line up
        /// one-to-one with GetExps, as Init builds them when Exp is set.
        /// </summary>
        public void SelectChamp(string champ)
        {
            List<ChampionExp> exps = Info.GetExps();
            for (int i = 0; i < exps.Count; ++i)
            {
                if (exps[i].Name == champ)
                {
                    ExpSlots[i].GetComponent<ExpColorSetter>().Select(champ);
                }
                else
                {
                    ExpSlots[i].GetComponent<ExpColorSetter>().Select(null);
                }
            }

            ExpValue = Info.GetExp(champ);

            RenderStat();
        }
    }
}
