// Stand-in for Unity's UI (Image, Slider) and TextMeshPro (TMP_Text): they hold their values and
// draw nothing.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        float current;

        // Kept within 0 to 1.
        public float value
        {
            get => current;
            set => current = Math.Clamp(value, 0f, 1f);
        }
    }
}

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text;
    }
}
