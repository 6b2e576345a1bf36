/*
 * Serializable holder of four integers: Deposit, Salary, Term and Waiting.
 */
using UnityEngine;

[System.Serializable]
public class ScoutingState
{
    public int Deposit;
    public int Salary;
    public int Term;
    public int Waiting;
}
