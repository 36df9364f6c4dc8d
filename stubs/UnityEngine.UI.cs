// Part of the plain stand-in for the Unity engine (see UnityEngine.cs): the UI components.
using System;

namespace UnityEngine.UI;

public class Image : Behaviour
{
    public Sprite sprite;
    float fill = 1;

    public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
}

public class Slider : Behaviour
{
    public float minValue, maxValue = 1;
    float current;

    public float value { get => current; set => current = Math.Clamp(value, minValue, maxValue); }
}

public class Text : Behaviour
{
    public string text;
}
