// Stand-in for Managed DirectX 1.1's DirectInput: the keyboard and mouse are read from the window
// messages this application receives (an IMessageFilter); game controllers are those a caller
// attaches with Manager.Attach, none on this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
    /// <summary>DirectInput scan codes of the keys the programs name.</summary>
    public enum Key
    {
        Escape = 0x01, Q = 0x10, W = 0x11, E = 0x12, A = 0x1E, S = 0x1F, D = 0x20,
        Z = 0x2C, X = 0x2D, C = 0x2E, Space = 0x39,
        NumPad7 = 0x47, NumPad8 = 0x48, NumPad9 = 0x49, NumPad4 = 0x4B, NumPad5 = 0x4C, NumPad6 = 0x4D,
        NumPad1 = 0x4F, NumPad2 = 0x50, NumPad3 = 0x51, NumPad0 = 0x52,
        UpArrow = 0xC8, LeftArrow = 0xCB, RightArrow = 0xCD, DownArrow = 0xD0, MediaSelect = 0xED,
    }

    [Flags]
    public enum CooperativeLevelFlags { Exclusive = 1, NonExclusive = 2, Foreground = 4, Background = 8 }
    public enum DeviceClass { GameControl = 4 }
    public enum EnumDevicesFlags { AttachedOnly = 1 }
    public enum DeviceDataFormat { Mouse, Joystick }
    public enum ParameterHow { ById = 1, Id = ById }
    [Flags]
    public enum DeviceObjectTypeFlags { RelativeAxis = 1, AbsoluteAxis = 2, Axis = 3, PushButton = 4 }

    public static class SystemGuid
    {
        public static readonly Guid Keyboard = new Guid("6f1d2b61-d5a0-11cf-bfc7-444553540000");
        public static readonly Guid Mouse = new Guid("6f1d2b60-d5a0-11cf-bfc7-444553540000");
    }

    public struct InputRange
    {
        public int Min, Max;

        public InputRange(int min, int max)
        {
            Min = min;
            Max = max;
        }
    }

    public struct DeviceInstance
    {
        public Guid InstanceGuid;
    }

    public struct DeviceObjectInstance
    {
        public int ObjectId;
    }

    public class DeviceList : IEnumerable
    {
        readonly List<DeviceInstance> devices;

        internal DeviceList(List<DeviceInstance> devices) => this.devices = devices;

        public IEnumerator GetEnumerator() => devices.GetEnumerator();
    }

    /// <summary>A game controller plugged in through Manager.Attach: its axes and buttons are set by the caller.</summary>
    public class GameController
    {
        public readonly Guid InstanceGuid = Guid.NewGuid();
        public int X, Y;
        public byte[] Buttons = new byte[32];
    }

    public static class Manager
    {
        static readonly List<GameController> controllers = new List<GameController>();

        public static void Attach(GameController controller) => controllers.Add(controller);

        public static void Detach(GameController controller) => controllers.Remove(controller);

        internal static GameController Find(Guid instance) => controllers.Find(c => c.InstanceGuid == instance);

        public static DeviceList GetDevices(DeviceClass deviceClass, EnumDevicesFlags flags)
        {
            var found = new List<DeviceInstance>();
            if (deviceClass == DeviceClass.GameControl)
                foreach (GameController c in controllers)
                    found.Add(new DeviceInstance { InstanceGuid = c.InstanceGuid });
            return new DeviceList(found);
        }
    }

    public class DeviceProperties
    {
        public int BufferSize;
        public bool AxisModeAbsolute;

        /// <summary>
        /// Does nothing in this stub, whereas Managed DirectX sets the axis range. Axes therefore
        /// report whatever values a caller puts in the GameController.
        /// </summary>
        public void SetRange(ParameterHow how, int objectId, InputRange range) { }
    }

    public struct KeyboardState
    {
        readonly bool[] held;

        internal KeyboardState(bool[] held) => this.held = held;

        public bool this[Key key] => held != null && held[(int)key];
    }

    public struct MouseState
    {
        public int X, Y, Z;
        readonly byte[] buttons;

        internal MouseState(int x, int y, byte[] buttons)
        {
            X = x;
            Y = y;
            Z = 0;
            this.buttons = buttons;
        }

        public byte[] GetMouseButtons() => buttons ?? new byte[8];
    }

    public struct JoystickState
    {
        public int X, Y;
        readonly byte[] buttons;

        internal JoystickState(GameController controller)
        {
            X = controller.X;
            Y = controller.Y;
            buttons = (byte[])controller.Buttons.Clone();
        }

        public byte[] GetButtons() => buttons ?? new byte[32];
    }

    public class Device
    {
        readonly Guid instance;

        public Device(Guid instance)
        {
            this.instance = instance;
            Input.Listen();
            if (instance != SystemGuid.Keyboard && instance != SystemGuid.Mouse && Manager.Find(instance) == null)
                throw new DirectXException("No such input device attached.");
        }

        public DeviceProperties Properties { get; } = new DeviceProperties();

        /// <summary>
        /// Gives the same two axes and one button for every device, whereas Managed DirectX lists
        /// the objects the device really has.
        /// </summary>
        public IEnumerable Objects => new[]
        {
            new DeviceObjectInstance { ObjectId = (int)DeviceObjectTypeFlags.AbsoluteAxis },
            new DeviceObjectInstance { ObjectId = (int)DeviceObjectTypeFlags.AbsoluteAxis | 0x100 },
            new DeviceObjectInstance { ObjectId = (int)DeviceObjectTypeFlags.PushButton },
        };

        /// <summary>
        /// These four do nothing here; in Managed DirectX they set the data format and the sharing
        /// level, acquire the device and poll it.
        /// </summary>
        public void SetDataFormat(DeviceDataFormat format) { }
        public void SetCooperativeLevel(Control window, CooperativeLevelFlags flags) { }
        public void Acquire() { }
        public void Poll() { }

        public KeyboardState GetCurrentKeyboardState() => new KeyboardState((bool[])Input.Keys.Clone());

        /// <summary>
        /// Z stays 0 in this stub, so wheel movement is never reported, unlike Managed DirectX.
        /// </summary>
        public MouseState CurrentMouseState => Input.ReadMouse();

        public JoystickState CurrentJoystickState
        {
            get
            {
                GameController controller = Manager.Find(instance);
                if (controller == null)
                    throw new DirectXException("The game controller is no longer attached.");
                return new JoystickState(controller);
            }
        }
    }

    /// <summary>Keeps the keys and mouse buttons held in this application, from its window messages.</summary>
    class Input : IMessageFilter
    {
        const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105;
        const int WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202;
        const int WM_RBUTTONDOWN = 0x204, WM_RBUTTONUP = 0x205, WM_MBUTTONDOWN = 0x207, WM_MBUTTONUP = 0x208;

        internal static readonly bool[] Keys = new bool[256];
        static readonly byte[] buttons = new byte[8];
        static System.Drawing.Point last, read;
        static Input filter;

        /// <summary>
        /// Only keys in this table are tracked, and any other key always reads as not held, unlike
        /// DirectInput, which reports every key.
        /// </summary>
        static readonly Dictionary<Keys, Key> scanCodes = new Dictionary<Keys, Key>
        {
            { System.Windows.Forms.Keys.Escape, Key.Escape }, { System.Windows.Forms.Keys.Q, Key.Q },
            { System.Windows.Forms.Keys.W, Key.W }, { System.Windows.Forms.Keys.E, Key.E },
            { System.Windows.Forms.Keys.A, Key.A }, { System.Windows.Forms.Keys.S, Key.S },
            { System.Windows.Forms.Keys.D, Key.D }, { System.Windows.Forms.Keys.Z, Key.Z },
            { System.Windows.Forms.Keys.X, Key.X }, { System.Windows.Forms.Keys.C, Key.C },
            { System.Windows.Forms.Keys.Space, Key.Space },
            { System.Windows.Forms.Keys.NumPad0, Key.NumPad0 }, { System.Windows.Forms.Keys.NumPad1, Key.NumPad1 },
            { System.Windows.Forms.Keys.NumPad2, Key.NumPad2 }, { System.Windows.Forms.Keys.NumPad3, Key.NumPad3 },
            { System.Windows.Forms.Keys.NumPad4, Key.NumPad4 }, { System.Windows.Forms.Keys.NumPad5, Key.NumPad5 },
            { System.Windows.Forms.Keys.NumPad6, Key.NumPad6 }, { System.Windows.Forms.Keys.NumPad7, Key.NumPad7 },
            { System.Windows.Forms.Keys.NumPad8, Key.NumPad8 }, { System.Windows.Forms.Keys.NumPad9, Key.NumPad9 },
            { System.Windows.Forms.Keys.Up, Key.UpArrow }, { System.Windows.Forms.Keys.Down, Key.DownArrow },
            { System.Windows.Forms.Keys.Left, Key.LeftArrow }, { System.Windows.Forms.Keys.Right, Key.RightArrow },
        };

        internal static void Listen()
        {
            if (filter != null)
                return;
            filter = new Input();
            Application.AddMessageFilter(filter);
        }

        internal static MouseState ReadMouse()
        {
            var state = new MouseState(last.X - read.X, last.Y - read.Y, (byte[])buttons.Clone());
            read = last;
            return state;
        }

        /// <summary>
        /// Keys and buttons are seen only in messages that reach this application's message loop.
        /// Presses made while another application has focus are therefore missed, even with the
        /// Background level, unlike DirectInput.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_KEYDOWN:
                case WM_SYSKEYDOWN:
                case WM_KEYUP:
                case WM_SYSKEYUP:
                    if (scanCodes.TryGetValue((Keys)(int)m.WParam.ToInt64(), out Key key))
                        Keys[(int)key] = m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN;
                    break;
                case WM_MOUSEMOVE:
                    last = Cursor.Position;
                    break;
                case WM_LBUTTONDOWN: buttons[0] = 0x80; break;
                case WM_LBUTTONUP: buttons[0] = 0; break;
                case WM_RBUTTONDOWN: buttons[1] = 0x80; break;
                case WM_RBUTTONUP: buttons[1] = 0; break;
                case WM_MBUTTONDOWN: buttons[2] = 0x80; break;
                case WM_MBUTTONUP: buttons[2] = 0; break;
            }
            return false;
        }
    }
}
