// Stand-in for the CodeMeter runtime API: a machine with no CodeMeter container.
// Every access fails (null handle), lists are empty, every update/transfer call refuses.
using System;
using System.Collections.Generic;

namespace CodeMeter
{
    /// <summary>
    /// Handle to an opened subsystem, container or license. This stand-in never hands one out.
    /// </summary>
    public class HCMSysEntry
    {
        internal HCMSysEntry()
        {
        }
    }

    public class Api
    {
        private ErrorCodes2 _lastError = ErrorCodes2.NoError;

        /// <summary>
        /// Opening anything fails: there is no container to open.
        /// </summary>
        public HCMSysEntry CmAccess2(CmAccessOption option, CmAccess2 access)
        {
            _lastError = ErrorCodes2.ContainerNotFound;
            return null;
        }

        public bool CmRelease(HCMSysEntry entry)
        {
            return Refuse(entry);
        }

        public CmBoxInfo[] CmGetBoxes(HCMSysEntry entry, CmGetBoxesOption option)
        {
            Refuse(entry);
            return new CmBoxInfo[0];
        }

        public CmBoxEntry2[] CmGetBoxContents2(HCMSysEntry entry, CmGetBoxContentsOption option, uint firmCode, CmBoxInfo box)
        {
            Refuse(entry);
            return new CmBoxEntry2[0];
        }

        /// <summary>
        /// Nothing is present: null for single records, an empty array for list options.
        /// </summary>
        public object CmGetInfo(HCMSysEntry entry, CmGetInfoOption option)
        {
            Refuse(entry);
            switch (option)
            {
                case CmGetInfoOption.CM_GEI_ENTRYDATALIST:
                    return new CmEntryData[0];
                case CmGetInfoOption.CM_GEI_NETINFOCLUSTERLIST:
                    return new CmNetInfoCluster[0];
                case CmGetInfoOption.CM_GEI_NETINFOUSEREXTLIST:
                    return new CmNetInfoUserExt[0];
                case CmGetInfoOption.IsCmLtHistory:
                    return new CmLtHistory[0];
                case CmGetInfoOption.IsCmPiBaseTypeArray:
                    return new CmPiEntryBase[0];
                default:
                    return null;
            }
        }

        public IEnumerable<string> CmGetServers(CmGetServersOption option)
        {
            return new string[0];
        }

        /// <summary>
        /// No runtime to ask, so no version.
        /// </summary>
        public Version CmGetVersion(HCMSysEntry entry)
        {
            Refuse(entry);
            return null;
        }

        public ErrorCodes2 CmGetLastErrorCode2()
        {
            return _lastError;
        }

        public bool CmGetRemoteContextBuffer(HCMSysEntry entry, CmGetContextFileOption option, uint[] firmCodes, out string context)
        {
            context = "";
            return Refuse(entry);
        }

        public bool CmExecuteRemoteUpdate(HCMSysEntry entry, CmExecuteRemoteUpdateOption option, byte[] update, object reserved, out CmFas[] fas)
        {
            fas = new CmFas[0];
            return Refuse(entry);
        }

        public bool CmActLicenseControl(HCMSysEntry entry, CmActLicenseControlOption option, byte[] data)
        {
            return Refuse(entry);
        }

        public bool CmLtCreateContext(HCMSysEntry entry, CmLtFlags flags, CmLtRequest request, object reserved, out byte[] context)
        {
            context = new byte[0];
            return Refuse(entry);
        }

        public bool CmLtCreateReceipt(HCMSysEntry entry, CmLtFlags flags, CmLtRequest request, out byte[] receipt)
        {
            receipt = new byte[0];
            return Refuse(entry);
        }

        public bool CmLtImportUpdate(HCMSysEntry entry, CmLtFlags flags, byte[] update)
        {
            return Refuse(entry);
        }

        public bool CmLtDoTransfer(HCMSysEntry entry, CmLtFlags flags, CmLtTransfer transfer, byte[] request, out byte[] update)
        {
            update = new byte[0];
            return Refuse(entry);
        }

        public bool CmLtConfirmTransfer(HCMSysEntry entry, CmLtFlags flags, byte[] receipt)
        {
            return Refuse(entry);
        }

        public bool CmLtCleanup(HCMSysEntry entry, CmLtCleanupOption option)
        {
            return Refuse(entry);
        }

        /// <summary>
        /// Records why the call fails (a null handle, or no container behind it) and fails.
        /// </summary>
        private bool Refuse(HCMSysEntry entry)
        {
            _lastError = entry == null ? ErrorCodes2.InvalidHandle : ErrorCodes2.ContainerNotFound;
            return false;
        }
    }

    public static class CmConvert
    {
        /// <summary>
        /// The low 16 bits of an entry's Ctrl give its kind; the high 16 bits are extra data.
        /// </summary>
        public static GlobalEntryOption ToGlobalEntryOption(uint ctrl)
        {
            return (GlobalEntryOption)(ctrl & 0xFFFF);
        }
    }
}
