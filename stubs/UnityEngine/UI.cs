// Stand-in for the Unity engine's UI (not Unity itself): Text, Image and Button.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>
        /// Nothing here invokes onClick on a click or checks interactable, unlike Unity's Button.
        /// </summary>
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) { listeners.Add(call); }

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                    call();
            }
        }
    }
}
