/*
 * Names the controller buttons and the two navigation axes used when binding input, and an
 * interface for objects that can be viewed as a Champion.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;

public enum ButtonType
{
    A,
    B,
    X,
    Y,
    LB,
    RB,
    LT,
    RT,
    Menu,
    View,
    Up,
    Left,
    Right,
    Down,
    LeftMove,
    RightMove,
    ESC
}

public enum AxisType
{
    LNav,
    RNav
}

internal interface IChampionable
{
    Champion AsChampion { get; }
}
