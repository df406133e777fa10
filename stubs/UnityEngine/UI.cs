// Stand-in for Unity's UnityEngine.UI controls: only the members the scripts use. Clicking,
// toggling and typing come from the host (example/), which acts as the player would.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ToggleGroup : Behaviour
    {
        public bool allowSwitchOff;
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        private bool on;

        // 改变时调用 onValueChanged；同组中打开一个会关掉其他的
        public bool isOn
        {
            get { return on; }
            set
            {
                if (group != null && !value && on && !group.allowSwitchOff && !OtherOnInGroup())
                {
                    return;
                }
                if (on == value)
                {
                    return;
                }
                on = value;
                if (on && group != null)
                {
                    foreach (Toggle other in GroupMembers())
                    {
                        if (other != this && other.on)
                        {
                            other.on = false;
                            other.onValueChanged.Invoke(false);
                        }
                    }
                }
                onValueChanged.Invoke(on);
            }
        }

        private bool OtherOnInGroup()
        {
            foreach (Toggle other in GroupMembers())
            {
                if (other != this && other.on)
                {
                    return true;
                }
            }
            return false;
        }

        private List<Toggle> GroupMembers()
        {
            List<Toggle> list = new List<Toggle>();
            // Scans every live Toggle with the same group, including inactive ones, unlike Unity,
            // where a disabled Toggle leaves its ToggleGroup and is not switched off.
            foreach (Behaviour b in Engine.behaviours)
            {
                if (b is Toggle t && t.group == group && !t.IsDestroyed())
                {
                    list.Add(t);
                }
            }
            return list;
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        private string content = "";

        public string text
        {
            get { return content; }
            set
            {
                string v = value ?? "";
                if (v == content)
                {
                    return;
                }
                content = v;
                onValueChanged.Invoke(content);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1;
        private float current;

        public float value
        {
            get { return current; }
            set
            {
                float v = value < minValue ? minValue : value > maxValue ? maxValue : value;
                if (v == current)
                {
                    return;
                }
                current = v;
                onValueChanged.Invoke(current);
            }
        }
    }
}
