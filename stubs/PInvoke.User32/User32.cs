// Stand-in for the PInvoke.User32 library (not served here). Only what the kiosk calls: sending a
// key press (F11) to the Windows desktop with SendInput, through user32.dll. The kiosk calls it on
// Windows only.
using System;
using System.Runtime.InteropServices;

namespace PInvoke
{
    public static class User32
    {
        public enum InputType : uint
        {
            INPUT_MOUSE = 0,
            INPUT_KEYBOARD = 1,
            INPUT_HARDWARE = 2
        }

        public enum VirtualKey : ushort
        {
            VK_F11 = 0x7A
        }

        public enum ScanCode : ushort
        {
            F11 = 0x57
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct KEYBDINPUT
        {
            public VirtualKey wVk;
            public ScanCode wScan;
            public uint dwFlags;
            public uint time;
            public IntPtr dwExtraInfo;
        }

        /// <summary>
        /// Sized as the largest member of the Windows union (the mouse input), so that INPUT has
        /// the size SendInput expects.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 32)]
        public struct InputUnion
        {
            [FieldOffset(0)]
            public KEYBDINPUT ki;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct INPUT
        {
            public InputType type;
            public InputUnion Inputs;
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint SendInput(int nInputs, INPUT[] pInputs, int cbSize);
    }
}
