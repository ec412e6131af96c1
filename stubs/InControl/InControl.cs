// Stand-in for the InControl input library. No controller hardware is read: Devices starts empty and
// ActiveDevice is InputDevice.Null (nothing pressed). Devices can be attached through
// InputManager.AttachDevice and driven through InputControl.SetValue; InControlManager advances
// their state once per frame.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    /// <summary>Stick and D-pad directions first, then Command, then the buttons.</summary>
    public enum InputControlType
    {
        None,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        Command,
        Action1, LeftBumper, RightBumper,
    }

    /// <summary>One button or axis direction of a device.</summary>
    public class InputControl
    {
        public static readonly InputControl Null = new InputControl();

        /// <summary>The value must exceed this for the control to count as pressed.</summary>
        public float StateThreshold;
        float value;
        bool thisState;
        bool lastState;

        public bool IsPressed { get { return thisState; } }
        public bool WasPressed { get { return thisState && !lastState; } }

        /// <summary>Sets the control's raw value (0 to 1, or -1 to 1); it counts from the next update.</summary>
        public void SetValue(float newValue)
        {
            if (this != Null) value = newValue;
        }

        internal void Update()
        {
            lastState = thisState;
            thisState = Mathf.Abs(value) > StateThreshold;
        }
    }

    /// <summary>A controller and its controls.</summary>
    public class InputDevice
    {
        /// <summary>The device with no controls, standing for "no controller".</summary>
        public static readonly InputDevice Null = new InputDevice("None");

        readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

        public InputDevice(string name)
        {
            Name = name;
            Meta = "";
        }

        public string Name { get; set; }
        public string Meta { get; set; }
        /// <summary>The rumble intensity last asked for.</summary>
        public float VibrationIntensity { get; private set; }

        public InputControl AddControl(InputControlType controlType)
        {
            InputControl control = new InputControl();
            controls[controlType] = control;
            return control;
        }

        public bool HasControl(InputControlType controlType) { return controls.ContainsKey(controlType); }

        public InputControl GetControl(InputControlType controlType)
        {
            InputControl control;
            return controls.TryGetValue(controlType, out control) ? control : InputControl.Null;
        }

        public InputControl LeftStickUp { get { return GetControl(InputControlType.LeftStickUp); } }
        public InputControl LeftStickDown { get { return GetControl(InputControlType.LeftStickDown); } }
        public InputControl LeftStickLeft { get { return GetControl(InputControlType.LeftStickLeft); } }
        public InputControl LeftStickRight { get { return GetControl(InputControlType.LeftStickRight); } }
        public InputControl RightStickUp { get { return GetControl(InputControlType.RightStickUp); } }
        public InputControl RightStickDown { get { return GetControl(InputControlType.RightStickDown); } }
        public InputControl RightStickLeft { get { return GetControl(InputControlType.RightStickLeft); } }
        public InputControl RightStickRight { get { return GetControl(InputControlType.RightStickRight); } }
        public InputControl DPadUp { get { return GetControl(InputControlType.DPadUp); } }
        public InputControl DPadDown { get { return GetControl(InputControlType.DPadDown); } }
        public InputControl DPadLeft { get { return GetControl(InputControlType.DPadLeft); } }
        public InputControl DPadRight { get { return GetControl(InputControlType.DPadRight); } }

        public bool CommandWasPressed { get { return GetControl(InputControlType.Command).WasPressed; } }

        public bool AnyButtonIsPressed
        {
            get
            {
                foreach (KeyValuePair<InputControlType, InputControl> kvp in controls)
                    if (kvp.Key > InputControlType.Command && kvp.Value.IsPressed) return true;
                return false;
            }
        }

        public bool AnyButtonWasPressed
        {
            get
            {
                foreach (KeyValuePair<InputControlType, InputControl> kvp in controls)
                    if (kvp.Key > InputControlType.Command && kvp.Value.WasPressed) return true;
                return false;
            }
        }

        public void Vibrate(float intensity) { VibrationIntensity = intensity; }

        /// <summary>Advances every control one frame; true if any of them was pressed in it.</summary>
        internal bool Update()
        {
            bool anyWasPressed = false;
            foreach (InputControl control in controls.Values)
            {
                control.Update();
                anyWasPressed |= control.WasPressed;
            }
            return anyWasPressed;
        }
    }

    public static class InputManager
    {
        static readonly List<InputDevice> devices = new List<InputDevice>();

        /// <summary>Names this stand-in where the library's version is shown.</summary>
        public static string Version { get { return "stand-in"; } }

        public static ReadOnlyCollection<InputDevice> Devices { get; } = devices.AsReadOnly();
        /// <summary>The attached device pressed most recently, or InputDevice.Null.</summary>
        public static InputDevice ActiveDevice { get; private set; } = InputDevice.Null;

        public static event Action<InputDevice> OnDeviceAttached;
        public static event Action<InputDevice> OnDeviceDetached;
        public static event Action<InputDevice> OnActiveDeviceChanged;

        static readonly KeyCode[] keyboardKeys = Array.FindAll((KeyCode[])Enum.GetValues(typeof(KeyCode)), key => key != KeyCode.None && key < KeyCode.Mouse0);

        /// <summary>True while any keyboard key (not a mouse or joystick button) is held.</summary>
        public static bool AnyKeyIsPressed
        {
            get
            {
                foreach (KeyCode key in keyboardKeys)
                    if (Input.GetKey(key)) return true;
                return false;
            }
        }

        public static void AttachDevice(InputDevice device)
        {
            if (devices.Contains(device)) return;
            devices.Add(device);
            OnDeviceAttached?.Invoke(device);
        }

        public static void DetachDevice(InputDevice device)
        {
            if (!devices.Remove(device)) return;
            if (ActiveDevice == device) SetActiveDevice(InputDevice.Null);
            OnDeviceDetached?.Invoke(device);
        }

        /// <summary>Advances every attached device one frame.</summary>
        internal static void Update()
        {
            foreach (InputDevice device in devices)
            {
                if (device.Update() && device != ActiveDevice) SetActiveDevice(device);
            }
        }

        static void SetActiveDevice(InputDevice device)
        {
            ActiveDevice = device;
            OnActiveDeviceChanged?.Invoke(device);
        }
    }

    /// <summary>The scene object that runs InControl: it advances the input state once per frame.</summary>
    public class InControlManager : MonoBehaviour
    {
        public bool enableXInput;
        public bool enableNativeInput;
        public bool nativeInputEnableXInput;

        void Update()
        {
            InputManager.Update();
        }
    }
}

namespace InControl.NativeDeviceProfiles
{
    /// <summary>Placeholder so the namespace exists; the stand-in reads no native devices and has no profiles.</summary>
    internal static class NoNativeProfiles { }
}
