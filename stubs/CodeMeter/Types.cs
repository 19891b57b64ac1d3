// Stand-in for the CodeMeter runtime API: the request and record classes the callers use.
// Plain data holders; this stand-in never fills any of them itself.
using System.Collections.Generic;

namespace CodeMeter
{
    public class CmAccess2
    {
        public CmAccess.Option Ctrl { get; set; }
        public string Servername { get; set; }
        public ushort BoxMask { get; set; }
        public uint SerialNumber { get; set; }
        public uint FirmCode { get; set; }
        public uint ProductCode { get; set; }
        public uint ProductItemReference { get; set; }
    }

    public class CmBoxInfo
    {
        public ushort BoxMask { get; set; }
        public uint SerialNumber { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
    }

    public class CmBoxTime
    {
        public CmTime BoxTime { get; set; }
    }

    public class CmActLicenseInfo
    {
        public string ProductIdMajor { get; set; }
        public uint ProductIdMinor { get; set; }
        public uint FirmCode { get; set; }
    }

    public class CmActLicenseInfo2
    {
        public string CmActId { get; set; }
        public uint TelephoneId { get; set; }
        public uint FirmCode { get; set; }
        public string ProductName { get; set; }
    }

    public class CmCloudLicenseInfo
    {
        public string CmActId { get; set; }
        public uint FirmCode { get; set; }
    }

    public class CmBoxEntry2
    {
        public enum Status
        {
            Deactivated = 1,
            Returned,
            Expired
        }

        public uint FirmCode { get; set; }
        public uint ProductCode { get; set; }
        public uint ProductItemRef { get; set; }
        public uint ModuleRef { get; set; }
        public uint LicenseQuantity { get; set; }
        public uint FeatureMap { get; set; }
        public Status TransferStatus { get; set; }
        public CmTime TransferBorrowExpirationTime { get; set; }
        public CmTime ExpirationTime { get; set; }
        public ushort TransferBoxMask { get; set; }
        public uint TransferSerialNumber { get; set; }
        public byte[] TransferId { get; set; }
        public string FirmItemText { get; set; }
    }

    public class CmPiEntryBase
    {
        public uint ProductCode { get; set; }
        public uint ProductItemRef { get; set; }
        public CmBoxEntry2.Status TransferStatus { get; set; }
    }

    public class CmEntryData
    {
        public uint Ctrl { get; set; }
        public byte[] Data { get; set; }
        public uint DataLen { get; set; }
    }

    public class CmNetInfoCluster
    {
        public uint ProductItemRef { get; set; }
        public uint Serial { get; set; }
        public ushort Mask { get; set; }
        public uint FirmCode { get; set; }
        public uint TotalLicenses { get; set; }
        public uint FreeLicenses { get; set; }
        public uint UsedLicenses { get; set; }
    }

    public class CmCredential
    {
        public string Username { get; set; }
    }

    public class CmNetInfoUserExt
    {
        public uint ProductItemRef { get; set; }
        public uint Serial { get; set; }
        public ushort Mask { get; set; }
        public uint FirmCode { get; set; }
        public CmCredential Credential { get; set; }
        public string ClientAddress { get; set; }
    }

    public class CmFas
    {
        public ushort Mask { get; set; }
        public uint Serial { get; set; }
    }

    public class CmLtTransferOptions
    {
        /// <summary>
        /// Item = a license moved to the target; Borrowing = lent to it for a while.
        /// The CM_TRANSFER_* names are aliases.
        /// </summary>
        public enum eTransferType
        {
            Item = 1,
            Borrowing,
            CM_TRANSFER_LICENSE = Item,
            CM_TRANSFER_BORROW_CONTAINER = Borrowing
        }

        public eTransferType TransferType { get; set; }
        public uint TransferDepth { get; set; }
        public uint MaxBorrowPeriod { get; set; }
        public IEnumerable<string> TargetIds { get; set; }
    }

    public class CmLtTransfer
    {
        public enum Option
        {
            LtTransferOptionMove = 1,
            LtTransferOptionBorrowing
        }

        public Option Ctrl { get; set; }
        public uint LicenseQuantityToTransfer { get; set; }
        public CmTime BorrowExpirationTime { get; set; }
    }

    public class CmLtRequest
    {
        public uint FirmCode { get; set; }
    }

    public class CmLtHistory
    {
        public enum HistoryStatus
        {
            HistoryModeIncomplete = 1,
            HistoryModeReturnToTransferBox,
            HistoryModeReturnBorrowedEntries,
            HistoryModeMoveEntriesToSender
        }

        public HistoryStatus Status { get; set; }
        public ushort BoxMask { get; set; }
        public uint SerialNumber { get; set; }
        public byte[] TransferId { get; set; }
    }
}
