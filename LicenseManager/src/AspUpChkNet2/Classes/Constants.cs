namespace AspUpChkNet2.Classes
{
    static class Constants
    {
        /// <summary>frmUpCheck.CheckConnection's answer when the site answers (anything else: offline).</summary>
        public const int ENDSTATE_CONNECT = 1;
    }
}
