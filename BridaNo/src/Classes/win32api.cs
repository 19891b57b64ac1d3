/*
 * Win32 declarations for finding a window and sending it messages, including WM_COPYDATA, whose
 * COPYDATASTRUCT carries a string to the receiving window.
 */
using System;
using System.Runtime.InteropServices;

namespace BridaNo.Classes
{
    class win32api
    {
        public const int WM_COPYDATA = 0x004A;
        public const int WM_USER = 0x0400;

        public const string OPEN_MSG = "OpenMainFrame";
        /// <summary>
        /// Field order follows the Windows COPYDATASTRUCT layout. lpData is marshaled as a pointer
        /// to the string, and the caller fills cbData.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public Int32 cbData;
            public string lpData;
        }

        [DllImport("User32.dll")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hWnd, Int32 Msg, Int32 wParam, ref COPYDATASTRUCT lParam);

        /// <summary>
        /// This overload serves messages whose wParam and lParam are plain integers, with no struct
        /// to marshal.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern Int32 SendMessage(IntPtr hWnd, Int32 Msg, Int32 wParam, Int32 lParam);
    }
}
