/*
 * Holds one window handle in a [Serializable] object set by its constructor.
 */
using System;

namespace BridaNo.Classes
{
    [Serializable]
    public class SaveHandler
    {
        public IntPtr MainHandler { get; set; }

        public SaveHandler(IntPtr mainHandler)
        {
            MainHandler = mainHandler;
        }
    }
}
