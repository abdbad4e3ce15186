// A plain stand-in of the engine's UI and text types, not the engine itself: only the members that the
// scripts in src/ call, and the click and value-changed hooks that example/ wires as a scene would.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Component
    {
        public bool interactable = true;
        public Action onClick;

        public void Click()
        {
            if (interactable && gameObject.activeInHierarchy)
            {
                onClick?.Invoke();
            }
        }
    }

    public class Slider : Component
    {
        private float current;
        public Action onValueChanged;

        public float value
        {
            get => current;
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged?.Invoke();
                }
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
        public float fontSize = 36;
    }

    public class TMP_Dropdown : Component
    {
        public int value;
    }
}
