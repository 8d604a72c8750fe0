/*
 * Assigns input devices to numbered player slots. Each frame FillDevices builds fresh state packs
 * for every gamepad, plus one for keyboard and mouse when allowed. It then re-matches occupied
 * slots to their devices and lets unclaimed devices join by pressing a button or pushing the
 * stick. GetInputActions hands out the state stored in a slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Game
{
    public class BaseMultiplayerManager : BasePersistentSingleton<BaseMultiplayerManager>
    {
        public int maxPlayers = 4;
        public bool allowKeyboard = true;

        protected class GamepadStatePack
        {
            public BaseMultiplayerGamepadState gamepadState;
            public bool used;
            public int deviceId = -1;
        }

        /// <summary>
        /// Slot i belongs to player i + 1; null means never joined, and used false means its device
        /// was not found this frame.
        /// </summary>
        protected GamepadStatePack[] inputs;
        protected List<Gamepad> unusedGamepads = new List<Gamepad>();

        protected override void Awake()
        {
            base.Awake();
            ResetDevices();
        }

        /// <summary>
        /// Replaces every slot, so all players must join again.
        /// </summary>
        public virtual void ResetDevices()
        {
            inputs = new GamepadStatePack[maxPlayers];
            FillDevices();
        }

        protected virtual void Update()
        {
            FillDevices();
        }

        protected virtual void FillDevices()
        {
            List<GamepadStatePack> packs = new List<GamepadStatePack>();

            //Get all gamepads
            foreach (Gamepad gamepad in Gamepad.all)
            {
                var tmpPack = new GamepadStatePack();
                tmpPack.deviceId = gamepad.deviceId;
                tmpPack.gamepadState = new BaseMultiplayerGamepadState();
                tmpPack.gamepadState.FillWithGamepad(gamepad);
                packs.Add(tmpPack);
            }

            if (allowKeyboard && Keyboard.current != null)
            {
                var tmpPack = new GamepadStatePack();
                // This step is skipped while no keyboard is attached, even when allowKeyboard is
                // true.
                tmpPack.deviceId = Keyboard.current.deviceId;
                tmpPack.gamepadState = new BaseMultiplayerGamepadState();
                tmpPack.gamepadState.FillWithMouseAndKeyboard();
                packs.Add(tmpPack);
            }

            var used = 0;

            //clear unused
            for (int i = 0; i < inputs.Length; ++i)
            {
                if (inputs[i] != null)
                {
                    inputs[i].used = false;

                    foreach (var state in packs)
                    {
                        if (state != null && (!state.used) && (inputs[i].gamepadState.isGamepad == state.gamepadState.isGamepad) && (inputs[i].deviceId == state.deviceId))
                        {
                            inputs[i] = state;
                            state.used = true;
                            ++used;
                        }
                    }
                }
            }

            //check to see if any unused devices were used      
            foreach (var state in packs)
            {
                for (int i = 0; i < inputs.Length; ++i)
                {
                    if (state != null && (!state.used) && JoinButtonWasPressed(state.gamepadState))
                    {
                        if (inputs[i] == null || (inputs[i].used == false) || (state.gamepadState.isGamepad && (inputs[i].gamepadState.isGamepad == false) && used == maxPlayers))
                        {
                            inputs[i] = state;
                            state.used = true;
                        }
                    }
                }
            }
        }

        protected virtual bool JoinButtonWasPressed(BaseMultiplayerGamepadState gs)
        {
            if (gs.GetAnyButtonDown())
            {
                return true;
            }

            // A D-pad or left stick push past half its range also counts as joining.
            if (gs.GetDpadAndLeftJoystickValue().magnitude > 0.5f)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// playerNum is 1-based: 1 reads slot 0, while 0, negatives or numbers above maxPlayers
        /// give null. Slots get new state objects every frame, so the returned object should be
        /// fetched again each frame.
        /// </summary>
        public virtual BaseMultiplayerGamepadState GetInputActions(int playerNum)
        {
            if (playerNum <= 0 || inputs.Length < playerNum || inputs[playerNum - 1] == null || !inputs[playerNum - 1].used)
            {
                return null;
            }

            return inputs[playerNum - 1].gamepadState;
        }
    }
}
