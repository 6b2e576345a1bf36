/*
 * Coroutine yield that keeps waiting while the given delegate returns true; Unity polls it each
 * frame.
 */
using UnityEngine;

public class WaitFor : CustomYieldInstruction
{
    override public bool keepWaiting { get { return Waiter(); } }

    public delegate bool WaiterFunc();

    readonly WaiterFunc Waiter;

    public WaitFor(WaitFor.WaiterFunc waiter)
    {
        Waiter = waiter;
    }
}
