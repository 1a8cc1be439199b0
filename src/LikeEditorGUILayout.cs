/*
 * Draws Unity GUILayout text fields for editing int, float, Vector2, Vector3 and Vector4 values,
 * each field identified by a control name. All fields go through InternalField, which keeps the
 * text of the focused field from one frame to the next. Two static fields hold that text and the
 * name of the control it belongs to, and every field shares them. The vector methods place one
 * labelled float field per component in a horizontal row.
 */
using UnityEngine;
using System;

public sealed class LikeEditorGUILayout {
    /// <summary>
    /// A single buffer serves every field; it holds the text of whichever control
    /// lastFocusControlName names.
    /// </summary>
    static string buffer = string.Empty;
    static string lastFocusControlName = string.Empty;

    /// <summary>
    /// Overloads without a style use the skin's textField style.
    /// </summary>
    public static int IntField (string controlName, int value, params GUILayoutOption[] options) {
        return IntField(controlName, value, GUI.skin.textField, options);
    }
    
    public static int IntField (string controlName, int value, GUIStyle style, params GUILayoutOption[] options) {
        return InternalField(controlName, value, (defaultValue, text) => ParseUtil.Int.SafeParse(text, defaultValue), style, options);
    }
    
    public static float FloatField (string controlName, float value, params GUILayoutOption[] options) {
        return FloatField(controlName, value, GUI.skin.textField, options);
    }
    
    public static float FloatField (string controlName, float value, GUIStyle style, params GUILayoutOption[] options) {
        return InternalField(controlName, value, (defaultValue, text) => ParseUtil.Float.SafeParse(text, defaultValue), style, options);
    }
    
    /// <summary>
    /// Generic core for int and float: safeParser gets the incoming value and the current text and
    /// returns the field's result.
    /// </summary>
    static T InternalField<T> (string controlName, T value, Func<T, string, T> safeParser, GUIStyle style, params GUILayoutOption[] options) {
        T result = value;
        // While the named control has focus its raw text is kept between frames; otherwise the
        // text is rebuilt from the value.
        string focused = GUI.GetNameOfFocusedControl();
        string text;
        if (focused == controlName) {
            // The buffer is refilled from the value only when focus has moved onto this name, so
            // text typed on earlier frames isn't overwritten.
            if (lastFocusControlName != controlName) {
                buffer = value.ToString();
                lastFocusControlName = controlName;
            }
            text = buffer;
        } else {
            text = value.ToString();
        }
        // Naming the text field lets next frame's GetNameOfFocusedControl match it; the focus read
        // above reflects the state before this field is drawn.
        GUI.SetNextControlName(controlName);
        text = GUILayout.TextField(text, style, options);
        if (focused == controlName) {
            buffer = text;
        }
        // Parsing runs on every call, focused or not, with the incoming value passed as the
        // parser's fallback argument.
        result = safeParser(value, text);
        return result;
    }
    
    public static Vector2 Vector2 (string controlName, Vector2 value) {
        GUILayout.BeginHorizontal();
        {
            GUILayout.Label("X", GUILayout.ExpandWidth(false));
            // The component suffix gives each field its own control name, e.g. "pos" becomes
            // "pos.x" and "pos.y", so focus and buffer are tracked per component.
            value.x = FloatField(controlName + ".x", value.x);
            GUILayout.Label("Y", GUILayout.ExpandWidth(false));
            value.y = FloatField(controlName + ".y", value.y);
        }
        GUILayout.EndHorizontal();
        return value;
    }
    
    public static Vector3 Vector3 (string controlName, Vector3 value) {
        GUILayout.BeginHorizontal();
        {
            GUILayout.Label("X", GUILayout.ExpandWidth(false));
            value.x = FloatField(controlName + ".x", value.x);
            GUILayout.Label("Y", GUILayout.ExpandWidth(false));
            value.y = FloatField(controlName + ".y", value.y);
            GUILayout.Label("Z", GUILayout.ExpandWidth(false));
            value.z = FloatField(controlName + ".z", value.z);
        }
        GUILayout.EndHorizontal();
        return value;
    }
    
    public static Vector4 Vector4 (string controlName, Vector4 value) {
        GUILayout.BeginHorizontal();
        {
            GUILayout.Label("X", GUILayout.ExpandWidth(false));
            value.x = FloatField(controlName + ".x", value.x);
            GUILayout.Label("Y", GUILayout.ExpandWidth(false));
            value.y = FloatField(controlName + ".y", value.y);
            GUILayout.Label("Z", GUILayout.ExpandWidth(false));
            value.z = FloatField(controlName + ".z", value.z);
            GUILayout.Label("W", GUILayout.ExpandWidth(false));
            value.w = FloatField(controlName + ".w", value.w);
        }
        GUILayout.EndHorizontal();
        return value;
    }
}
