// Stand-in for the ColorPicker asset (the "Picker 2.0" colour picker UI): holds the current colour and
// fires onValueChanged when it changes, whether set by a script or by the user (the player sets it).
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable] public class ColorChangedEvent : UnityEvent<Color> { }

public class ColorPicker : MonoBehaviour
{
    [SerializeField] Color color = Color.red;
    public ColorChangedEvent onValueChanged = new ColorChangedEvent();

    /// <summary>Setting a different colour fires onValueChanged; the same colour fires nothing.</summary>
    public Color CurrentColor
    {
        get => color;
        set
        {
            if (color == value) return;
            color = value;
            onValueChanged.Invoke(color);
        }
    }
}
