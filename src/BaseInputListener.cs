/*
 * Registers the component with the persistent InputManager while it is enabled and removes it when
 * disabled. It receives input only when it is active and enabled and its group is 0 or matches the
 * manager's top group.
 */
using UnityEngine;


namespace Game
{
    public class BaseInputListener : MonoBehaviour
    {
        public int inputGroup;

        protected virtual void OnEnable()
        {
            BasePersistentSingleton<InputManager>.Instance.AddInputListener(this);
        }
        protected virtual void OnDisable()
        {
            // Only unregisters when a manager instance still exists.
            if (BasePersistentSingleton<InputManager>.HasInstace())
                BasePersistentSingleton<InputManager>.Instance.RemoveInputListener(this);
        }

        public virtual bool IsListenerVisible()
        {
            return gameObject.activeInHierarchy && enabled;
        }
        public virtual bool IsListenerReceivingInput()
        {
            // Group 0 always passes; for example, group 2 passes only while topGroup is 2.
            return IsListenerVisible() && (inputGroup == 0 || inputGroup == BasePersistentSingleton<InputManager>.Instance.topGroup);
        }
        public virtual void SetInteractable(bool state) { }
        public virtual bool IsInteractable()
        {
            return true;
        }
        public virtual void Press(bool doublePress) { }

    }
}
