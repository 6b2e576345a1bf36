/*
 * Editor-created asset holding training costs, a normal gain Get, and a chance SuperProb with its
 * own gain SuperGet.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpecialTrainingConfig", menuName = "DataConfig/SpecialTrainingConfig")]
public class SpecialTrainingConfig : ScriptableObject
{
    public int StatCost;
    public int ExpCost;
    public int ExpChangeRandomCost;
    public int ExpChangeCategoryCost;
    public int Get;
    public float SuperProb;
    public int SuperGet;
}
