/*
 * Shows or hides each listed GameObject every frame according to the input modes it is flagged
 * for. An element is active when any of its flags matches the hub's current mode, so an element
 * with no flags stays hidden. The same pass also runs on enable and, when hub and device manager
 * instances still exist, on disable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class BaseUIInputEnabler : MonoBehaviour
    {
        private GlobalHub GHub => GlobalHub.Instance;

        //-----

        [Serializable]
        public class BaseUIEnablerElement
        {
            public GameObject gameobject;
            public bool gamepad;
            public bool touch;
            public bool mousekeyboard;
        }

        [SerializeField]
        protected List<BaseUIEnablerElement> elements = new List<BaseUIEnablerElement>();

        protected virtual void OnEnable()
        {
            EnableElements();
        }

        protected virtual void OnDisable()
        {
            if (GlobalHub.HasInstace() && DeviceManager.HasInstace())
            {
                EnableElements();
            }
        }

        protected virtual void Update()
        {
            EnableElements();
        }

        protected virtual void EnableElements()
        {
            foreach (var element in elements)
            {
                GameObject go = element.gameobject;
                // E.g. an element flagged for gamepad and touch is shown with a gamepad or touch
                // input and hidden under mouse and keyboard.
                bool showElement = (element.gamepad && GHub.IsGamepad) || (element.mousekeyboard && GHub.IsMouseKeyboard) || (element.touch && GHub.IsTouch);
                BaseUtility.SetActive(go, showElement);
            }
        }
    }
}
