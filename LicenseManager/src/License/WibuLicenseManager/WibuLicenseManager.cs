using CodeMeter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace License.WibuLicenseManager
{
    /// <summary>
    /// This class provides you with static functions which allows to analyse CodeMeter CmDongles
    /// and CmActLicenses. Also functions to transfer licenses between CodeMeter containers.
    /// </summary>
    public class WibuLicenseManager
    {
        private readonly uint _firmCode;

        private readonly CodeMeter.Api _cmApi;

        private readonly Logging _logging;

        public WibuLicenseManager(uint firmCode, string baseLogPath)
        {
            _firmCode = firmCode;
            _logging = new Logging(baseLogPath, firmCode);
            _cmApi = new Api();
        }

        /// <summary>
        /// This function returns a list of all CodeMeter licenses in all Codemeter Servers.
        /// It has a switch to discover CmServers over the network.
        /// It has a switch to retrieve also the current usage information.
        /// This function throws exceptions if something goes wrong.
        /// </summary>
        /// <param name="includeRemoteServers">This information identifies also remote CodeMeter servers in addition to local CmServer.</param>
        /// <param name="includeUserInformation">This information adds also user list information.</param>
        /// <param name="cmContainer"> This parameters says about, which CmContainer it should return the licenses. If given null, it returns all CmDongles.</param>
        /// <returns></returns>
        public CmLicense[] ListAllLicenses(bool includeRemoteServers, bool includeUserInformation, CmContainerBase cmContainer)
        {
            // Remote discovery finds usually both, the local and remote servers.
            List<CmServer> serverList = ListAllServers(includeRemoteServers);
            CmLicense[] cmLicenses = new CmLicense[0];
            foreach (CmServer server in serverList)
            {
                // Results are concatenated in server order, so licenses from localhost come first.
                cmLicenses = cmLicenses.Concat(ListLicensesSingleServer(server, includeUserInformation, cmContainer)).ToArray();
            }

            return cmLicenses;
        }

        /// <summary>
        /// This function returns a list of all CodeMeter Servers.
        /// It has a switch to discover CmServers over the network.
        /// This function throws exceptions if something goes wrong.
        /// </summary>
        /// <returns></returns>
        public CmServer[] ListAllCmServers()
        {
            return ListAllServers(true).ToArray();
        }

        /// <summary>
        /// This function moves licenses from server to a client.
        /// targetContainer can also be null. In this case this methods opens OpenFileDialogs.
        /// As long both CmContainers, the sender and target, are connected to the same PC, it is no problem.
        /// For demostration purpose, this ExampleCode-Lib has the parameter contextFile and updateFile. Normally no need to use it.
        /// This function throws exceptions if something goes wrong.
        /// </summary>
        /// <param name="targetContainer">Which CmDongle will receive the moved licenses. This is the Client.</param>
        /// <param name="senderLicense">Which license should be transfered.</param>
        /// <param name="licenseQuantity">How many licenes will be transfered to the client. This has to be equal or smaller to the quantity of the given license id.</param>
        /// <param name="contextFile">Don't use it. Only for internal purpose.</param>
        /// <param name="updateFile">Don't use it. Only for internal purpose.</param>
        public void MoveLicense(
            CmContainer targetContainer,
            CmLicense senderLicense,
            uint licenseQuantity,
            string contextFile, string updateFile)
        {
            // A move passes 0 borrow seconds. licenseQuantity must not exceed the quantity of the
            // sender license.
            TransferLicense(targetContainer, senderLicense, CmLtTransfer.Option.LtTransferOptionMove, 0, licenseQuantity, contextFile, updateFile);
        }

        /// <summary>
        /// This function borrows licenses from server to a client.
        /// targetContainer can also be null. In this case this methods opens OpenFileDialogs.
        /// As long both CmContainers, the sender and target, are connected to the same PC, it is no problem.
        /// For demostration purpose, this ExampleCode-Lib has the parameter contextFile and updateFile. Normally no need to use it.
        /// This function throws exceptions if something goes wrong.
        /// </summary>
        /// <param name="borrowClientContainer">Which CmDongle will receive the borrowed licenses. This is the Client.</param>
        /// <param name="serverLicense">Which license should be transfered.</param>
        /// <param name="borrowSeconds">This is the number of seconds, how long the licenses will be on the client.</param>
        /// <param name="contextFile">Don't use it. Only for internal purpose.</param>
        /// <param name="updateFile">Don't use it. Only for internal purpose.</param>
        public void BorrowLicense(
            CmContainer borrowClientContainer,
            CmLicense serverLicense,
            uint borrowSeconds,
            string contextFile,
            string updateFile)
        {
            // A borrow always transfers exactly one license.
            TransferLicense(borrowClientContainer, serverLicense, CmLtTransfer.Option.LtTransferOptionBorrowing, borrowSeconds, 1, contextFile, updateFile);
        }

        // Common code to a) move license, b) borrow license on client and c) borrow license on server.
        private void TransferLicense(
            CmContainer targetContainer,
            CmLicense senderLicense,
            CmLtTransfer.Option transferType,
            uint borrowSeconds,
            uint licenseQuantity,
            string contextFile,
            string updateFile)
        {
            HCMSysEntry hcmseClient;
            byte[] request;

            // Each step opens its own handle and releases it before the next one. No handle is
            // held across the server-side transfer call.
            if (targetContainer != null)
            {
                hcmseClient = GetHandleContainer(targetContainer);
                // If this throws, CreatePushRequest has already released the handle, so it must
                // not be released again here.
                request = CreatePushRequest(hcmseClient);
                _logging.WriteFile("WibuCmRaC", request, targetContainer);
                _cmApi.CmRelease(hcmseClient);
            }
            else
            {
                // Used for testing. Normally we do not need this.
                request = File.ReadAllBytes(contextFile);
            }

            // When a context file is used, File.ReadAllBytes does not return null. This check
            // therefore catches an empty context.
            if (request == null || request.Length == 0)
            {
                throw new Exception("could not retrieve context data");
            }

            // Create a CmTime variable.
            DateTime UTCNow = DateTime.Now.ToUniversalTime();
            // The expiration is the current UTC time plus borrowSeconds; for example, 3600 gives
            // one hour from now. For a move, borrowSeconds is 0, and DoTransfer ignores the time.
            CmTimeExtended cmTsExpirationTime = new CmTimeExtended(UTCNow.AddSeconds(borrowSeconds));

            HCMSysEntry hcmseServerLicense = GetHandleLicense(senderLicense);
            byte[] update = DoTransfer(hcmseServerLicense, request, transferType, cmTsExpirationTime, licenseQuantity);
            _cmApi.CmRelease(hcmseServerLicense);

            // A non-empty contextFile only writes the update to updateFile and never touches the
            // client. Otherwise targetContainer must not be null, because every step below uses
            // it.
            if (!string.IsNullOrEmpty(contextFile))
            {
                // Used for testing purpose. Not needed in production case.
                string updateString = Encoding.UTF8.GetString(update);
                File.WriteAllText(updateFile, updateString);
            }
            else
            {
                // Normal case
                // Update of client
                _logging.WriteFile("WibuCmRaU", update, targetContainer);
                // The update must be imported before the receipt is created, because the receipt
                // is built from the client firm item after import.
                hcmseClient = GetHandleContainer(targetContainer);
                ImportUpdate(hcmseClient, update);
                _cmApi.CmRelease(hcmseClient);

                hcmseClient = GetHandleFirmItem(targetContainer);
                byte[] receipt = CreateReceipt(hcmseClient);
                _logging.WriteFile("WibuCmRaR", receipt, targetContainer);
                _cmApi.CmRelease(hcmseClient);

                // The server license is confirmed with the receipt only after the client holds the
                // update. Confirmation is what completes the transfer on the sender.
                hcmseServerLicense = GetHandleLicense(senderLicense);
                DoConfirmTransfer(hcmseServerLicense, receipt);
                _cmApi.CmRelease(hcmseServerLicense);

                // Cleanup runs last, so entries marked returned or expired by this transfer are
                // removed from the client.
                DoDeleteExpiredAndReturnedLicenses(targetContainer);
            }
        }

        /// <summary>
        /// This function returns a license to the server.
        /// This function throws exceptions if something goes wrong.
        /// </summary>
        /// <param name="clientLicense">This is the license which will remove.</param>
        public void ReturnLicense(CmLicense clientLicense)
        {
            HCMSysEntry hcmseClientLicense = GetHandleLicense(clientLicense);
            // The server license must be found while the client license still exists, because the
            // search reads its transfer data.
            CmLicense serverLicense = FindServerLicenseForClientLicense(hcmseClientLicense);
            byte[] request = CreateReturnRequest(hcmseClientLicense);
            _logging.WriteFile("WibuCmRaC", request, clientLicense.CmContainer);
            _cmApi.CmRelease(hcmseClientLicense);

            HCMSysEntry hcmseServerLicense = GetHandleLicense(serverLicense);
            // The server produces the update from the client's return context. The client then
            // imports it, receipts it, and the server confirms. This is the same order as a
            // transfer.
            byte[] update = DoReturn(hcmseServerLicense, request);
            _logging.WriteFile("WibuCmRaU", update, clientLicense.CmContainer);
            _cmApi.CmRelease(hcmseServerLicense);

            // Update of client
            HCMSysEntry hcmseContainer = GetHandleContainer(clientLicense.CmContainer);
            ImportUpdate(hcmseContainer, update);
            _cmApi.CmRelease(hcmseContainer);

            HCMSysEntry hcmseFirmItem = GetHandleFirmItem(clientLicense.CmContainer);
            byte[] receipt = CreateReceipt(hcmseFirmItem);
            _logging.WriteFile("WibuCmRaR", receipt, clientLicense.CmContainer);
            _cmApi.CmRelease(hcmseFirmItem);

            hcmseServerLicense = GetHandleLicense(serverLicense);
            DoConfirmTransfer(hcmseServerLicense, receipt);
            _cmApi.CmRelease(hcmseServerLicense);

            DoDeleteExpiredAndReturnedLicenses(clientLicense.CmContainer);
        }

        /// <summary>
        /// This function transfers the confirmation to the serverlicense.
        /// </summary>
        /// <param name="senderLicense"></param>
        /// <param name="receiptFile"></param>
        public void ConfirmTransfer(
            CmLicense senderLicense,
            string receiptFile)
        {
            // An empty receipt file is rejected before any handle is opened.
            byte[] receipt = File.ReadAllBytes(receiptFile);

            if (receipt == null || receipt.Length == 0)
            {
                throw new Exception("could not load receipt data");
            }

            HCMSysEntry hcmseServerLicense = GetHandleLicense(senderLicense);
            DoConfirmTransfer(hcmseServerLicense, receipt);
            _cmApi.CmRelease(hcmseServerLicense);
        }

        /// <summary>
        /// This function returns a list of all CodeMeter dongles.
        /// For networked credentials the discovery flag is used.
        /// For local doggies, we simply can use the id which has been listed in CmRuntime.ini
        /// </summary>
        /// <param name="cmContainerIdsPossible">List of all possible credential types</param>
        /// <param name="includeRemoteServers">True: Remote servers are also included, False: Only local servers are queried</param>
        /// <param name="cmContainerIdsAutomatically">List of all credential types, where application license is in the list from the license file</param>
        /// <returns></returns>
        public CmContainer[] ListAllCmContainers(
            string[] cmContainerIdsPossible,
            bool includeRemoteServers,
            string[] cmContainerIdsAutomatically)
        {
            // Remote discovery finds usually both, the local and remote servers.
            List<CmServer> serverList = ListAllServers(includeRemoteServers);
            CmContainer[] cmContainer = new CmContainer[0];
            foreach (CmServer server in serverList)
            {
                cmContainer = cmContainer.Concat(ListCmContainersSingleServer(cmContainerIdsPossible, server, cmContainerIdsAutomatically)).ToArray();
            }

            return cmContainer;
        }

        /// <summary>
        /// This function returns a list of CodeMeter dongles assigned to a certail server.
        /// For local doggies, we simply can use the id which has been listed in CmRuntime.ini
        /// </summary>
        /// <param name="cmContainerIdsPossible">List of all possible credential types</param>
        /// <param name="server">The CodeMeter server for which the CmDongles should be listed.</param>
        /// <param name="cmContainerIdsAutomatically">List of all credential types, where application license is in the license file</param>
        /// <returns></returns>
        public CmContainer[] ListCmContainersSingleServer(
            string[] cmContainerIdsPossible,
            CmServer server,
            string[] cmContainerIdsAutomatically)
        {
            List<CmContainer> CmDongles = new List<CmContainer>();
            List<string> cmActIdsListed = new List<string>();

            HCMSysEntry hcmeSystem = null;
            try
            {
                hcmeSystem = GetHandleSubsystem(server);
            }
            catch (Exception)
            {
            }

            // An unreachable server is swallowed and contributes no containers.
            if (hcmeSystem == null)
            {
                return CmDongles.ToArray();
            }


            CmBoxInfo[] boxes = _cmApi.CmGetBoxes(hcmeSystem, CmGetBoxesOption.GetCmBoxesAllow);
            _cmApi.CmRelease(hcmeSystem);
            foreach (CmBoxInfo box in boxes)
            {
                Version version = new Version(box.MajorVersion, box.MinorVersion);
                CmContainerBase cmContainerBase = new CmContainerBase(box.BoxMask, box.SerialNumber, server);
                string cmActId = GetCmActId(cmContainerBase);
                if (cmActId != null && cmActId != "0000")
                {
                    // A null list of possible IDs accepts every container whose ID was resolved.
                    if (cmContainerIdsPossible == null || cmContainerIdsPossible.Contains(cmActId))
                    {
                        string containerName = GetContainerName(cmContainerBase);
                        CmDongles.Add(new CmContainer(cmContainerBase, version, cmActId, containerName));
                        cmActIdsListed.Add(cmActId);
                    }
                }

            }

            // A virtual container is added with mask and serial 0 for each possible ID that is
            // listed as automatic and was not already found on this server.
            if (cmContainerIdsAutomatically != null)
            {
                // The following code adds the virtual cmDongles based on the license file informtion
                foreach (string cmActId in cmContainerIdsPossible)
                {
                    if (!cmActIdsListed.Contains(cmActId) &&
                        cmContainerIdsAutomatically.Contains(cmActId))
                    {
                        CmDongles.Add(new CmContainer(0, 0, server, null, cmActId, null));
                    }
                }
            }

            return CmDongles.ToArray();
        }

        /// <summary>
        /// On the client we want know, where to put the license later. We do it via a label code.
        /// </summary>
        /// <param name="cmContainer">Where to put the ...WibuCmRaC file into</param>
        /// <returns></returns>
        public string GetActivationContext(CmContainer cmContainer)
        {
            HCMSysEntry hcmseContainer;

            // Only local containers with a mask below 127 are opened as containers. Remote or
            // higher-mask containers are opened through the firm item, and the error message
            // depends on the mask.
            if (!cmContainer.Server.IsRemote &&
                cmContainer.Mask < 127)
            {
                hcmseContainer = GetHandleContainer(cmContainer);
            }
            else
            {
                // cloud / subscription license
                try
                {
                    hcmseContainer = GetHandleFirmItem(cmContainer);
                }
                catch (Exception e)
                {
                    if (cmContainer.Mask < 127)
                    {
                        throw new Exception("Cannot create WibuCmRaC file from a remote CmDongle, if Firm Item does not exist.", e);
                    }
                    else
                    {
                        throw new Exception("CmActLicense Firm Code missmatch.", e);
                    }
                }
            }

            byte[] requestToFsb = CreateRequestToFsb(hcmseContainer);
            _cmApi.CmRelease(hcmseContainer);
            // The context bytes are returned as a UTF-8 string, so the caller can write them as a
            // text file.
            return Encoding.UTF8.GetString(requestToFsb);
        }

        /// <summary>
        /// This function gets the ...WibuCmRaU context, which is the information needed by the server to transfer trhe licenses.
        /// This function throws exceptions if something goes wrong.
        /// </summary>
        /// <param name="cmContainer"></param>
        public string GetTransferContext(CmContainer cmContainer)
        {
            HCMSysEntry hcmseContainer = GetHandleContainer(cmContainer);

            byte[] request = CreatePushRequest(hcmseContainer);
            _cmApi.CmRelease(hcmseContainer);
            return Encoding.UTF8.GetString(request);
        }

        /// <summary>
        /// Updates a certain CmDongle
        /// </summary>
        /// <param name="update"></param>
        /// <param name="cmContainer"></param>
        public void SetUpdateBuffer(string update, CmContainer cmContainer)
        {
            HCMSysEntry hcmseContainer = GetHandleContainer(cmContainer);
            ImportUpdateFromFsb(hcmseContainer, Encoding.UTF8.GetBytes(update));
            _cmApi.CmRelease(hcmseContainer);
        }

        /// <summary>
        /// This functions is automatically importing the license. No user account information is required.
        /// This function throws exceptions if something goes wrong.
        /// </summary>
        /// <param name="update"></param>
        public void ImportUpdateBuffer(string update)
        {
            HCMSysEntry hcmseSubSystem = GetHandleSubsystem(new CmServerBase("localhost"));
            ImportUpdateFromFsb(hcmseSubSystem, Encoding.UTF8.GetBytes(update));
            _cmApi.CmRelease(hcmseSubSystem);
        }

        /// <summary>
        /// Registers the CmContainer from a secure CmDongle or from a software CmActLicense
        /// This function throws exceptions if something goes wrong.
        /// </summary>
        /// <param name="lifFileName"></param>
        public CmContainer RegisterCmContainer(string lifFileName)
        {
            return RegisterCmContainer(lifFileName, new CmServerBase("localhost"));
        }

        /// <summary>
        /// Registers the CmContainer from a secure CmDongle or from a software CmActLicense on the provided CmServer
        /// This function throws exceptions if something goes wrong.
        /// </summary>
        /// <param name="lifFileName"></param>
        /// <param name="server"></param>
        public CmContainer RegisterCmContainer(
            string lifFileName,
            CmServerBase server)
        {
            string fileContent = ReadFileToBuffer(lifFileName);
            return ImportLif(Encoding.UTF8.GetBytes(fileContent), server);
        }

        private List<CmServer> ListAllServers(bool includeRemoteServers)
        {
            List<string> serverList = new List<string>();
            List<CmServer> cmServers = new List<CmServer>();
            // localhost is always queried first. Names from network discovery are appended without
            // removing duplicates, so the same server can appear twice.
            serverList.Add("localhost");

            if (includeRemoteServers)
            {
                // Queries all servers in the network
                foreach (string serverName in _cmApi.CmGetServers(CmGetServersOption.GetCmServersLocalAndRemote))
                {
                    serverList.Add(serverName);
                }
            }

            foreach (string serverName in serverList)
            {
                // One unreachable server throws and aborts the whole listing, unlike the
                // per-server listing, which swallows failures.
                HCMSysEntry hcmeSystem = GetHandleSubsystem(new CmServerBase(serverName));
                Version cmServerVersion = _cmApi.CmGetVersion(hcmeSystem);
                _cmApi.CmRelease(hcmeSystem);
                cmServers.Add(new CmServer(serverName, cmServerVersion));
            }

            return cmServers;
        }

        private CmLicense FindServerLicenseForClientLicense(
            HCMSysEntry hcmseLicense)
        {
            CmBoxEntry2 boxEntry2 = (CmBoxEntry2)_cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.IsCmLtBoxEntry2);

            // The null server makes GetLicenses filter by mask and serial on every server found,
            // remote ones included. So the transfer box may sit on any reachable CmServer.
            CmContainerBase containerBase = new CmContainerBase(boxEntry2.TransferBoxMask, boxEntry2.TransferSerialNumber, null);

            // Usage information is not needed for matching, so it is not queried.
            CmLicense[] serverLicenses = ListAllLicenses(true, false, containerBase);

            CmBoxInfo boxInfo = (CmBoxInfo)_cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.IsCmBoxInfo);

            foreach (CmLicense serverLicense in serverLicenses)
            {
                // Only server-side licenses are checked: BorrowServer, MoveSender and
                // MoveIntermediate. Client-type licenses can never be the source of a transfer.
                if (serverLicense.LicenseTransferType == CmLicenseTransferType.BorrowServer || serverLicense.LicenseTransferType == CmLicenseTransferType.MoveSender ||
                    serverLicense.LicenseTransferType == CmLicenseTransferType.MoveIntermediate)
                {
                    HCMSysEntry hcmseServerLicense;
                    CmLtHistory[] history;
                    CmAccess2 cmAccess2 = new CmAccess2();
                    // A candidate must match the client's firm code and product code, and its
                    // container must be the transfer box named by the client license.
                    if ((boxEntry2.FirmCode == serverLicense.FirmCode) &&
                        (boxEntry2.ProductCode == serverLicense.ProductCode) &&
                        (boxEntry2.TransferBoxMask == serverLicense.Mask) &&
                        (boxEntry2.TransferSerialNumber == serverLicense.Serial))
                    {
                        cmAccess2.Servername = serverLicense.CmContainer.Server.IpAddress;
                        cmAccess2.BoxMask = serverLicense.Mask;
                        cmAccess2.SerialNumber = serverLicense.Serial;
                        cmAccess2.FirmCode = serverLicense.FirmCode;
                        cmAccess2.ProductCode = serverLicense.ProductCode;
                        cmAccess2.ProductItemReference = serverLicense.ProductItemReference;
                        cmAccess2.Ctrl |= CmAccess.Option.LtVirtualContainer;
                        cmAccess2.Ctrl |= CmAccess.Option.AccessEshell;
                        hcmseServerLicense = _cmApi.CmAccess2(CmAccessOption.ByLocalId, cmAccess2);
                        history = (CmLtHistory[])_cmApi.CmGetInfo(hcmseServerLicense, CmGetInfoOption.IsCmLtHistory);
                        _cmApi.CmRelease(hcmseServerLicense);

                        foreach (CmLtHistory historyItem in history)
                        {
                            // CmLtHistory.HistoryStatus.HistoryModeReturnToTransferBox|CmLtDefines.CmLtHistory.HistoryStatus.HistoryModeError are comming from internal box.
                            // Just skip these.
                            if ((historyItem.Status != CmLtHistory.HistoryStatus.HistoryModeReturnToTransferBox) &&
                                (historyItem.BoxMask == boxInfo.BoxMask) && (historyItem.SerialNumber == boxInfo.SerialNumber))
                            {
                                if (CompareTransferId(historyItem.TransferId, boxEntry2.TransferId))
                                {
                                    return serverLicense;
                                }
                            }
                        }
                    }
                }
            }

            // The client handle is released here only when nothing is found. On success it stays
            // open, and ReturnLicense releases it after building the return request.
            _cmApi.CmRelease(hcmseLicense);
            throw new Exception("Server License not found.");

        }

        private byte[] CreatePushRequest(HCMSysEntry hcmseContainer)
        {
            CmLtRequest ltRequest = new CmLtRequest { FirmCode = _firmCode };

            CmLtFlags cmLtFlags = CmLtFlags.ActivationFlags;
            // On failure the handle is released here before throwing, so callers release only on
            // success. The same rule holds for every CmLt helper below.
            if (!_cmApi.CmLtCreateContext(hcmseContainer, cmLtFlags, ltRequest, null, out byte[] context))
            {
                ErrorCodes2 code = _cmApi.CmGetLastErrorCode2();
                _cmApi.CmRelease(hcmseContainer);
                throw new Exception(code.ToString());
            }

            return context;
        }

        /// <summary>
        /// Creates the retunrn context based on the HCMSysEntry to the license which should be returned.
        /// </summary>
        /// <param name="hcmseLicense"></param>
        /// <returns></returns>
        private byte[] CreateReturnRequest(HCMSysEntry hcmseLicense)
        {
            CmLtRequest ltRequest = new CmLtRequest { FirmCode = _firmCode};

            // Adding LicenseHandle makes the context refer to the single license behind the handle
            // instead of the whole container.
            CmLtFlags cmLtFlags = CmLtFlags.ActivationFlags | CmLtFlags.LicenseHandle;
            if (!_cmApi.CmLtCreateContext(hcmseLicense, cmLtFlags, ltRequest, null, out byte[] context))
            {
                ErrorCodes2 code = _cmApi.CmGetLastErrorCode2();
                _cmApi.CmRelease(hcmseLicense);
                throw new Exception(code.ToString());
            }

            return context;
        }

        /// <summary>
        /// Creates the context request to return the CmActLicense activation context from the container
        /// </summary>
        /// <param name="hcmseFirmItem"></param>
        /// <returns></returns>
        private byte[] CreateRequestToFsb(HCMSysEntry hcmseFirmItem)
        {
            CmLtRequest ltRequest = new CmLtRequest { FirmCode = _firmCode};
            // This context is built from the container handle alone, without activation flags.
            CmLtFlags cmLtFlags = CmLtFlags.ContainerHandle;

            if (!_cmApi.CmLtCreateContext(hcmseFirmItem, cmLtFlags, ltRequest, null, out byte[] context))
            {
                ErrorCodes2 code = _cmApi.CmGetLastErrorCode2();
                _cmApi.CmRelease(hcmseFirmItem);
                throw new Exception(code.ToString());
            }

            return context;
        }

        /// <summary>
        /// Creates the receipt to conform the transfer. The receipt is based on the HCMSysEntry of firm item which received the tranfer
        /// </summary>
        /// <param name="hcmseFirmItem"></param>
        /// <returns></returns>
        private byte[] CreateReceipt(HCMSysEntry hcmseFirmItem)
        {
            CmLtRequest ltRequest = new CmLtRequest { FirmCode = _firmCode};
            CmLtFlags cmLtFlags = CmLtFlags.Default;

            if (!_cmApi.CmLtCreateReceipt(hcmseFirmItem, cmLtFlags, ltRequest, out byte[] receipt))
            {
                ErrorCodes2 code = _cmApi.CmGetLastErrorCode2();
                _cmApi.CmRelease(hcmseFirmItem);
                throw new Exception(code.ToString());
            }

            return receipt;
        }

        /// <summary>
        /// Imports the server update to read the licenes from the server 
        /// </summary>
        /// <param name="hcmeDongle"></param>
        /// <param name="update"></param>
        private void ImportUpdate(HCMSysEntry hcmeDongle, byte[] update)
        {
            CmLtFlags cmLtFlags = CmLtFlags.Default;
            if (!_cmApi.CmLtImportUpdate(hcmeDongle, cmLtFlags, update))
            {
                ErrorCodes2 code = _cmApi.CmGetLastErrorCode2();
                _cmApi.CmRelease(hcmeDongle);
                throw new Exception(code.ToString());
            }
        }

        private void ImportUpdateFromFsb(HCMSysEntry hcmeDongle, byte[] update)
        {
            CmLtFlags ltFlags = CmLtFlags.Default;
            if (!_cmApi.CmLtImportUpdate(hcmeDongle, ltFlags, update))
            {
                ErrorCodes2 code = _cmApi.CmGetLastErrorCode2();
                _cmApi.CmRelease(hcmeDongle);
                throw new Exception(code.ToString());
            }
        }

        private byte[] DoTransfer(
            HCMSysEntry hcmseServerLicense,
            byte[] request,
            CmLtTransfer.Option transferType,
            CmTime BorrowExpTime,
            uint licenses)
        {
            CmLtTransfer cmLtTransfer = new CmLtTransfer
            {
                Ctrl = transferType
            };

            switch (transferType)
            {
                case CmLtTransfer.Option.LtTransferOptionMove:
                    // <!--:CodeExample_Transfer_DoTransfer_LicenseQuantityToTransfer_->
                    cmLtTransfer.LicenseQuantityToTransfer = licenses;
                    // <!--:CodeExample_Transfer_DoTransfer_LicenseQuantityToTransfer_End-->
                    break;
                case CmLtTransfer.Option.LtTransferOptionBorrowing:
                    // <!--:CodeExample_Transfer_DoTransfer_BorrowExpirationTime_->
                    cmLtTransfer.BorrowExpirationTime = BorrowExpTime;
                    // <!--:CodeExample_Transfer_DoTransfer_BorrowExpirationTime_End-->
                    break;
                default:
                    // Only move and borrow are accepted; any other option throws before the server
                    // is contacted.
                    throw new Exception("Not implemented");
            }

            if (!_cmApi.CmLtDoTransfer(hcmseServerLicense, CmLtFlags.ActivationFlags, cmLtTransfer, request, out byte[] update))
            // <!--:CodeExample_CmLtDoTransfer_->
            // <!--:CmLtTransfer_CmLtDoTransfer_call_->
            {
                ErrorCodes2 code = _cmApi.CmGetLastErrorCode2();
                _cmApi.CmRelease(hcmseServerLicense);

                // This error gets its own message, because the target has to create a fresh
                // context before a retry can succeed.
                if (code == ErrorCodes2.CmwareLtNoTransferConfirmation)
                {
                    throw new Exception(
"Used license has not confirmed transfers for this target.\r\n\r\nPlease create a new context file an try again.");
                }
                else
                {
                    throw new Exception($"{code}");
                }
            }
            // <!--:CmLtTransfer_CmLtDoTransfer_call_End-->
            // <!--:CodeExample_CmLtDoTransfer_End-->

            return update;
        }

        private byte[] DoReturn(
            HCMSysEntry hcmseServerLicense,
            byte[] request)
        {
            CmLtTransfer cmLtTransfer = new CmLtTransfer
            {
                // <!--:CodeExample_Transfer_DoTransfer_2_->
                Ctrl = CmLtTransfer.Option.LtTransferOptionBorrowing
                // <!--:CodeExample_Transfer_DoTransfer_2_End-->
            };

            // The return uses the borrowing option together with the LicenseHandle flag. This
            // matches the flags used by CreateReturnRequest.
            if (!_cmApi.CmLtDoTransfer(hcmseServerLicense, CmLtFlags.ActivationFlags | CmLtFlags.LicenseHandle,
                cmLtTransfer, request, out byte[] update))
            {
                ErrorCodes2 code = _cmApi.CmGetLastErrorCode2();
                _cmApi.CmRelease(hcmseServerLicense);
                throw new Exception($"{code}");
            }

            return update;
        }

        /// <summary>
        /// Conforms the transfer via the receipt. The license is extended / returned automatically when the transfer conformation is successfull.
        /// </summary>
        /// <param name="hcmseServerLicense"></param>
        /// <param name="receipt"></param>
        private void DoConfirmTransfer(HCMSysEntry hcmseServerLicense, byte[] receipt)
        {
            CmLtFlags cmLtFlags = CmLtFlags.Default;
            if (!_cmApi.CmLtConfirmTransfer(hcmseServerLicense, cmLtFlags, receipt))
            {
                ErrorCodes2 code = _cmApi.CmGetLastErrorCode2();
                _cmApi.CmRelease(hcmseServerLicense);
                throw new Exception($"{code}");
            }
        }

        /// <summary>
        /// We use a virtual license to get a handle to check, if licenses are expired / should be removed.
        /// </summary>
        /// <param name="cmContainer"></param>
        private void DoDeleteExpiredAndReturnedLicenses(
            CmContainer cmContainer)
        {
            HCMSysEntry hcmseFirmItem = GetHandleFirmItem(cmContainer);
            CmPiEntryBase[] entries = (CmPiEntryBase[])_cmApi.CmGetInfo(hcmseFirmItem, CmGetInfoOption.IsCmPiBaseTypeArray);
            _cmApi.CmRelease(hcmseFirmItem);

            // Walk the entries from last to first. Each returned or expired entry is cleaned up
            // through its own license handle. Any cleanup failure releases that handle and throws,
            // so entries already cleaned stay removed.
            for (int i = entries.Count() - 1; i >= 0; i--)
            {
                CmPiEntryBase licenseToDelete = entries[i];
                if ((licenseToDelete.TransferStatus == CmBoxEntry2.Status.Returned) ||
                   (licenseToDelete.TransferStatus == CmBoxEntry2.Status.Expired))
                {
                    // This license value exists only to open a handle. GetHandleLicense reads just
                    // the container, firm code, product code and item reference from it. The
                    // quantity, type and name are placeholders.
                    CmLicense cmLicense = new CmLicense(cmContainer, _firmCode,
                        licenseToDelete.ProductCode, licenseToDelete.ProductItemRef,
                        0, CmLicenseTransferType.BorrowClient, 0, "", 0, 0, null);

                    HCMSysEntry hcmseLicense = GetHandleLicense(cmLicense);
                    if (!_cmApi.CmLtCleanup(hcmseLicense, CmLtCleanupOption.Default))
                    {
                        ErrorCodes2 code = _cmApi.CmGetLastErrorCode2();
                        _cmApi.CmRelease(hcmseLicense);
                        throw new Exception(code.ToString());
                    }
                    _cmApi.CmRelease(hcmseLicense);
                }
            }
        }

        private bool CompareTransferId(byte[] transferId1, byte[] transferId2)
        {
            // Transfer IDs are equal only when they have the same length and the same bytes in
            // order.
            if (transferId1.Length != transferId2.Length)
            {
                return false;
            }
            for (int i = 0; i < transferId1.Length; i++)
            {
                if (transferId1[i] != transferId2[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the input file to a buffer
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private string ReadFileToBuffer(string fileName)
        {
            return File.ReadAllText(fileName);
        }

        /// <summary>
        /// Imports the Lif file
        /// </summary>
        /// <param name="update"></param>
        /// <param name="server"></param>
        /// <returns></returns>
        private CmContainer ImportLif(byte[] update, CmServerBase server)
        {
            HCMSysEntry hcmseSubSystem = GetHandleSubsystem(server);

            if (!_cmApi.CmExecuteRemoteUpdate(hcmseSubSystem, CmExecuteRemoteUpdateOption.LifFileOnly, update,
                null, out CmFas[] cmFases))
            {
                ErrorCodes2 code = _cmApi.CmGetLastErrorCode2();
                _cmApi.CmRelease(hcmseSubSystem);
                throw new Exception(code.ToString());
            }

            Version cmServerVersion = _cmApi.CmGetVersion(hcmseSubSystem);
            _cmApi.CmRelease(hcmseSubSystem);

            // A LIF import must describe exactly one container, whose mask and serial become the
            // result.
            if (cmFases.Count() != 1)
            {
                throw new Exception("Internal error.");
            }

            return new CmContainer(
                cmFases[0].Mask,
                cmFases[0].Serial,
                new CmServer(server, cmServerVersion),
                null, "", null);
        }

        /// <summary>
        /// Returns the Licenses of a single CmServer
        /// </summary>
        /// <param name="server"></param>
        /// <param name="includeUserInformation">Determines wether or not the client/user information is queried</param>
        /// <param name="cmContainer">Limit the quksetn to a certain CmDongle</param>
        /// <returns></returns>
        private CmLicense[] ListLicensesSingleServer(
            CmServer server,
            bool includeUserInformation,
            CmContainerBase cmContainer)
        {
            List<CmLicense> cmLicenses = new List<CmLicense>();
            // Any failure on this server yields the licenses collected so far. A failure in one
            // container only skips that container.
            try
            {
                // This is the normal RUS license stuff
                HCMSysEntry hcmeSystem = GetHandleSubsystem(server);

                CmBoxInfo[] allBoxes = _cmApi.CmGetBoxes(hcmeSystem, CmGetBoxesOption.GetCmBoxesAllow);

                foreach (CmBoxInfo boxInfo in allBoxes)
                {
                    if (cmContainer == null ||
                       (cmContainer.Mask == boxInfo.BoxMask &&
                        cmContainer.Serial == boxInfo.SerialNumber))
                    {
                        try
                        {
                            ListLicensesSingleContainer(server, cmLicenses, boxInfo);
                        }
                        catch (Exception)
                        {
                            // Go to the next credential if something goes wrong.
                        }
                    }
                }

                // Usage is matched against every license gathered for this server before the
                // subsystem handle is released.
                if (includeUserInformation)
                {
                    GetCurrentUsageInformation(cmLicenses, hcmeSystem);
                }

                _cmApi.CmRelease(hcmeSystem);
            }
            catch (Exception)
            {
            }
            return cmLicenses.ToArray();
        }

        /// <summary>
        /// Returns the Licenses of a single CmDongle
        /// </summary>
        /// <param name="server"></param>
        /// <param name="cmLicenses"></param>
        /// <param name="boxInfo"></param>
        public void ListLicensesSingleContainer(
            CmServer server,
            List<CmLicense> cmLicenses,
            CmBoxInfo boxInfo)
        {
            CmContainerBase cmContainerBase = new CmContainerBase(boxInfo.BoxMask, boxInfo.SerialNumber, server);
            HCMSysEntry hcmseFirmItem = GetHandleFirmItem(cmContainerBase);

            CmPiEntryBase[] entries = (CmPiEntryBase[])_cmApi.CmGetInfo(hcmseFirmItem, CmGetInfoOption.IsCmPiBaseTypeArray);
            foreach (CmPiEntryBase cmPiEntryBase in entries)
            {
                // Product code 0 denotes the firm item itself, and returned entries are listed
                // nowhere. Both are skipped.
                if ((cmPiEntryBase.ProductCode == 0) || (cmPiEntryBase.TransferStatus == CmBoxEntry2.Status.Returned))
                {
                    continue;
                }

                // get the information of the HCMSysEntry of License
                CmAccess2 cmAccess2 = new CmAccess2
                {
                    Servername = server.IpAddress,
                    BoxMask = boxInfo.BoxMask,
                    SerialNumber = boxInfo.SerialNumber,
                    FirmCode = _firmCode,
                    ProductCode = cmPiEntryBase.ProductCode,
                    ProductItemReference = cmPiEntryBase.ProductItemRef
                };

                // We need to query CmLtTransferOptions, CmLtHistory and also the PI Info itself.
                cmAccess2.Ctrl = cmAccess2.Ctrl | CmAccess.Option.AccessEshell;
                cmAccess2.Ctrl = cmAccess2.Ctrl | CmAccess.Option.LtVirtualContainer;

                // Option 0 with no server name accesses the local server.
                CmAccessOption cmAccessOption = 0;
                if (server.IpAddress != "localhost")
                {
                    cmAccessOption = CmAccessOption.ByServername;
                    cmAccess2.Servername = server.IpAddress;
                }

                HCMSysEntry hcmseLicense = _cmApi.CmAccess2(cmAccessOption, cmAccess2);

                if (hcmseLicense != null)
                {
                    CmLtTransferOptions licenseTransferOptions = null;
                    licenseTransferOptions = (CmLtTransferOptions)_cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.IsCmLtTransferOptions);
                    CmBoxEntry2 boxEntry2 = (CmBoxEntry2)_cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.IsCmLtBoxEntry2);
                    CmEntryData[] allEsbEntries = (CmEntryData[])_cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.IsEsbEntries);

                    // Entries whose item reference differs from their module reference are
                    // skipped. The handle must be released before continue, because it is
                    // otherwise released only further down.
                    if (boxEntry2.ProductItemRef != boxEntry2.ModuleRef)
                    {
                        _cmApi.CmRelease(hcmseLicense);
                        continue;
                    }

                    CmLicenseTransferType cmLicenseTransferType = CmLicenseTransferType.StandardLicense;
                    uint maxBorrowPeriod = 0;
                    string[] targetCmContainerIds = new string[0];

                    // Without transfer options, the license stays a standard license with no
                    // targets and a borrow period of 0.
                    if (licenseTransferOptions != null)
                    {
                        if (licenseTransferOptions.TransferType == CmLtTransferOptions.eTransferType.Borrowing)
                        {
                            // This license belongs to the server
                            if (licenseTransferOptions.TransferDepth > 0)
                            {
                                cmLicenseTransferType = CmLicenseTransferType.BorrowServer;
                                maxBorrowPeriod = licenseTransferOptions.MaxBorrowPeriod;
                                targetCmContainerIds = RetrieveTargetCmContainerIds(licenseTransferOptions);
                            }
                            else
                            {
                                cmLicenseTransferType = CmLicenseTransferType.BorrowClient;
                            }
                        }
                        else if (licenseTransferOptions.TransferType == CmLtTransferOptions.eTransferType.Item)
                        {
                            if (licenseTransferOptions.TransferDepth > 0)
                            {
                                cmLicenseTransferType = CmLicenseTransferType.MoveSender;
                                targetCmContainerIds = RetrieveTargetCmContainerIds(licenseTransferOptions);
                                // A move-sender license that has a transfer serial starts out as
                                // intermediate. Any history entry other than ReturnToTransferBox
                                // turns it back into MoveSender.
                                if (boxEntry2.TransferSerialNumber != 0)
                                {
                                    cmLicenseTransferType = CmLicenseTransferType.MoveIntermediate;

                                    // It is sender license, if transfer has never been confirmed.
                                    CmLtHistory[] history = (CmLtHistory[])_cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.IsCmLtHistory);

                                    foreach (CmLtHistory his in history)
                                    {
                                        if (his.Status != CmLtHistory.HistoryStatus.HistoryModeReturnToTransferBox)
                                        {
                                            cmLicenseTransferType = CmLicenseTransferType.MoveSender;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                cmLicenseTransferType = CmLicenseTransferType.MoveTarget;
                            }
                        }
                    }

                    uint borrowedLicenses = 0;
                    if (cmLicenseTransferType == CmLicenseTransferType.BorrowServer)
                    {
                        borrowedLicenses = GetAmountOfBorrowedLicenses(hcmseLicense);
                    }

                    // Both counts must be read before the handle is released.
                    uint notConfirmedTransfers = GetAmountOfNotConfirmedTransfers(hcmseLicense);

                    _cmApi.CmRelease(hcmseLicense);

                    string licenseName = "";
                    foreach (CmEntryData entryData in allEsbEntries)
                    {
                        //ASCII has a bug! The length field seems to not always contain the correct stuff. It is NOT utf16 / ascii.
                        if (CmConvert.ToGlobalEntryOption(entryData.Ctrl) == GlobalEntryOption.OptDocString)
                        {
                            // Doc strings are decoded as UTF-16 and cut to DataLen characters. The
                            // last doc-string entry found replaces any earlier one.
                            licenseName = Encoding.Unicode.GetString(entryData.Data).Substring(0, (int)entryData.DataLen);
                        }
                        else if ((CmConvert.ToGlobalEntryOption(entryData.Ctrl) == GlobalEntryOption.OptExpirationString) &&
                                ((entryData.Ctrl >> 16) == 0xFA))
                        {
                            // For the commercial version, this contains the order number.
                            licenseName += "|" + Encoding.ASCII.GetString(entryData.Data).Substring(0, (int)entryData.DataLen);
                        }
                    }

                    Version cmDongleVersion = new Version(boxInfo.MajorVersion, boxInfo.MinorVersion);
                    CmLicense cmLicense = new CmLicense(
                        new CmContainer(boxInfo.BoxMask, boxInfo.SerialNumber, server, cmDongleVersion, "", null),
                        boxEntry2.FirmCode,
                        boxEntry2.ProductCode,
                        boxEntry2.ProductItemRef,
                        boxEntry2.LicenseQuantity,
                        cmLicenseTransferType,
                        maxBorrowPeriod,
                        licenseName,
                        borrowedLicenses,
                        notConfirmedTransfers,
                        targetCmContainerIds
                        );
                    // both, borrowed and moved licenses, have a transfer expiration time.
                    cmLicense.SetBorrowExpirationTime(boxEntry2.TransferBorrowExpirationTime);

                    cmLicense.SetExpirationTime(boxEntry2.ExpirationTime);

                    cmLicenses.Add(cmLicense);
                }
            }
        }

        /// <summary>
        /// Returns the allowed targets as list of CmContainer IDs
        /// </summary>
        /// <param name="transferOptions"></param>
        /// <returns></returns>
        private static string[] RetrieveTargetCmContainerIds(CmLtTransferOptions transferOptions)
        {
            List<string> targetCmContainerIds = new List<string>();
            foreach (string id in transferOptions.TargetIds)
            {
                // Empty entries are reserved e.g. for unconfigured transfer targets
                if (id != "\0\0\0\0")
                {
                    targetCmContainerIds.Add(id);
                }
            }

            return targetCmContainerIds.ToArray();
        }

        /// <summary>
        /// Returns the current usage information, who has got a license etc
        /// </summary>
        /// <param name="licenses"></param>
        /// <param name="hcmseSystem"></param>
        public void GetCurrentUsageInformation(
            List<CmLicense> licenses,
            HCMSysEntry hcmseSystem)
        {
            CmNetInfoCluster[] netInfoClusters = (CmNetInfoCluster[])_cmApi.CmGetInfo(hcmseSystem, CmGetInfoOption.IsCmNetClusterArray);
            CmNetInfoUserExt[] netInfoUser = (CmNetInfoUserExt[])_cmApi.CmGetInfo(hcmseSystem, CmGetInfoOption.IsCmNetUserExtArray);

            foreach (CmLicense cmLicense in licenses)
            {
                foreach (CmNetInfoCluster netInfoCluster in netInfoClusters)
                {
                    // A cluster matches a license on item reference, serial, mask and firm code
                    // together.
                    if ((cmLicense.ProductItemReference == netInfoCluster.ProductItemRef) &&
                        (cmLicense.Serial == netInfoCluster.Serial) &&
                        (cmLicense.Mask == netInfoCluster.Mask) &&
                        (cmLicense.FirmCode == netInfoCluster.FirmCode))
                    {
                        // Add all users / their clients who are using this specific license
                        List<string> credentials = new List<string>();
                        foreach (CmNetInfoUserExt netInfoUserExt in netInfoUser)
                        {
                            if ((cmLicense.ProductItemReference == netInfoUserExt.ProductItemRef) &&
                                (cmLicense.Serial == netInfoUserExt.Serial) &&
                                (cmLicense.Mask == netInfoUserExt.Mask) &&
                                (cmLicense.FirmCode == netInfoUserExt.FirmCode))
                            {
                                // Each user is listed as "name(address)". Distinct removes
                                // repeated sessions from the same user and client.
                                credentials.Add(string.Format("{0}({1})", netInfoUserExt.Credential.Username, netInfoUserExt.ClientAddress));
                            }
                        }

                        uint totalLicenses = netInfoCluster.TotalLicenses;
                        uint usedLicenses = netInfoCluster.UsedLicenses;
                        uint freeLicenses = netInfoCluster.FreeLicenses;
                        cmLicense.SetUsageStatus(totalLicenses, freeLicenses, credentials.Distinct().ToArray(), usedLicenses);
                    }
                }
            }
        }

        private uint GetAmountOfBorrowedLicenses(HCMSysEntry hcmseLicense)
        {
            CmLtHistory[] history = (CmLtHistory[])_cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.IsCmLtHistory);

            uint borrowedLicenses = 0;
            foreach (CmLtHistory his in history)
            {
                // Every history entry except ReturnToTransferBox counts as one borrowed license.
                // For example, three entries with one returned give 2.
                if (his.Status != CmLtHistory.HistoryStatus.HistoryModeReturnToTransferBox)
                {
                    borrowedLicenses++;
                }
            }

            return borrowedLicenses;
        }

        private uint GetAmountOfNotConfirmedTransfers(HCMSysEntry hcmseLicense)
        {
            CmLtHistory[] history = (CmLtHistory[])_cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.IsCmLtHistory);

            uint notConfirmedTransfers = 0;
            foreach (CmLtHistory his in history)
            {
                // Only incomplete, returning-borrowed and moving-to-sender entries count as
                // unconfirmed.
                if ((his.Status == CmLtHistory.HistoryStatus.HistoryModeIncomplete) ||
                     (his.Status == CmLtHistory.HistoryStatus.HistoryModeReturnBorrowedEntries) ||
                     (his.Status == CmLtHistory.HistoryStatus.HistoryModeMoveEntriesToSender))
                {
                    notConfirmedTransfers++;
                }
            }

            return notConfirmedTransfers;
        }

        /// <summary>
        /// Returns the CmActLicense product ID. For security reasons, CmActLicense might not allow the export of this ID. In this case simply nothing is returned anymore.
        /// </summary>
        /// <param name="cmContainerBase"></param>
        /// <returns></returns>
        private string GetCmActId(CmContainerBase cmContainerBase)
        {
            // The two checks below use box mask and serial thresholds. A mask below 3, or mask 3
            // with a serial below 3440000, gives "0000", which ListCmContainersSingleServer drops.
            // Any other mask below 127 gives "1000".
            if (cmContainerBase.Mask < 3 || (cmContainerBase.Mask == 3 && cmContainerBase.Serial < 3440000))
            {
                return "0000";
            }

            if (cmContainerBase.Mask < 127)
            {
                return "1000";
            }

            // Only masks 130 through 139 are asked for their CmAct ID. Any failure there gives
            // null, as does any other mask, and callers drop containers with a null ID.
            if (cmContainerBase.Mask >= 130 && cmContainerBase.Mask <= 139)
            {
                try
                {
                    HCMSysEntry hcmseFirmItem = GetHandleFirmItem(cmContainerBase);
                    CmActLicenseInfo2 cmActLicenseInfo2 = (CmActLicenseInfo2)_cmApi.CmGetInfo(hcmseFirmItem, CmGetInfoOption.IsCmLtActLicenseInfo2);
                    _cmApi.CmRelease(hcmseFirmItem);
                    return cmActLicenseInfo2.CmActId;
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the container name, which can be configured in some applications
        /// </summary>
        /// <param name="cmContainerBase"></param>
        /// <returns></returns>
        private string GetContainerName(CmContainerBase cmContainerBase)
        {
            // Masks up to 3 on a remote server are given no name.
            if (cmContainerBase.Mask <= 3 && (cmContainerBase.Server != null) && cmContainerBase.Server.IpAddress != "localhost")
            {
                //Do not return the remote virtual FB license.
                return null;
            }

            try
            {
                HCMSysEntry hcmseContainer = GetHandleContainer(cmContainerBase);
                CmBoxEntry2 boxEntry2 = (CmBoxEntry2)_cmApi.CmGetInfo(hcmseContainer, CmGetInfoOption.IsCmLtBoxEntry2);
                CmActLicenseInfo2 cmActLicenseInfo2 = (CmActLicenseInfo2)_cmApi.CmGetInfo(hcmseContainer, CmGetInfoOption.IsCmLtActLicenseInfo2);
                _cmApi.CmRelease(hcmseContainer);

                // A CmAct product name wins; otherwise the firm item text of the container is
                // used.
                return cmActLicenseInfo2 != null ? cmActLicenseInfo2.ProductName : boxEntry2.FirmItemText;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private HCMSysEntry GetHandleSubsystem(CmServerBase server)
        {
            CmAccess2 cmAccess2 = new CmAccess2
            {
                Ctrl = CmAccess.Option.AutoClntReconnection
            };
            CmAccessOption cmAccessOption = 0;
            if (server.IpAddress != "localhost")
            {
                cmAccessOption = CmAccessOption.ByServername;
                cmAccess2.Servername = server.IpAddress;
            }

            HCMSysEntry hcmSysEntry = _cmApi.CmAccess2(cmAccessOption, cmAccess2);

            if (hcmSysEntry == null)
            {
                throw new Exception("Subsystem Access Failed.");
            }

            return hcmSysEntry;
        }

        private HCMSysEntry GetHandleContainer(CmContainerBase cmContainerBase)
        {
            // get the information of the HCMSysEntry of container
            CmAccess2 cmAccess2 = new CmAccess2
            {
                BoxMask = cmContainerBase.Mask,
                SerialNumber = cmContainerBase.Serial
            };

            // We need to query LtVirtualContainer as well as AccessEshell to access the CmLtBoxEntry2
            cmAccess2.Ctrl = cmAccess2.Ctrl | CmAccess.Option.LtVirtualContainer;
            cmAccess2.Ctrl = cmAccess2.Ctrl | CmAccess.Option.AccessEshell;

            CmAccessOption cmAccessOption = 0;
            // A null server means the container is addressed by local ID. A remote server also
            // needs the firm code to open the container.
            if (cmContainerBase.Server == null)
            {
                cmAccessOption = CmAccessOption.ByLocalId;
            }
            else if (cmContainerBase.Server.IpAddress != "localhost")
            {
                cmAccessOption = CmAccessOption.ByServername;
                cmAccess2.Servername = cmContainerBase.Server.IpAddress;
                cmAccess2.FirmCode = _firmCode;
            }

            HCMSysEntry hcmseDongle = _cmApi.CmAccess2(cmAccessOption, cmAccess2);

            if (hcmseDongle == null)
            {
                throw new Exception($"CmContainer {cmContainerBase.ToString()} not found.");
            }
            else
            {
                return hcmseDongle;
            }
        }


        private HCMSysEntry GetHandleFirmItem(CmContainerBase cmContainerBase)
        {
            // Now we access the virtual FB to change the license.
            CmAccess2 cmAccess2 = new CmAccess2
            {
                BoxMask = cmContainerBase.Mask,
                SerialNumber = cmContainerBase.Serial,
                FirmCode = _firmCode,
                ProductCode = 0
            };

            // We need to query LtVirtualContainer as well as AccessEshell to access the CmLtBoxEntry2
            cmAccess2.Ctrl = cmAccess2.Ctrl | CmAccess.Option.LtVirtualContainer;
            cmAccess2.Ctrl = cmAccess2.Ctrl | CmAccess.Option.AccessEshell;

            CmAccessOption cmAccessOption = 0;
            if (cmContainerBase.Server == null)
            {
                cmAccessOption = CmAccessOption.ByLocalId;
            }
            else if (cmContainerBase.Server.IpAddress != "localhost")
            {
                cmAccessOption = CmAccessOption.ByServername;
                cmAccess2.Servername = cmContainerBase.Server.IpAddress;
            }

            HCMSysEntry hcmseDongle = _cmApi.CmAccess2(cmAccessOption, cmAccess2);

            if (hcmseDongle == null)
            {
                throw new Exception($"Firm Code {cmAccess2.FirmCode} in CmContainer {cmContainerBase.ToString()} not found.");
            }
            else
            {
                return hcmseDongle;
            }
        }

        private HCMSysEntry GetHandleLicense(CmLicense license)
        {
            // get the information of the HCMSysEntry of server license
            CmAccess2 cmAccess2 = new CmAccess2
            {
                FirmCode = license.FirmCode,
                ProductCode = license.ProductCode,
                ProductItemReference = license.ProductItemReference,
                BoxMask = license.CmContainer.Mask,
                SerialNumber = license.CmContainer.Serial
            };

            // We need to query CmLtBoxEntry2 and License Flags to get the type of license. We also need the LicenseHandle and LtVirtualContainer to see our license
            cmAccess2.Ctrl = cmAccess2.Ctrl | CmAccess.Option.LtVirtualContainer;
            cmAccess2.Ctrl = cmAccess2.Ctrl | CmAccess.Option.AccessEshell;

            CmAccessOption cmAccessOption = 0;
            // The license container must carry a server here; a null server is not handled.
            if (license.CmContainer.Server.IpAddress != "localhost")
            {
                cmAccessOption = CmAccessOption.ByServername;
                cmAccess2.Servername = license.CmContainer.Server.IpAddress;
            }

            HCMSysEntry hcmseLicense = _cmApi.CmAccess2(cmAccessOption, cmAccess2);

            if (hcmseLicense == null)
            {
                throw new Exception($"License {cmAccess2.FirmCode}:{cmAccess2.ProductCode} not found.");
            }
            else
            {
                return hcmseLicense;
            }
        }
    }
}
