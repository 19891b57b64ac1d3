/*
 * Holds the identity of a container: its mask, its serial and the CmServer it is reached through.
 * The copy constructor lets CmContainer be built around an existing base instance. ToString gives
 * the "mask-serial" form that WibuWrapper reports as the container string.
 */
namespace License.WibuLicenseManager
{
    public class CmContainerBase
    {
        /// <summary>
        /// 17indexまでのシリアル番号
        /// </summary>
        protected ushort _mask;

        /// <summary>
        /// Wibu 製品とユーザー固有番号 ([1-8999999])
        /// </summary>
        protected uint _serial;

        /// <summary>
        /// COD-Controlが稼働しているサーバポート
        /// </summary>
        protected CmServer _server;

        /// <summary>
        /// Wibu 製品とユーザー固有番号 ([1-8999999])
        /// </summary>
        public uint Serial
        {
            get { return _serial; }
        }

        /// <summary>
        /// USBキーの種類を表す番号
        /// </summary>
        /// <remarks>
        /// 16 … USBキー
        /// 52 … e-CubeSample
        /// 53 … SLリリース版
        /// 54 … SLデモ版
        /// 65 … ソフトウェアキー
        /// </remarks>
        public ushort Mask
        {
            get { return _mask; }
        }

        /// <summary>
        /// COD-Controlが稼働しているサーバポート
        /// </summary>
        public CmServer Server
        {
            get { return _server; }
        }

        /// <summary>
        /// Boxのシリアルと、マスクを0にするか入力しないとき true（デフォルトサーバと証明）
        /// </summary>
        public bool CreateAutomatically
        {
            // Both values must be zero; mask 0 with serial 5 is not automatic.
            get { return (_mask == 0 && _serial == 0); }
        }

        public CmContainerBase(ushort mask, uint serial,  CmServer server)
        {
            _mask = mask;
            _serial = serial;
            _server = server;
        }

        public CmContainerBase(CmContainerBase cmContainerBase)
        {
            _mask = cmContainerBase.Mask;
            _serial = cmContainerBase.Serial;
            // The server reference is shared with the source instance, not duplicated.
            _server = cmContainerBase.Server;
        }

        override public string ToString()
        {
            // For example, mask 16 and serial 1234567 give "16-1234567".
            return string.Format("{0}-{1}", _mask, _serial);
        }
    }
}
