// Stand-in for the Unity engine (not Unity): the slider and the text the scripts set.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        private string shown;

        public string text
        {
            get => shown;
            set
            {
                if (value != shown)
                {
                    Engine.Print($"text {name}: {value}");
                }
                shown = value;
            }
        }
    }
}
