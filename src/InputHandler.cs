/*
 * Routes Unity Input System callbacks to handlers that other scripts register per button or axis
 * type, and keeps the UI selection in step with the active control scheme. Handlers are kept in
 * three lists keyed by type: presses, releases and axis values. Each handler carries a predicate,
 * usually a check on the public State field, and runs only when that predicate passes and its
 * owning object is active. Every frame, Update shows or hides the cursor when the scheme changes
 * and keeps the EventSystem selection on an object that has a FocusHandler.
 */
using System.Collections.Generic;
using System.Linq;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class InputHandler : MonoBehaviour
{
	public delegate void HandleAxis(InputValue value);

	public delegate void HandleButton();

	/// <summary>
	/// Handlers for each button type run in the order they were bound. Entries are never removed,
	/// so handlers whose objects are disabled stay here and are skipped by Filter.
	/// </summary>
	private readonly Dictionary<ButtonType, List<InputAction<HandleButton>>> ButtonHandler = new Dictionary<ButtonType, List<InputAction<HandleButton>>>();

	private readonly Dictionary<ButtonType, List<InputAction<HandleButton>>> ReleaseHandler = new Dictionary<ButtonType, List<InputAction<HandleButton>>>();

	private readonly Dictionary<AxisType, List<InputAction<HandleAxis>>> AxisHandler = new Dictionary<AxisType, List<InputAction<HandleAxis>>>();

	/// <summary>
	/// Starts empty, so the first Update that sees any named scheme treats it as a scheme change.
	/// </summary>
	private string PreScheme = "";

	/// <summary>
	/// The int-based Bind overloads compare against this value. For example, a handler bound with
	/// state 2 runs only while State == 2.
	/// </summary>
	public int State;

	public GameObject LastFocus;

	/// <summary>
	/// Any entry suppresses scheme-change handling for a single frame, because Update clears the
	/// list after every check.
	/// </summary>
	public static readonly List<GameObject> BlockSwap = new List<GameObject>();

	/// <summary>
	/// Finds the handler through the "InputHandler" tag on every access. With no such object or
	/// component, the getter returns null and the setter does nothing. Otherwise the setter also
	/// moves the EventSystem selection.
	/// </summary>
	public static GameObject Focused
	{
		get
		{
			var obj = GameObject.FindGameObjectWithTag("InputHandler");
			if (!obj)
			{
				return null;
			}
			var comp = obj.GetComponent<InputHandler>();
			if (!comp)
			{
				return null;
			}
			return comp.LastFocus;
		}
		set
		{
			var obj = GameObject.FindGameObjectWithTag("InputHandler");
			if (!obj)
			{
				return;
			}
			var comp = obj.GetComponent<InputHandler>();
			if (!comp)
			{
				return;
			}
			comp.LastFocus = value;
			EventSystem.current.SetSelectedGameObject(comp.LastFocus);
		}
	}

	/// <summary>
	/// True only when the tagged object's PlayerInput reports the scheme named "Gamepad". It is
	/// false when that object or component is missing.
	/// </summary>
	public static bool IsPad
	{
		get
		{
			var obj = GameObject.FindGameObjectWithTag("InputHandler");
			if (!obj)
			{
				return false;
			}
			var comp = obj.GetComponent<InputHandler>();
			if (!comp)
			{
				return false;
			}
			return comp.GetComponent<PlayerInput>().currentControlScheme == "Gamepad";
		}
	}

	public void BindButton(ButtonType type, int state, HandleButton handler)
	{
		// Wraps the fixed state in a predicate, so the current State is read when input arrives,
		// not when the handler is bound.
		BindButton(type, h => h.State == state, handler);
	}

	public void BindRelease(ButtonType type, int state, HandleButton handler)
	{
		BindRelease(type, h => h.State == state, handler);
	}

	public void BindButton(ButtonType type, InputPred pred, HandleButton handler)
	{
		// Lists are created on the first bind for a type. Binding the same handler twice makes it
		// run twice.
		if (!ButtonHandler.ContainsKey(type))
		{
			ButtonHandler.Add(type, new List<InputAction<HandleButton>>());
		}
		ButtonHandler[type].Add(new InputAction<HandleButton> {Func = handler, Pred = pred});
	}

	public void BindRelease(ButtonType type, InputPred pred, HandleButton handler)
	{
		if (!ReleaseHandler.ContainsKey(type))
		{
			ReleaseHandler.Add(type, new List<InputAction<HandleButton>>());
		}
		ReleaseHandler[type].Add(new InputAction<HandleButton> {Func = handler, Pred = pred});
	}

	public void BindAxis(AxisType type, int state, HandleAxis handler)
	{
		BindAxis(type, h => h.State == state, handler);
	}

	public void BindAxis(AxisType type, InputPred pred, HandleAxis handler)
	{
		if (!AxisHandler.ContainsKey(type))
		{
			AxisHandler.Add(type, new List<InputAction<HandleAxis>>());
		}
		AxisHandler[type].Add(new InputAction<HandleAxis> {Func = handler, Pred = pred});
	}

	private List<InputAction<T>> Filter<T>(List<InputAction<T>> handles) where T : System.Delegate
	{
		// Keeps a handler only if its delegate target is a MonoBehaviour that still exists and is
		// active in the hierarchy, and its predicate passes. Static or non-component targets are
		// always dropped. ToList takes a snapshot, so a handler that binds more handlers during
		// dispatch does not disturb the loop.
		return handles.Where(h => (h.Func.Target as MonoBehaviour) && ((MonoBehaviour) h.Func.Target).gameObject.activeInHierarchy
		                                        && h.Pred(this)).ToList();
	}

	// Inputs are handled by input system, so scripts connected with Handler.
	public void OnNavigate(InputValue input)
	{
		OnAxis(AxisType.LNav, input);
	}

	public void OnRightNavigate(InputValue input)
	{
		OnAxis(AxisType.RNav, input);
	}

	public void OnLB(InputValue value)
	{
		// isPressed is true on press and false on release, which selects between the press and
		// release handler lists. The methods below follow the same pattern.
		if (value.isPressed)
		{
			OnButton(ButtonType.LB);
			return;
		}
		OnRelease(ButtonType.LB);
	}

	public void OnRB(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.RB);
			return;
		}
		OnRelease(ButtonType.RB);
	}

	public void OnLT(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.LT);
			return;
		}
		OnRelease(ButtonType.LT);
	}

	public void OnRT(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.RT);
			return;
		}
		OnRelease(ButtonType.RT);
	}

	public void OnA(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.A);
			return;
		}
		OnRelease(ButtonType.A);
	}

	public void OnB(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.B);
			return;
		}
		OnRelease(ButtonType.B);
	}

	public void OnX(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.X);
			return;
		}
		OnRelease(ButtonType.X);
	}

	public void OnY(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.Y);
			return;
		}
		OnRelease(ButtonType.Y);
	}

	public void OnMenu(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.Menu);
			return;
		}
		OnRelease(ButtonType.Menu);
	}

	public void OnView(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.View);
			return;
		}
		OnRelease(ButtonType.View);
	}

	public void OnCancel(InputValue value)
	{
		if (value.isPressed)
		{
			// The Cancel action is reported as the ESC button type.
			OnButton(ButtonType.ESC);
			return;
		}
		OnRelease(ButtonType.ESC);
	}

	public void OnUp(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.Up);
			return;
		}
		OnRelease(ButtonType.Up);
	}

	public void OnRight(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.Right);
			return;
		}
		OnRelease(ButtonType.Right);
	}

	public void OnLeft(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.Left);
			return;
		}
		OnRelease(ButtonType.Left);
	}

	public void OnDown(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.Down);
			return;
		}
		OnRelease(ButtonType.Down);
	}

	public void OnLeftMove(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.LeftMove);
			return;
		}
		OnRelease(ButtonType.LeftMove);
	}

	public void OnRightMove(InputValue value)
	{
		if (value.isPressed)
		{
			OnButton(ButtonType.RightMove);
			return;
		}
		OnRelease(ButtonType.RightMove);
	}

	private void OnButton(ButtonType type)
	{
		// A type with no bindings is a no-op.
		if (!ButtonHandler.ContainsKey(type))
		{
			return;
		}
		foreach (var input in Filter(ButtonHandler[type]))
		{
			input.Func();
		}
	}

	private void OnRelease(ButtonType type)
	{
		if (!ReleaseHandler.ContainsKey(type))
		{
			return;
		}
		foreach (var input in Filter(ReleaseHandler[type]))
		{
			input.Func();
		}
	}

	private void OnAxis(AxisType type, InputValue value)
	{
		if (!AxisHandler.ContainsKey(type))
		{
			return;
		}
		foreach (var input in Filter(AxisHandler[type]))
		{
			// Axis handlers receive the raw InputValue and read it themselves.
			input.Func(value);
		}
	}

	private void Update()
	{
		var pin = GetComponent<PlayerInput>();
		// Acts only when the scheme differs from last frame and no object asked to block the swap.
		if (PreScheme != pin.currentControlScheme && BlockSwap.Count == 0)
		{
			if (pin.currentControlScheme == "Gamepad")
			{
				// Change Focus
				if (FocusStack.Top)
				{
					// Gives focus to the top FocusStack element, so gamepad navigation has a
					// starting selection.
					FocusStack.Top.GetComponent<UIElement>().TriggerFocus();
				}
				Cursor.visible = false;
			}
			else
			{
				// The setter clears both LastFocus and the EventSystem selection.
				Focused = null;
				Cursor.visible = true;
			}
		}
		// Updated even when the swap was blocked, so a change made during a blocked frame is not
		// acted on in a later frame.
		PreScheme = pin.currentControlScheme;
		BlockSwap.Clear();

		// reset last focus if next focus object doesn't exist;
		if (EventSystem.current.currentSelectedGameObject == LastFocus)
		{
			return;
		}
		// An emptied selection, such as a click on empty space, is restored to LastFocus.
		if (EventSystem.current.currentSelectedGameObject == null)
		{
			EventSystem.current.SetSelectedGameObject(LastFocus);
			return;
		}
		// Only objects with a FocusHandler become the new LastFocus. Any other selection is
		// reverted below.
		if (EventSystem.current.currentSelectedGameObject.GetComponent<FocusHandler>())
		{
			LastFocus = EventSystem.current.currentSelectedGameObject;
			return;
		}
		EventSystem.current.SetSelectedGameObject(LastFocus);
	}
}
