/*
 * Turns one ticket entry from a ticket-id result into the license action it stands for. A
 * constructor picks the entry at an index and strips its numeric prefixes. setWibuInfo then asks
 * the license gateway about the ticket, chooses a CodeMeter container and scans the first ticket's
 * licenses for one whose item id matches. The outcome is left in ContainerType, IsDongle,
 * ActivateKind, ProductNm, LicenseTicketId and TicketValidate, with each choice checked against
 * the OrderTicket's ContainerInfo and the shared WizardSetting.
 */
using System;
using System.Collections.Generic;
using static License.TicketService;

namespace License
{
    public class TicketInfomation
    {
        /// <summary>
        /// OK is the first member and so equals 0, which means a new instance reports
        /// TicketValidate as OK until a check changes it. VALID is another name for OK.
        /// </summary>
        public enum TICKET_VALIDATE { OK, TICKET_NOT_CONTAINER, TICKET_NOT_FOUND_CONTAINER,NOT_CORRESPONDENCE,LOCK_OR_NOTHING, VALID = OK }

        private BelratiaApiResult.ticketIdResult _BelratiaTicket;
        public BelratiaApiResult.ticketIdResult BelratiaTicket
        {
            get { return _BelratiaTicket; }
        }

        private string _TicketId;
        public string TicketId
        {
            get { return _TicketId; }
        }

        private uint _LicenseTicketId;
        public uint LicenseTicketId
        {
            get { return _LicenseTicketId; }
        }

        private string _ItemIdentification;
        public string ItemIdentification
        {
            get { return _ItemIdentification; }
        }

        private string _ProductNm;
        public string ProductNm
        {
            get { return _ProductNm; }
        }

        private int _ActivationId;
        public int ActivationId
        {
            get { return _ActivationId; }
        }

        private string _ActivateKind;
        public string ActivateKind
        {
            get { return _ActivateKind; }
        }

        private TICKET_VALIDATE _TicketValidate;
        public TICKET_VALIDATE TicketValidate
        {
            get { return _TicketValidate; }
        }

        private string _CmBoxSerial;
        public string CmBoxSerial
        {
            get { return _CmBoxSerial; }
        }

        private bool _IsDongle;
        public bool IsDongle
        {
            get { return _IsDongle; }
        }



        private string _EcCubeID;
        public string EcCubeID
        {
            get { return _EcCubeID; }
            set { _EcCubeID = value; }
        }

        private string _FeatureMap;
        public string FeatureMap
        {
            get { return _FeatureMap; }
            set { _FeatureMap = value; }
        }

        private WibuLcGatewayApi.JsonCmContainerType _ContainerType;
        public WibuLcGatewayApi.JsonCmContainerType ContainerType
        {
            get { return _ContainerType; }
        }


        /// <summary>
        /// アクティベーション区分
        /// </summary>
        public string ActivationKbn { get; set; }

        private OrderTicket _OrderTicketStore = null;
        /// <summary>
        /// The default -1 matches no license id: comparing an int with a uint widens both to long,
        /// so -1 never equals a uint value and nothing is skipped.
        /// </summary>
        private int _rmvLicenseId = -1;
        
        public TicketInfomation(OrderTicket orderTicket, BelratiaApiResult.ticketIdResult ticket, int index)
        {
            _BelratiaTicket = ticket;
            // Removes every occurrence of the entry's one-based prefix and of "0:". For example,
            // at index 2, "3:ABC" becomes "ABC". Occurrences inside the value are removed as well.
            _TicketId = ticket.ticketId[index].Replace((index + 1).ToString() + ":", "").Replace("0:", "");
            _ItemIdentification = ticket.itemIdentification[index].Replace((index + 1).ToString() + ":", "").Replace("0:", "");
            _EcCubeID = ticket.EccubeId[index].Replace((index + 1).ToString() + ":", "").Replace("0:", "");
            _rmvLicenseId = -1;

            // setWibuInfo passes the kept orderTicket on; only the parameterless constructor leaves
            // it null.
            _OrderTicketStore = orderTicket;
        }

        /// <summary>WelvaVex's form: the ticket at index 0</summary>
        public TicketInfomation(OrderTicket orderTicket, BelratiaApiResult.ticketIdResult ticket) : this(orderTicket, ticket, 0) { }

