/*
 * A change-detection interface and a predicate delegate over an InputHandler.
 */
using UnityEngine;

namespace Ver2
{
    public interface IChangeDetect
    {
        bool IsChanged();
    }
}

public delegate bool InputPred(InputHandler handler);
