// Stand-in for the CodeMeter runtime API: the option and status enums the callers use.
// Values are this stand-in's own; nothing outside this assembly depends on them.
using System;

namespace CodeMeter
{
    public enum CmAccessOption
    {
        CM_ACCESS_LOCAL = 0,
        CM_ACCESS_NETWORK,
        CM_ACCESS_LOCAL_LAN,
        ByLocalId,
        ByServername
    }

    public static class CmAccess
    {
        [Flags]
        public enum Option : uint
        {
            CM_ACCESS_SUBSYSTEM = 0x1,
            CM_ACCESS_FORCE = 0x2,
            CM_ACCESS_NOUSERLIMIT = 0x4,
            AccessEshell = 0x8,
            LtVirtualContainer = 0x10,
            AutoClntReconnection = 0x20
        }
    }

    public enum CmGetBoxesOption
    {
        CM_GETBOXES_NONE = 0,
        GetCmBoxesAllow
    }

    [Flags]
    public enum CmGetBoxContentsOption
    {
        BCO_PRODCODE = 0x1,
        BCO_FIRMCODE = 0x2
    }

    /// <summary>
    /// The two naming families are aliases of one value where they ask for the same record.
    /// </summary>
    public enum CmGetInfoOption
    {
        CM_GEI_ACTLICENSEINFO = 1,
        CM_GEI_ACTLICENSEINFO2,
        CM_GEI_RAC_CLOUD_LICENSEINFO,
        CM_GEI_BOXINFO,
        CM_GEI_BOXTIME,
        CM_GEI_ENTRYINFO2,
        CM_GEI_ENTRYDATALIST,
        CM_GEI_TRANSFERLICOPTIONS,
        CM_GEI_NETINFOCLUSTERLIST,
        CM_GEI_NETINFOUSEREXTLIST,
        IsCmLtHistory,
        IsCmPiBaseTypeArray,
        IsCmLtActLicenseInfo2 = CM_GEI_ACTLICENSEINFO2,
        IsCmBoxInfo = CM_GEI_BOXINFO,
        IsCmLtBoxEntry2 = CM_GEI_ENTRYINFO2,
        IsEsbEntries = CM_GEI_ENTRYDATALIST,
        IsCmLtTransferOptions = CM_GEI_TRANSFERLICOPTIONS,
        IsCmNetClusterArray = CM_GEI_NETINFOCLUSTERLIST,
        IsCmNetUserExtArray = CM_GEI_NETINFOUSEREXTLIST
    }

    public enum CmGetContextFileOption
    {
        CM_GCF_FIRMCODE = 1
    }

    public enum CmGetServersOption
    {
        CM_GS_ALL_SERVERS = 0,
        GetCmServersLocalAndRemote
    }

    public enum CmExecuteRemoteUpdateOption
    {
        ERU_INSTALL_UPDATE = 0,
        LifFileOnly
    }

    public enum CmActLicenseControlOption
    {
        ALC_INSTALL_UPDATE = 1
    }

    /// <summary>
    /// Kind of a data entry, the low 16 bits of CmEntryData.Ctrl (see CmConvert).
    /// </summary>
    public enum GlobalEntryOption
    {
        GEOpt_UNICODE64_COMMENT = 1,
        GEOpt_ASCII64_COMMENT,
        OptDocString,
        OptExpirationString
    }

    [Flags]
    public enum CmLtFlags
    {
        Default = 0,
        ActivationFlags = 0x1,
        LicenseHandle = 0x2,
        ContainerHandle = 0x4
    }

    public enum CmLtCleanupOption
    {
        Default = 0
    }

    /// <summary>
    /// Why the last call failed.
    /// </summary>
    public enum ErrorCodes2
    {
        NoError = 0,
        /// <summary>No CodeMeter container (or runtime) answered the access.</summary>
        ContainerNotFound,
        /// <summary>The call was given a null handle (the access before it failed).</summary>
        InvalidHandle,
        CmwareLtNoTransferConfirmation
    }

    /// <summary>
    /// How a license item may be transferred, as the licence manager classifies it.
    /// </summary>
    public enum CmLicenseTransferType
    {
        StandardLicense = 0,
        BorrowServer,
        BorrowClient,
        MoveSender,
        MoveIntermediate,
        MoveTarget
    }
}
