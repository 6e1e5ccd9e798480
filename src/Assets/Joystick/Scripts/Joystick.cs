/*
 * Declares the joystick placement modes and which input axes a joystick reports.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public enum JoystickType { Fixed, Floating, Dynamic }
public enum AxisOptions { Both, Horizontal, Vertical }
