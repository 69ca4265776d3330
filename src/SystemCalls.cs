using System;
using System.Runtime.InteropServices;

namespace Eggs
{
    /// <summary>
    /// Calls into Windows CE's coredll.dll.
    /// </summary>
    public class SystemCalls
    {
        private const int KEYEVENTF_KEYUP = 0x0002;

        [DllImport("coredll.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// Presses and releases a key; a key press keeps the device's screen lit.
        /// </summary>
        public static void SendKey(byte key)
        {
            keybd_event(key, 0, 0, 0);
            keybd_event(key, 0, KEYEVENTF_KEYUP, 0);
        }
    }
}
