/*
 * Describes a failed license activation as an exception: the CodeMeter container serial, item
 * identification, license ticket id and a status code for the activation kind, plus a timestamped
 * header and a message. Each constructor first runs a CreateHeader overload. That overload fills
 * the CodeMeterInfo fields and builds ErrHead from a resource template. The constructor then sets
 * ErrMsg, either from a resource picked by the ticket's validation result or from a caller's
 * template whose positional placeholders are filled from a list.
 */
using System;
using System.Collections.Generic;

namespace License
{
    public class ActivateErrException : Exception
    {
        public DateTime Err_Datetime { get; set; }
        public string CodeMeterInfo_CmBoxSerial { get; set; }
        public string CodeMeterInfo_ItemIdentifiation { get; set; }
        public string CodeMeterInfo_LicenseTicketId { get; set; }
        /// <summary>
        /// Holds "3" for REPAIR, "2" for NEW_OR_UPGRADE and "1" for UNINSTALL. Any other activation
        /// kind gives an empty string, as set by CreateHeader.
        /// </summary>
        public string CodeMeterInfo_statusKbn { get; set; }
        public string CodeMeterInfo_ErrMsg { get; set; }

        /// <summary>
        /// Starts with the local time as yyyy/MM/dd HH:mm:ss, then "::", then the header resource.
        /// In that resource, {0} to {4} are replaced by ticket id, container serial, item
        /// identification, license ticket id and status code.
        /// </summary>
        public string ErrHead { get; set; }
        public string ErrMsg { get; set; }

        public ActivateErrException(TicketInfomation ticketInfo)
        {
            this.CreateHeader(ticketInfo);

            // Only these four validation results get a message. Any other value returns with
            // ErrMsg unset, after the header has already been filled.
            switch (ticketInfo.TicketValidate)
            {
                case TicketInfomation.TICKET_VALIDATE.TICKET_NOT_CONTAINER:
                    this.ErrMsg = LicenseManager.Properties.Resources.RES_TICKET_NOT_CONTAINER_ERR_MSG;
                    break;
                case TicketInfomation.TICKET_VALIDATE.TICKET_NOT_FOUND_CONTAINER:
                    this.ErrMsg = LicenseManager.Properties.Resources.RES_NOT_CONTAINER_IN_TICKET_ERR_MSG;
                    break;
                case TicketInfomation.TICKET_VALIDATE.NOT_CORRESPONDENCE:
                    this.ErrMsg = LicenseManager.Properties.Resources.RES_NOT_CORRESPONDENCE_ERR_MSG;
                    break;
                case TicketInfomation.TICKET_VALIDATE.LOCK_OR_NOTHING:
                    this.ErrMsg = LicenseManager.Properties.Resources.RES_LOCK_OR_NOTHING_ERR_MSG;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Fills the template by replacing every "{i}" with the i-th list item, in list order. For
        /// example, "Ticket {0}: {1}" with ["A1", "timeout"] becomes "Ticket A1: timeout". A null
        /// list keeps errmsg unchanged, and a non-empty list needs a non-null errmsg.
        /// </summary>
        public ActivateErrException(TicketInfomation ticketInfo, string errmsg, List<string> param)
        {
            this.CreateHeader(ticketInfo);
            this.ErrMsg = errmsg;
            if (param != null)
            {
                int i = 0;
                foreach (var pm in param)
                {
                    string msgKey = "{" + i.ToString() + "}";
                    this.ErrMsg = this.ErrMsg.Replace(msgKey, pm);
                    i++;
                }
            }
            // Copies the filled message so the CodeMeterInfo fields carry it too.
            this.CodeMeterInfo_ErrMsg = this.ErrMsg;
        }
        /// <summary>
        /// Fills the message the same way as the overload above, but the header values come as
        /// separate arguments instead of a ticket object.
        /// </summary>
        public ActivateErrException(string ticketId, string ActivateKind, string cmBoxSerial, bool bDongle, string itemIdentification, int licenseTicketID, string errmsg, List<string> param)
        {
            this.CreateHeader(ticketId, ActivateKind, cmBoxSerial, bDongle, itemIdentification, licenseTicketID);
            this.ErrMsg = errmsg;
            if (param != null)
            {
                int i = 0;
                foreach (var pm in param)
                {
                    string msgKey = "{" + i.ToString() + "}";
                    this.ErrMsg = this.ErrMsg.Replace(msgKey, pm);
                    i++;
                }
            }
            this.CodeMeterInfo_ErrMsg = this.ErrMsg;
        }
        private void CreateHeader(TicketInfomation ticketInfo)
        {
            this.CodeMeterInfo_CmBoxSerial = ticketInfo.CmBoxSerial;
            this.CodeMeterInfo_ItemIdentifiation = ticketInfo.ItemIdentification;
            this.CodeMeterInfo_LicenseTicketId = ticketInfo.LicenseTicketId.ToString();
            string st = "";
            switch (ticketInfo.ActivateKind) {
                case "REPAIR":
                    st = "3";break;
                case "NEW_OR_UPGRADE":
                    st = "2";   break;
                case "UNINSTALL":
                    st = "1";break;
            }
            this.CodeMeterInfo_statusKbn = st;
            // DateTime.Now gives local time, so the header records the moment this exception is
            // constructed.
            this.ErrHead = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "::" + LicenseManager.Properties.Resources.RES_OUTPUT_ERR_HEAD_MSG;
            this.ErrHead = this.ErrHead.Replace("{0}", ticketInfo.TicketId);
            this.ErrHead = this.ErrHead.Replace("{1}", this.CodeMeterInfo_CmBoxSerial);
            this.ErrHead = this.ErrHead.Replace("{2}", this.CodeMeterInfo_ItemIdentifiation);
            this.ErrHead = this.ErrHead.Replace("{3}", this.CodeMeterInfo_LicenseTicketId);
            this.ErrHead = this.ErrHead.Replace("{4}", this.CodeMeterInfo_statusKbn);
        }
        /// <summary>
        /// Mirrors the ticket overload, with the same status mapping and header template; here
        /// ticketId fills {0}.
        /// </summary>
        private void CreateHeader(string ticketId, string ActivateKind, string cmBoxSerial, bool bDongle, string itemIdentification, int licenseTicketID)
        {
            this.CodeMeterInfo_CmBoxSerial = cmBoxSerial;
            this.CodeMeterInfo_ItemIdentifiation = itemIdentification;
            this.CodeMeterInfo_LicenseTicketId = licenseTicketID.ToString();
            string st = "";
            switch (ActivateKind)
            {
                case "REPAIR":
                    st = "3"; break;
                case "NEW_OR_UPGRADE":
                    st = "2"; break;
                case "UNINSTALL":
                    st = "1"; break;
            }
            this.CodeMeterInfo_statusKbn = st;
            this.ErrHead = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "::" + LicenseManager.Properties.Resources.RES_OUTPUT_ERR_HEAD_MSG;
            this.ErrHead = this.ErrHead.Replace("{0}", ticketId);
            this.ErrHead = this.ErrHead.Replace("{1}", this.CodeMeterInfo_CmBoxSerial);
            this.ErrHead = this.ErrHead.Replace("{2}", this.CodeMeterInfo_ItemIdentifiation);
            this.ErrHead = this.ErrHead.Replace("{3}", this.CodeMeterInfo_LicenseTicketId);
            this.ErrHead = this.ErrHead.Replace("{4}", this.CodeMeterInfo_statusKbn);
        }
    }
}
