// Stand-in for UnityEngine's Coroutine and yield instructions (Unity engine, not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    // MoveNext returns keepWaiting, so the scheduler runs it as a nested routine, as Unity does.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int m_Scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    // A yielded IEnumerator runs to its end before the routine goes on; null and unknown objects
    // wait one frame; WaitForSeconds waits game time; AsyncOperation and Coroutine wait until done.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        int m_Frame;
        double m_Until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        internal void Finish()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        internal void Tick()
        {
            if (m_Done || Time.frameCount <= m_Frame) return;
            bool ready = m_Wait switch
            {
                WaitForSeconds _ => Engine.s_Now >= m_Until - 1e-6,
                AsyncOperation op => op.isDone,
                Coroutine c => c.m_Done,
                _ => true,
            };
            if (ready) Step();
        }

        internal void Step()
        {
            int fresh = 0;
            while (true)
            {
                var top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Finish(); return; }
                    // A nested routine that ends without waiting still costs its caller a frame, as in Unity.
                    if (fresh > 0) { m_Wait = null; m_Frame = Time.frameCount; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { m_Stack.Push(nested); fresh++; continue; }
                m_Wait = y;
                m_Frame = Time.frameCount;
                if (y is WaitForSeconds w) m_Until = Engine.s_Now + w.m_Seconds;
                return;
            }
        }
    }
}