        /// <summary>
        /// 引数の不足分情報（orderTicket）を取得し、フィールドに保持する
        /// </summary>
        public void setWibuInfo(){
            // The bool result of getTicketDetail is dropped; callers read TicketValidate and the
            // other fields instead.
            getTicketDetail(_OrderTicketStore, _rmvLicenseId);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TicketInfomation(OrderTicket orderTicket, BelratiaApiResult.ticketIdResult ticket, int index,int rmvLicenseId)
        {
            _BelratiaTicket = ticket;
            _TicketId = ticket.ticketId[index].Replace((index + 1).ToString() + ":", "").Replace("0:", "");
            _ItemIdentification = ticket.itemIdentification[index].Replace((index + 1).ToString() + ":", "").Replace("0:", "");
            _EcCubeID = ticket.EccubeId[index].Replace((index + 1).ToString() + ":", "").Replace("0:", "");
            // Unlike the other indexed constructor, this one keeps rmvLicenseId, so
            // getTicketDetail passes over the license with that id.
            _rmvLicenseId = rmvLicenseId;
            _OrderTicketStore = orderTicket;
        }

        /// <summary>
        /// ダミー用コンストラクタ
        /// </summary>
        public TicketInfomation()
        {
        }

        /// <summary>
        /// Returns true only when TicketValidate ends as OK. An empty ticket id returns false
        /// without a gateway call and without changing any field.
        /// </summary>
        private bool getTicketDetail(OrderTicket orderTicket, int skipLicenceId = -1)
        {
            string ticketId = _TicketId;

            if (ticketId != "")
            {
                bool validatedLicense = false;

                // ライセンスIDを取得する
                WibuLcGatewayApi.GatewayCall api = new WibuLcGatewayApi.GatewayCall(LicenseManager.Properties.Settings.Default.UrlServer);
                WibuLcGatewayApi.JsonTicketInformation jsonTicket;
                WibuLcGatewayApi.JsonReturnType returnType = api.GetTicketInformation(ticketId, out jsonTicket);

                WizardSetting _setting = WizardSetting.GetInstance();
                // Any non-OK gateway result leaves through ServerErrException, with empty error
                // text when no ticket information came back.
                if (returnType != WibuLcGatewayApi.JsonReturnType.GAPI_RET_OK)
                    throw new ServerErrException(returnType, jsonTicket == null ? "" : jsonTicket.returnmessage.errortext);

                if (returnType == WibuLcGatewayApi.JsonReturnType.GAPI_RET_OK)
                {
                    WibuLcGatewayApi.JsonCmContainerType sContainer = null;
                    var cmContainerTypes = jsonTicket.result.cmcontainertypes;

                    // With several containers, the first one is the fallback. A normal install
                    // takes the one whose cmactid equals the order's CmActId and marks OK,
                    // otherwise TICKET_NOT_FOUND_CONTAINER. A new install takes the last container
                    // matching the setting's firm code and either the dongle act id or the regular
                    // act id.
                    if (new List<WibuLcGatewayApi.JsonCmContainerType>(cmContainerTypes).Count > 1)
                    {
                        sContainer = cmContainerTypes[0];
                        foreach (var cmContainer in cmContainerTypes)
                        {
                            if (!orderTicket.ContainerInfo.IsNewInstall)//通常
                            {
                                if (cmContainer.cmactid == orderTicket.ContainerInfo.CmActId)
                                {
                                    sContainer = cmContainer;
                                    _TicketValidate = TICKET_VALIDATE.OK;
                                    break;
                                }
                                else
                                {
                                    _TicketValidate = TICKET_VALIDATE.TICKET_NOT_FOUND_CONTAINER;
                                }
                            }
                            else
                            {
                                if (orderTicket.ContainerInfo.IsDongle)
                                {
                                    if (cmContainer.firmcode == _setting.CmActFirmCd && cmContainer.cmactid == _setting.CmDongleActId)
                                    {
                                        sContainer = cmContainer;
                                    }
                                }
                                else
                                {
                                    if (cmContainer.firmcode == _setting.CmActFirmCd && cmContainer.cmactid == _setting.CmActId)
                                    {
                                        sContainer = cmContainer;
                                    }
                                }
                            }

                        }

                    }
                    else if (new List<WibuLcGatewayApi.JsonCmContainerType>(cmContainerTypes).Count == 0)
                    {
                        // With no containers the ticket is rejected at once and no license is
                        // examined.
                        _TicketValidate = TICKET_VALIDATE.TICKET_NOT_CONTAINER;
                        return false;
                    }
                    else
                    {
                        // A new install uses the single container as is; otherwise its cmactid
                        // must equal the order's CmActId.
                        sContainer = cmContainerTypes[0];

                        if (!orderTicket.ContainerInfo.IsNewInstall && cmContainerTypes[0].cmactid != orderTicket.ContainerInfo.CmActId)
                        {
                            _TicketValidate = TICKET_VALIDATE.TICKET_NOT_FOUND_CONTAINER;
                            return false;
                        }

                    }
                    _ContainerType = sContainer;
                    // IsDongle comes from the chosen container, not from the order's
                    // ContainerInfo.
                    _IsDongle = (sContainer.cmactid == _setting.CmDongleActId);


                    // Only the first ticket in the result is examined; a blocked ticket gives
                    // LOCK_OR_NOTHING.
                    if (!jsonTicket.result.tickets[0].tempblocked)
                    {
                        if (new List<WibuLcGatewayApi.JsonCmContainerType>(cmContainerTypes).Count != 0)
                        {
                            foreach (var license in jsonTicket.result.tickets[0].licenses)
                            {

                                string Itemid = _ItemIdentification;

                                if (ticketId != "")
                                {
                                    // A license is considered only when its itemid equals this
                                    // entry's item identification and its id differs from the skip
                                    // id.
                                    if (Itemid == license.itemid && skipLicenceId != license.id)
                                    {
                                        _CmBoxSerial = "";

                                        // For unconfirmed licenses, a repair or uninstall order
                                        // needs a deactivatable license on the order's container
                                        // serial (UNINSTALL), and any other order needs an
                                        // activatable license (NEW_OR_UPGRADE). A failed match
                                        // records NOT_CORRESPONDENCE and the scan goes on, so a
                                        // later match overwrites it.
                                        if (license.ActionConfirm == false)
                                    {
                                            if (orderTicket.ContainerInfo.IsRepairOrUnInstall)//修復もしくはアンインストール
                                            {
                                            if (
                                                license.ActionDeactivate
                                                &&
                                                orderTicket.ContainerInfo.CmBoxSerial == license.cmcontainer
                                                )
                                                {
                                                    _ActivateKind = "UNINSTALL";
                                                    _ProductNm = license.name;
                                                    _LicenseTicketId = license.id;
                                                    _TicketValidate = TICKET_VALIDATE.OK;
                                                break;
                                                }
                                                else
                                                {
                                                    _TicketValidate = TICKET_VALIDATE.NOT_CORRESPONDENCE;
                                                }
                                            }
                                            else
                                            {

                                            if (license.ActionActivate)
                                                {
                                                    _ActivateKind = "NEW_OR_UPGRADE";
                                                    _ProductNm = license.name;
                                                    _LicenseTicketId = license.id;
                                                    _TicketValidate = TICKET_VALIDATE.OK;
                                                break;
                                                }
                                                else
                                                {
                                                    _TicketValidate = TICKET_VALIDATE.NOT_CORRESPONDENCE;
                                                }
                                            }
                                    }
                                        else
                                        {
                                            // A confirmed license counts as REPAIR only on the
                                            // order's container serial; otherwise nothing is
                                            // recorded and the scan continues.
                                            if (license.cmcontainer == orderTicket.ContainerInfo.CmBoxSerial)
                                        {
                                            _ActivateKind = "REPAIR";
                                            _ProductNm = license.name;
                                            _LicenseTicketId = license.id;
                                            _TicketValidate = TICKET_VALIDATE.OK;
                                            break;
                                        } 
                                        }
                                }
                            }
                        }
                        }
                        else
                        {
                            _TicketValidate = TICKET_VALIDATE.LOCK_OR_NOTHING;
                        }
                    }
                    else
                    {
                        _TicketValidate = TICKET_VALIDATE.LOCK_OR_NOTHING;
                    }
                }

                // When no license matched, TicketValidate keeps whatever the container step, a
                // failed license match or an earlier call left in it.
                validatedLicense = false;
                if(_TicketValidate == TICKET_VALIDATE.OK)
                {
                    validatedLicense = true;
                }

                return validatedLicense;
            }

            return false;

        }

        /// <summary>
        /// Repeats the empty-ticket check, then hands over to getTicketDetail with the given skip
        /// id.
        /// </summary>
        private bool getTicketDetailForRental(OrderTicket orderTicket,int skipLicenceId)
        {
            string ticketId = _TicketId;

            if (ticketId != "")
            {
                return getTicketDetail(orderTicket,skipLicenceId);
            }

            return false;
        }



    }
}
