// Stand-in for the engine's Input System package (UnityEngine.InputSystem): keyboard, mouse, touchscreen and gamepads, driven by code.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine
{
    // The engine's older key codes (ASCII values where there is one); the game reads them through its input wrapper.
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }
}

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Imitates the input package's devices so that code can drive them: Press, Release, Set and
    /// MoveTo change control values and make a device current. InputState.EndFrame, called by the
    /// frame loop, clears the per-frame flags and deltas. Buttons grouped under a key such as
    /// anyKey or shiftKey press and release along with their members.
    /// </summary>
    public abstract class InputControl
    {
        public string name { get; internal set; }
        public InputDevice device { get; internal set; }

        public override string ToString() => name;
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        public abstract TValue value { get; }
        public TValue ReadValue() => value;
    }

    public class InputDevice
    {
        static int nextId = 1;

        public int deviceId { get; } = nextId++;

        internal virtual void MakeCurrent() { }

        internal T Make<T>(T control, string name) where T : InputControl
        {
            control.name = name;
            control.device = this;
            return control;
        }
    }

    // Stand-in driving API: the frame loop calls EndFrame after each frame's LateUpdate; it ends the
    // "this frame" flags of buttons pressed or released since the last call and zeroes mouse delta and scroll.
    public static class InputState
    {
        static readonly List<ButtonControl> changed = new List<ButtonControl>();
        static readonly List<Vector2Control> perFrame = new List<Vector2Control>();

        internal static void Changed(ButtonControl b) { if (!changed.Contains(b)) changed.Add(b); }
        internal static void PerFrame(Vector2Control v) { if (!perFrame.Contains(v)) perFrame.Add(v); }

        public static void EndFrame()
        {
            foreach (ButtonControl b in changed) b.EndFrame();
            changed.Clear();
            foreach (Vector2Control v in perFrame) v.SetRaw(Vector2.zero);
            perFrame.Clear();
        }
    }

    public enum Key
    {
        None, Space, Enter, Tab, Backquote, Quote, Semicolon, Comma, Period, Slash, Backslash,
        LeftBracket, RightBracket, Minus, Equals,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Digit1, Digit2, Digit3, Digit4, Digit5, Digit6, Digit7, Digit8, Digit9, Digit0,
        LeftShift, RightShift, LeftAlt, RightAlt, LeftCtrl, RightCtrl, LeftMeta, RightMeta, ContextMenu,
        Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Backspace, PageDown, PageUp, Home, End, Insert, Delete,
        CapsLock, NumLock, PrintScreen, ScrollLock, Pause,
        NumpadEnter, NumpadDivide, NumpadMultiply, NumpadPlus, NumpadMinus, NumpadPeriod, NumpadEquals,
        Numpad0, Numpad1, Numpad2, Numpad3, Numpad4, Numpad5, Numpad6, Numpad7, Numpad8, Numpad9,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    }

    // Present from the start, as on a PC.
    public class Keyboard : InputDevice
    {
        public static Keyboard current { get; } = new Keyboard();

        readonly Dictionary<Key, KeyControl> keys = new Dictionary<Key, KeyControl>();

        // Pressed while any key (or, for shift and ctrl, either side's key) is held.
        public ButtonControl anyKey { get; }
        public ButtonControl shiftKey { get; }
        public ButtonControl ctrlKey { get; }

        Keyboard()
        {
            anyKey = Make(new ButtonControl(), "anyKey");
            shiftKey = Make(new ButtonControl(), "shift");
            ctrlKey = Make(new ButtonControl(), "ctrl");
            foreach (Key k in Enum.GetValues(typeof(Key)))
            {
                if (k == Key.None) continue;
                // Control names are the enum names, such as "A" or "LeftShift", where the package
                // names keys in lowercase.
                var kc = Make(new KeyControl(k), k.ToString());
                kc.AddGroup(anyKey);
                if (k == Key.LeftShift || k == Key.RightShift) kc.AddGroup(shiftKey);
                if (k == Key.LeftCtrl || k == Key.RightCtrl) kc.AddGroup(ctrlKey);
                keys[k] = kc;
            }
        }

        public KeyControl this[Key key] => keys.TryGetValue(key, out KeyControl kc) ? kc : null;

        public KeyControl aKey => this[Key.A];
        public KeyControl dKey => this[Key.D];
        public KeyControl eKey => this[Key.E];
        public KeyControl qKey => this[Key.Q];
        public KeyControl sKey => this[Key.S];
        public KeyControl wKey => this[Key.W];
        public KeyControl xKey => this[Key.X];
        public KeyControl zKey => this[Key.Z];
        public KeyControl spaceKey => this[Key.Space];
        public KeyControl enterKey => this[Key.Enter];
        public KeyControl escapeKey => this[Key.Escape];
        public KeyControl upArrowKey => this[Key.UpArrow];
        public KeyControl downArrowKey => this[Key.DownArrow];
        public KeyControl leftArrowKey => this[Key.LeftArrow];
        public KeyControl rightArrowKey => this[Key.RightArrow];
    }

    // Positions are in screen pixels, origin bottom left.
    public class Pointer : InputDevice
    {
        public Vector2Control position { get; }
        public Vector2Control delta { get; }

        internal Pointer()
        {
            position = Make(new Vector2Control(), "position");
            delta = Make(new Vector2Control(true), "delta");
        }

        // Stand-in driving API: moves the pointer and adds the move to this frame's delta.
        public void MoveTo(Vector2 screenPosition)
        {
            delta.Set(delta.value + (screenPosition - position.value));
            position.Set(screenPosition);
        }
    }

    // Present from the start, as on a PC.
    public class Mouse : Pointer
    {
        public static Mouse current { get; } = new Mouse();

        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public ButtonControl middleButton { get; }
        public Vector2Control scroll { get; }

        Mouse()
        {
            leftButton = Make(new ButtonControl(), "leftButton");
            rightButton = Make(new ButtonControl(), "rightButton");
            middleButton = Make(new ButtonControl(), "middleButton");
            scroll = Make(new Vector2Control(true), "scroll");
        }
    }

    public enum TouchPhase { None, Began, Moved, Ended, Canceled, Stationary }

    // Present from the start, as the mouse; a finger is driven through its touch's press and position.
    public class Touchscreen : Pointer
    {
        public static Touchscreen current { get; } = new Touchscreen();
        /// <summary>
        /// A single finger slot, where the package's touchscreen has several.
        /// </summary>
        public IReadOnlyList<TouchControl> touches { get; } = new[] { new TouchControl() };

        Touchscreen() { }
    }

    public class Gamepad : InputDevice
    {
        static readonly List<Gamepad> gamepads = new List<Gamepad>();

        // The most recently added or used gamepad; null while none is plugged in.
        public static Gamepad current { get; private set; }
        public static IReadOnlyList<Gamepad> all => gamepads;

        public ButtonControl buttonSouth { get; }
        public ButtonControl buttonEast { get; }
        public ButtonControl buttonWest { get; }
        public ButtonControl buttonNorth { get; }
        public ButtonControl leftShoulder { get; }
        public ButtonControl rightShoulder { get; }
        /// <summary>
        /// Triggers here are buttons that read only 0 or 1, where the package's triggers give
        /// analog values in between.
        /// </summary>
        public ButtonControl leftTrigger { get; }
        public ButtonControl rightTrigger { get; }
        public ButtonControl leftStickButton { get; }
        public ButtonControl rightStickButton { get; }
        public ButtonControl startButton { get; }
        public ButtonControl selectButton { get; }
        public Vector2Control leftStick { get; }
        public Vector2Control rightStick { get; }
        public DpadControl dpad { get; }

        Gamepad()
        {
            buttonSouth = Make(new ButtonControl(), "buttonSouth");
            buttonEast = Make(new ButtonControl(), "buttonEast");
            buttonWest = Make(new ButtonControl(), "buttonWest");
            buttonNorth = Make(new ButtonControl(), "buttonNorth");
            leftShoulder = Make(new ButtonControl(), "leftShoulder");
            rightShoulder = Make(new ButtonControl(), "rightShoulder");
            leftTrigger = Make(new ButtonControl(), "leftTrigger");
            rightTrigger = Make(new ButtonControl(), "rightTrigger");
            leftStickButton = Make(new ButtonControl(), "leftStickButton");
            rightStickButton = Make(new ButtonControl(), "rightStickButton");
            startButton = Make(new ButtonControl(), "start");
            selectButton = Make(new ButtonControl(), "select");
            leftStick = Make(new Vector2Control(), "leftStick");
            rightStick = Make(new Vector2Control(), "rightStick");
            dpad = Make(new DpadControl(), "dpad");
            foreach (ButtonControl b in new[] { dpad.up, dpad.down, dpad.left, dpad.right })
                b.device = this;
        }

        internal override void MakeCurrent() { if (gamepads.Contains(this)) current = this; }

        // Stand-in driving API: plug in a new gamepad (it becomes current) or unplug one (default: current).
        public static Gamepad Add()
        {
            var g = new Gamepad();
            gamepads.Add(g);
            current = g;
            return g;
        }

        public static void Remove(Gamepad gamepad = null)
        {
            gamepads.Remove(gamepad ?? current);
            if (current == null || !gamepads.Contains(current))
                current = gamepads.Count > 0 ? gamepads[gamepads.Count - 1] : null;
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class AxisControl : InputControl<float>
    {
        float current;

        public override float value => current;
        internal void SetRaw(float v) => current = v;
    }

    // Stand-in driving API: Press() and Release(). isPressed holds between them; wasPressedThisFrame and
    // wasReleasedThisFrame stay true until the next InputState.EndFrame().
    public class ButtonControl : AxisControl
    {
        bool pressed, pressedThisFrame, releasedThisFrame;
        List<ButtonControl> groups;
        List<ButtonControl> members;

        public bool isPressed => pressed;
        public bool wasPressedThisFrame => pressedThisFrame;
        public bool wasReleasedThisFrame => releasedThisFrame;
        public override float value => pressed ? 1f : 0f;

        public void Press()
        {
            device?.MakeCurrent();
            if (pressed) return;
            pressed = pressedThisFrame = true;
            Changed();
        }

        public void Release()
        {
            if (!pressed) return;
            pressed = false;
            releasedThisFrame = true;
            Changed();
        }

        void Changed()
        {
            InputState.Changed(this);
            if (groups == null) return;
            foreach (ButtonControl g in groups)
            {
                bool any = g.members.Exists(m => m.pressed);
                if (any) g.Press(); else g.Release();
            }
        }

        internal void AddGroup(ButtonControl group)
        {
            (groups ??= new List<ButtonControl>()).Add(group);
            (group.members ??= new List<ButtonControl>()).Add(this);
        }

        internal void EndFrame() { pressedThisFrame = releasedThisFrame = false; }
    }

    public class KeyControl : ButtonControl
    {
        public Key keyCode { get; }

        internal KeyControl(Key key) { keyCode = key; }
    }

    // One finger slot of a touchscreen. Stand-in driving API: position.Set, then press.Press() and Release();
    // the phase follows the press: Began the frame it goes down, Ended the frame it goes up, else Stationary.
    public class TouchControl : InputControl
    {
        /// <summary>
        /// These controls are not made through Make, so their name and device stay null and
        /// pressing them never makes a device current.
        /// </summary>
        public ButtonControl press { get; } = new ButtonControl();
        public TouchPhaseControl phase { get; }
        public Vector2Control position { get; } = new Vector2Control();
        public IntegerControl touchId { get; } = new IntegerControl();

        public TouchControl() { phase = new TouchPhaseControl(press); }
    }

    public class TouchPhaseControl : InputControl<TouchPhase>
    {
        readonly ButtonControl press;

        internal TouchPhaseControl(ButtonControl press) { this.press = press; }
        /// <summary>
        /// Never Moved or Canceled here, however the position changes, unlike the package, which
        /// reports Moved when a touch moves.
        /// </summary>
        public override TouchPhase value => press.wasPressedThisFrame ? TouchPhase.Began : press.wasReleasedThisFrame ? TouchPhase.Ended : press.isPressed ? TouchPhase.Stationary : TouchPhase.None;
    }

    public class IntegerControl : InputControl<int>
    {
        /// <summary>
        /// Always 0, so every touch shares one id, where the package gives each touch its own and
        /// keeps 0 for no touch.
        /// </summary>
        public override int value => 0;
    }

    // Stand-in driving API: Set(Vector2). Mouse delta and scroll go back to zero at InputState.EndFrame().
    public class Vector2Control : InputControl<Vector2>
    {
        readonly bool perFrame;

        public AxisControl x { get; protected set; } = new AxisControl();
        public AxisControl y { get; protected set; } = new AxisControl();
        public override Vector2 value => new Vector2(x.value, y.value);

        public Vector2Control() { }
        internal Vector2Control(bool resetEachFrame) { perFrame = resetEachFrame; }

        public void Set(Vector2 v)
        {
            SetRaw(v);
            if (perFrame) InputState.PerFrame(this);
            if (v != Vector2.zero) device?.MakeCurrent();
        }

        internal void SetRaw(Vector2 v)
        {
            x.SetRaw(v.x);
            y.SetRaw(v.y);
        }
    }

    // Driven through its four buttons; a diagonal reads as a unit vector.
    public class DpadControl : Vector2Control
    {
        public ButtonControl up { get; } = new ButtonControl { name = "up" };
        public ButtonControl down { get; } = new ButtonControl { name = "down" };
        public ButtonControl left { get; } = new ButtonControl { name = "left" };
        public ButtonControl right { get; } = new ButtonControl { name = "right" };

        public DpadControl()
        {
            x = new Axis(this, true);
            y = new Axis(this, false);
        }

        public override Vector2 value => new Vector2(right.value - left.value, up.value - down.value).normalized;

        class Axis : AxisControl
        {
            readonly DpadControl dpad;
            readonly bool isX;

            public Axis(DpadControl dpad, bool isX) { this.dpad = dpad; this.isX = isX; }
            public override float value => isX ? dpad.value.x : dpad.value.y;
        }
    }
}
