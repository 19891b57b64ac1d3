/*
 * Wraps the CodeMeter API to find license containers, work out what kind of container a serial
 * refers to, list the licenses in containers together with their current users, and install
 * license updates. Containers travel between methods as "mask-serial" strings such as "2-87980":
 * string.Format builds them from box info, CmContainer.ToString builds them from a container, and
 * CmSerial parses them back for accessBox. Two fields carry state between calls. The serial is
 * chosen by a constructor, and the type is chosen by a constructor or filled in by
 * GetContainerType. GetCmContainerList filters by that type, and GetRemoteContext reads its firm
 * code, so these calls depend on the type being set first. Each method opens its own CodeMeter
 * handles with CmAccess2 and releases them with CmRelease before it returns normally.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CodeMeter;
using License.WibuLicenseManager;
using System.Linq;

namespace License.WibuLcGatewayApi
{
    /// <summary>
    /// Apart from the two chosen fields, an instance carries no state between calls. CodeMeter
    /// handles are opened and released inside each method, so the methods can be called in any
    /// order, except where the chosen fields must already be set.
    /// </summary>
    public class CodeMeterWrapper
    {
        /// <summary>
        /// Api object shared by the instance methods. GetCmContainer and
        /// RegisterCmActContainerBuffer2 ignore it and create a separate Api for their own calls.
        /// </summary>
        private CodeMeter.Api _cmApi = new CodeMeter.Api();

        /// <summary>
        /// Null means "no filter" to GetCmContainerList. Constructors 2 and 4 set it, and
        /// GetContainerType overwrites it. GetRemoteContext dereferences it without a null check,
        /// so it must be set before that call.
        /// </summary>
        JsonCmContainerType chosenCmContainerType = null;
        /// <summary>
        /// A "mask-serial" string, or null after constructors 1 to 3 when none was given.
        /// Constructor 4 can leave an empty string when the license has no box info.
        /// </summary>
        string chosenCmContainerSerial = null;

        /// <summary>
        /// Read-only view of the chosen serial. It can be null or empty, as described for the
        /// field.
        /// </summary>
        public string CmContainerSerial { get { return chosenCmContainerSerial; } }

        // Start overload of constructor start ---------------------------------------------------------------------------------------

        /// <summary>
        /// Constructor 1, uses default values.
        /// </summary>
        public CodeMeterWrapper()
        {
            chosenCmContainerType = null;
            chosenCmContainerSerial = null;
        }

        /// <summary>
        /// Constructor 2, accept cmContainerType, uses default serial value.
        /// </summary>
        /// <param name="cmContainerType"> CM container type of firmCode, and cmactid.</param>
        public CodeMeterWrapper(JsonCmContainerType cmContainerType)
        {
            chosenCmContainerType = cmContainerType;
            chosenCmContainerSerial = null;
        }

        /// <summary>
        /// Constructor 3, used when constructing for a certain container.
        /// </summary>
        /// <param name="cmContainerSerial"> Container address, example "2-87980".</param>
        public CodeMeterWrapper(string cmContainerSerial)
        {
            chosenCmContainerType = null;
            chosenCmContainerSerial = cmContainerSerial;
        }

        /// <summary>
        /// Constructor 4, access the container with licenses.
        /// </summary>
        /// <param name="firmCode"> Firm code, example 111111.</param>
        /// <param name="productCode"> Product code, example 8888.</param>
        public CodeMeterWrapper(uint firmCode, uint productCode)
        {
            // The serial must be read first, because GetContainerType opens the box through
            // chosenCmContainerSerial. If the order were swapped, it would parse a null serial.
            chosenCmContainerSerial = readSerialFromLicense(firmCode, productCode);
            // GetContainerType also stores its result in chosenCmContainerType. The assignment
            // here repeats that. It yields null if the box could not be opened.
            chosenCmContainerType = GetContainerType();
        }

        // Ended overload of constructor -------------------------------------------------------------------------------------------
        // Start container related methods ---------------------------------------------------------------------------------------

        /// <summary>
        /// Get containers. Can filter to only get cm containers mathing the given CmactID. 
        /// </summary>
        /// <param name="firmCode"></param>
        /// <param name="cmContainerId"></param>
        /// <param name="server"></param>
        /// <returns></returns>
        public CmContainer[] GetCmContainers(uint firmCode, string cmContainerId, string server)
        {
            // A non-null server switches to network access. Unlike ListLicensesSingleServer, this
            // method does not treat "localhost" as local.
            CmAccessOption cmAccessOption = CmAccessOption.CM_ACCESS_LOCAL;
            if (server != null)
            {
                cmAccessOption = CmAccessOption.CM_ACCESS_NETWORK;
            }

            CmAccess2 cmAccess = new CmAccess2();
            // The subsystem entry is only used to enumerate boxes. Each box is then opened
            // separately below to read its CmAct license info.
            cmAccess.Ctrl |= CmAccess.Option.CM_ACCESS_SUBSYSTEM;

            if (server != null)
            {
                cmAccess.Servername = server;
            }

            HCMSysEntry hcmseSystem = _cmApi.CmAccess2(cmAccessOption, cmAccess);
            CmBoxInfo[] cmBoxInfos = _cmApi.CmGetBoxes(hcmseSystem, CmGetBoxesOption.CM_GETBOXES_NONE);
            // The subsystem handle is released as soon as the box list is read. Each box gets its
            // own handle later.
            _cmApi.CmRelease(hcmseSystem);

            // Keyed by the "mask-serial" text, so the output is in text order, not numeric order.
            // For example, "3-100" comes before "3-25". SortedList.Add throws ArgumentException if
            // the same key is added twice.
            SortedList<string, CmContainer> cmContainers = new SortedList<string, CmContainer>();

            foreach (CmBoxInfo boxInfo in cmBoxInfos)
            {
                // A container object is created for every box, but only boxes that pass the
                // filters below reach the result.
                CmContainer cmContainer = new CmContainer(boxInfo.BoxMask, boxInfo.SerialNumber);

                CmAccess2 cmAccess2 = new CmAccess2();
                cmAccess2.SerialNumber = boxInfo.SerialNumber;
                cmAccess2.BoxMask = boxInfo.BoxMask;
                // FORCE is set on the per-box access used to read its license info.
                cmAccess2.Ctrl |= CmAccess.Option.CM_ACCESS_FORCE;
                cmAccess.Ctrl |= CmAccess.Option.CM_ACCESS_NOUSERLIMIT;

                if (server != null)
                {
                    cmAccess2.Servername = server;
                }

                HCMSysEntry hcmseBox = _cmApi.CmAccess2(cmAccessOption, cmAccess2);
                // The code treats a null result as a box without CmAct license info and handles it
                // in the else branch.
                CmActLicenseInfo2 cmActLicenseInfo = (CmActLicenseInfo2)_cmApi.CmGetInfo(hcmseBox, CmGetInfoOption.CM_GEI_ACTLICENSEINFO2);
                _cmApi.CmRelease(hcmseBox);

                if (cmActLicenseInfo != null)
                {
                    string cmactid = cmActLicenseInfo.CmActId;
                    // The comparable ID joins CmActId and a non-zero TelephoneId with a dash. For
                    // example, CmActId "130" with TelephoneId 5 gives "130-5", while TelephoneId 0
                    // leaves "130".
                    if (cmActLicenseInfo.TelephoneId != 0)
                    {
                        cmactid = string.Format("{0}-{1}", cmActLicenseInfo.CmActId, cmActLicenseInfo.TelephoneId);
                    }
                    // Both the composed ID text and the firm code must match exactly for the
                    // container to be kept.
                    if (cmactid == cmContainerId && cmActLicenseInfo.FirmCode == firmCode)
                    {
                        cmContainers.Add(cmContainer.ToString(), cmContainer);
                    }
                }
                else if (cmContainerId == "1000")  // Dongle
                {
                    // A box without CmAct info is kept only when the caller asks for "1000", the
                    // cmactid that GetContainerType assigns to dongles. firmCode is not compared
                    // on this path.
                    cmContainers.Add(cmContainer.ToString(), cmContainer);
                }
            }

            // Copies the values in key order, so the returned array is sorted by "mask-serial"
            // text.
            CmContainer[] result = new CmContainer[cmContainers.Count];
            for (int i = 0; i < cmContainers.Count; i++)
            {
                result[i] = cmContainers.Values[i];
            }

            return result;
        }

        /// <summary>
        /// Get cm box time from container.
        /// </summary>
        /// <param name="firmCode"></param>
        /// <param name="cmContainerId"></param>
        /// <param name="server"></param>
        /// <returns></returns> 
        public CmBoxTime GetCmBoxTime(uint firmCode, string cmContainerId, string CmBoxSerial, string server)
        {
            // The box time is read for every box. For a box with CmAct info, it is cleared again
            // unless the box's "mask-serial" equals CmBoxSerial, and on a match the loop stops and
            // keeps it. If no such box is found, the result is the time read for the last box when
            // that box has no CmAct info, and null otherwise.
            CmBoxTime cmBoxTime = null;
            CmAccessOption cmAccessOption = CmAccessOption.CM_ACCESS_LOCAL;
            if (server != null)
            {
                cmAccessOption = CmAccessOption.CM_ACCESS_NETWORK;
            }

            CmAccess2 cmAccess = new CmAccess2();
            cmAccess.Ctrl |= CmAccess.Option.CM_ACCESS_SUBSYSTEM;

            if (server != null)
            {
                cmAccess.Servername = server;
            }

            HCMSysEntry hcmseSystem = _cmApi.CmAccess2(cmAccessOption, cmAccess);
            CmBoxInfo[] cmBoxInfos = _cmApi.CmGetBoxes(hcmseSystem, CmGetBoxesOption.CM_GETBOXES_NONE);
            _cmApi.CmRelease(hcmseSystem);

            SortedList<string, CmContainer> cmContainers = new SortedList<string, CmContainer>();

            foreach (CmBoxInfo boxInfo in cmBoxInfos)
            {
                CmContainer cmContainer = new CmContainer(boxInfo.BoxMask, boxInfo.SerialNumber);

                CmAccess2 cmAccess2 = new CmAccess2();
                cmAccess2.SerialNumber = boxInfo.SerialNumber;
                cmAccess2.BoxMask = boxInfo.BoxMask;
                cmAccess2.Ctrl |= CmAccess.Option.CM_ACCESS_FORCE;
                cmAccess.Ctrl |= CmAccess.Option.CM_ACCESS_NOUSERLIMIT;

                if (server != null)
                {
                    cmAccess2.Servername = server;
                }

                HCMSysEntry hcmseBox = _cmApi.CmAccess2(cmAccessOption, cmAccess2);
                CmActLicenseInfo2 cmActLicenseInfo = (CmActLicenseInfo2)_cmApi.CmGetInfo(hcmseBox, CmGetInfoOption.CM_GEI_ACTLICENSEINFO2);
                // Read while hcmseBox is still open. The release two lines below makes the handle
                // unusable afterwards.
                cmBoxTime = (CmBoxTime)_cmApi.CmGetInfo(hcmseBox, CmGetInfoOption.CM_GEI_BOXTIME);
                _cmApi.CmRelease(hcmseBox);

                if (cmActLicenseInfo != null)
                {
                    string cmactid = cmActLicenseInfo.CmActId;
                    if (cmActLicenseInfo.TelephoneId != 0)
                    {
                        cmactid = string.Format("{0}-{1}", cmActLicenseInfo.CmActId, cmActLicenseInfo.TelephoneId);
                    }
                    if (cmactid == cmContainerId && cmActLicenseInfo.FirmCode == firmCode)
                    {
                        cmContainers.Add(cmContainer.ToString(), cmContainer);
                    }
                    // The serial is compared as text, so CmBoxSerial must use the same
                    // "mask-serial" form that CmContainer.ToString produces.
                    if (cmContainer.ToString() == CmBoxSerial)
                    {
                        break;
                    }
                    // Clearing here means only a box that matches CmBoxSerial can keep its time
                    // when it has CmAct info.
                    cmBoxTime = null;
                }
            }


            return cmBoxTime;
        }




        /// <summary>
        /// Checks if the container has the serial that we are using. 
        /// </summary>
        /// <returns></returns>
        public bool CheckIfContainerExists()
        {
            // Returns early for null or empty, so no CodeMeter enumeration happens without a
            // chosen serial.
            if (String.IsNullOrEmpty(chosenCmContainerSerial))
            {
                return false;
            }

            // GetCmContainerList() returns all CM containers using the serial access method.
            // If the serial available is able to match any in the list it will return true.
            if (GetCmContainerList().Contains(chosenCmContainerSerial))
            {
                // The check uses the filtered list. A container that is present but does not match
                // chosenCmContainerType counts as absent. Contains is an exact, case-sensitive
                // string comparison.
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <param name="firmCode"></param>
        /// <param name="server"></param>
        /// <param name="includeUserInformation">Include the users currently using the licenses.</param>
        /// <param name="cmContainer"></param>
        /// <returns>License array.</returns>
        public CmLicense[] ListLicensesSingleServer(uint firmCode, string server, bool includeUserInformation, CmContainer cmContainer)
        {
            // Licenses from every box that passes the container filter collect in this one list,
            // which ListLicensesSingleContainer appends to.
            List<CmLicense> cmLicenses = new List<CmLicense>();

            CmAccess2 cmAccess2 = new CmAccess2();
            // Ctrl is assigned, not combined, so this access carries only the subsystem flag.
            cmAccess2.Ctrl = CmAccess.Option.CM_ACCESS_SUBSYSTEM;
            cmAccess2.Servername = server;

            CmAccessOption cmAccessOption = CmAccessOption.CM_ACCESS_LOCAL;

            if (server != "localhost")
            {
                cmAccessOption = CmAccessOption.CM_ACCESS_NETWORK;
            }

            HCMSysEntry hcmseSystem = _cmApi.CmAccess2(cmAccessOption, cmAccess2);

            // If the server cannot be reached and no handle is returned, the method returns an
            // empty array rather than failing.
            if (hcmseSystem != null)
            {
                CmBoxInfo[] cmBoxInfos = _cmApi.CmGetBoxes(hcmseSystem, CmGetBoxesOption.CM_GETBOXES_NONE);
                foreach (CmBoxInfo boxInfo in cmBoxInfos)
                {
                    // A null cmContainer means no filter, so every box on the server is listed.
                    // Otherwise both mask and serial must match.
                    if (cmContainer != null)
                    {
                        if (cmContainer.Mask != boxInfo.BoxMask || cmContainer.Serial != boxInfo.SerialNumber)
                        {
                            continue;
                        }
                    }
                    ListLicensesSingleContainer(firmCode, server, hcmseSystem, cmLicenses, boxInfo);
                }

                // Usage is filled in after all boxes are listed, reusing the same subsystem
                // handle. That is why the release comes after this step.
                if (includeUserInformation)
                {
                    GetCurrentUsageInformation(cmLicenses, hcmseSystem);
                }

                _cmApi.CmRelease(hcmseSystem);
            }
            return cmLicenses.ToArray();
        }

        /// <summary>
        /// Lists the box contents for one firm code. It opens each active product item, keeps only
        /// items whose product item reference equals their module reference, reads their comment
        /// data, and appends one StandardLicense CmLicense per item to cmLicenses.
        /// </summary>
        private void ListLicensesSingleContainer(uint firmCode, string server, HCMSysEntry hcmseSystem, List<CmLicense> cmLicenses, CmBoxInfo boxInfo)
        {
            CmBoxEntry2[] licenses = new CmBoxEntry2[0];
            // The content query is restricted by firmCode through the FIRMCODE option combined
            // with PRODCODE, and the replacement array is what the loop walks.
            licenses = _cmApi.CmGetBoxContents2(hcmseSystem, CmGetBoxContentsOption.BCO_PRODCODE | CmGetBoxContentsOption.BCO_FIRMCODE, firmCode, boxInfo);

            foreach (CmBoxEntry2 license in licenses)
            {
                // Entries with firm code 0, product code 0 or a Deactivated transfer status are
                // skipped before any per-item access is made.
                if ((license.FirmCode != 0u) && ((license.ProductCode != 0u) && license.TransferStatus != CmBoxEntry2.Status.Deactivated))
                {
                    CmAccess2 cmAccess2 = new CmAccess2();
                    cmAccess2.Servername = server;
                    cmAccess2.BoxMask = boxInfo.BoxMask;
                    cmAccess2.SerialNumber = boxInfo.SerialNumber;
                    cmAccess2.FirmCode = license.FirmCode;
                    cmAccess2.ProductCode = license.ProductCode;
                    cmAccess2.ProductItemReference = license.ProductItemRef;
                    cmAccess2.Ctrl |= CmAccess.Option.CM_ACCESS_NOUSERLIMIT;
                    cmAccess2.Ctrl |= CmAccess.Option.CM_ACCESS_FORCE;
                    // Opens the single product item by box, firm code, product code and product
                    // item reference. LOCAL_LAN access is used here regardless of how the server
                    // was reached above.
                    HCMSysEntry productItemInstanceAccessSystemEntry = _cmApi.CmAccess2(CmAccessOption.CM_ACCESS_LOCAL_LAN, cmAccess2);

                    // Items that cannot be opened are silently left out of the result.
                    if (productItemInstanceAccessSystemEntry != null)
                    {
                        CmLtTransferOptions cmLtTransferOptions = (CmLtTransferOptions)_cmApi.CmGetInfo(productItemInstanceAccessSystemEntry, CmGetInfoOption.CM_GEI_TRANSFERLICOPTIONS);
                        CmBoxEntry2 cmBoxEntry2 = (CmBoxEntry2)_cmApi.CmGetInfo(productItemInstanceAccessSystemEntry, CmGetInfoOption.CM_GEI_ENTRYINFO2);
                        CmEntryData[] cmEntryData = (CmEntryData[])_cmApi.CmGetInfo(productItemInstanceAccessSystemEntry, CmGetInfoOption.CM_GEI_ENTRYDATALIST);

                        // Entries whose ProductItemRef differs from ModuleRef are dropped. The
                        // handle is released on both branches, so continue leaves nothing open.
                        if (cmBoxEntry2.ProductItemRef != cmBoxEntry2.ModuleRef)
                        {
                            _cmApi.CmRelease(productItemInstanceAccessSystemEntry);
                            continue;
                        }
                        _cmApi.CmRelease(productItemInstanceAccessSystemEntry);

                        // A Unicode comment replaces the text, while an ASCII comment whose Ctrl
                        // has 250 in its upper 16 bits is appended after "|". Entry order matters.
                        // Unicode "A" then ASCII "B" gives "A|B", but ASCII "B" then Unicode "A"
                        // ends as "A".
                        string metaData = "";
                        foreach (CmEntryData cmEntry in cmEntryData)
                        {
                            if (CmConvert.ToGlobalEntryOption(cmEntry.Ctrl) == GlobalEntryOption.GEOpt_UNICODE64_COMMENT)
                            {
                                metaData = Encoding.Unicode.GetString(cmEntry.Data).Substring(0, (int)cmEntry.DataLen);
                            }
                            else if ((CmConvert.ToGlobalEntryOption(cmEntry.Ctrl) == GlobalEntryOption.GEOpt_ASCII64_COMMENT) &&
                                        ((cmEntry.Ctrl >> 16) == 250))
                            {
                                metaData += "|" + Encoding.ASCII.GetString(cmEntry.Data).Substring(0, (int)cmEntry.DataLen);
                            }
                        }
                        // Built with borrow type StandardLicense, maxBorrowSeconds 0 and
                        // borrowedLicenses 0. The feature map comes from the content-list entry,
                        // and the other values come from the entry info read through the item
                        // handle.
                        CmLicense cmLicense = new CmLicense(server, new CmContainer(boxInfo.BoxMask, boxInfo.SerialNumber), cmBoxEntry2.FirmCode, cmBoxEntry2.ProductCode, cmBoxEntry2.ProductItemRef, cmBoxEntry2.LicenseQuantity, CmLicenseBorrowType.StandardLicense,
                            0, metaData, 0, license.FeatureMap);

                        // Both times feed SetEffectiveTime, which keeps the earlier non-zero one.
                        // For example, a borrow expiry of 300 and an expiration of 500 leave 300.
                        cmLicense.SetBorrowExpirationTime(cmBoxEntry2.TransferBorrowExpirationTime);
                        cmLicense.SetExpirationTime(cmBoxEntry2.ExpirationTime);

                        cmLicenses.Add(cmLicense);
                    }
                }
            }
        }

        /// <summary>
        /// Matches each license to the server's cluster entries and user entries on four keys:
        /// product item reference, serial, mask and firm code. It then sets its totals, free count
        /// and users. If several cluster entries match one license, the last one wins.
        /// </summary>
        private void GetCurrentUsageInformation(List<CmLicense> licenses, HCMSysEntry hcmseSystem)
        {
            CmNetInfoCluster[] cmLtUsages = (CmNetInfoCluster[])_cmApi.CmGetInfo(hcmseSystem, CmGetInfoOption.CM_GEI_NETINFOCLUSTERLIST);
            CmNetInfoUserExt[] cmNetInfoUserExt = (CmNetInfoUserExt[])_cmApi.CmGetInfo(hcmseSystem, CmGetInfoOption.CM_GEI_NETINFOUSEREXTLIST);

            foreach (CmLicense license in licenses)
            {
                foreach (CmNetInfoCluster cmLtUsage in cmLtUsages)
                {
                    if (license.ProductItemReference == cmLtUsage.ProductItemRef && license.Serial == cmLtUsage.Serial && license.Mask == cmLtUsage.Mask && license.FirmCode == cmLtUsage.FirmCode)
                    {
                        List<string> users = new List<string>();
                        foreach (CmNetInfoUserExt cmNetInfoUserExt1 in cmNetInfoUserExt)
                        {
                            if (license.ProductItemReference == cmNetInfoUserExt1.ProductItemRef && license.Serial == cmNetInfoUserExt1.Serial && license.Mask == cmNetInfoUserExt1.Mask && license.FirmCode == cmNetInfoUserExt1.FirmCode)
                            {
                                // Each user appears as "name(address)". Distinct below removes
                                // repeats of the same name and address pair.
                                users.Add(string.Format("{0}({1})", cmNetInfoUserExt1.Credential.Username, cmNetInfoUserExt1.ClientAddress));
                            }
                        }
                        // The borrowed count is added to the cluster total. Licenses from
                        // ListLicensesSingleContainer have 0 borrowed, so for example a cluster
                        // total of 5 stays 5.
                        uint totalLicenses = cmLtUsage.TotalLicenses + license.BorrowedLicenses;
                        license.SetLicenseStatus(totalLicenses, cmLtUsage.FreeLicenses, users.Distinct().ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Get containers. Returns as serial number.
        /// </summary>
        /// <returns>Container serial.</returns> 
        public string[] GetCmContainerList()
        {
            // Always enumerates the local subsystem. Unlike GetCmContainers, there is no server
            // parameter.
            HCMSysEntry hcmseSystem = accessSubsystem();
            CmBoxInfo[] infos = _cmApi.CmGetBoxes(hcmseSystem, CmGetBoxesOption.CM_GETBOXES_NONE);
            _cmApi.CmRelease(hcmseSystem);

            SortedList<string, string> containerSerial = new SortedList<string, string>();

            foreach (CmBoxInfo info in infos)
            {
                // The box is reopened through its "mask-serial" text, which accessBox parses back
                // with CmSerial.
                HCMSysEntry boxEntry = accessBox(String.Format("{0}-{1}", info.BoxMask, info.SerialNumber));
                CmActLicenseInfo2 cmActLicenseInfo = (CmActLicenseInfo2)_cmApi.CmGetInfo(boxEntry, CmGetInfoOption.CM_GEI_ACTLICENSEINFO2);
                CmCloudLicenseInfo cmCloudLicenseInfo = (CmCloudLicenseInfo)_cmApi.CmGetInfo(boxEntry, CmGetInfoOption.CM_GEI_RAC_CLOUD_LICENSEINFO);
                _cmApi.CmRelease(boxEntry);

                // CmAct info takes priority over cloud info. A box with neither is treated as a
                // dongle in the last branch.
                if (cmActLicenseInfo != null)
                {
                    string cmactid = cmActLicenseInfo.CmActId;
                    if (cmActLicenseInfo.TelephoneId != 0)
                    {
                        cmactid = string.Format("{0}-{1}", cmActLicenseInfo.CmActId, cmActLicenseInfo.TelephoneId);
                    }
                    // Check if container has the same CM-Act-ID and firmcode
                    if (chosenCmContainerType == null || ((cmactid == chosenCmContainerType.cmactid) && (cmActLicenseInfo.FirmCode == chosenCmContainerType.firmcode)))
                    {
                        // Only the key is used. The empty value is a placeholder so SortedList can
                        // sort and hold the serials. A duplicate key would throw.
                        containerSerial.Add(String.Format("{0}-{1}", info.BoxMask, info.SerialNumber), "");
                    }
                }
                else if (cmCloudLicenseInfo != null)
                {
                    string cmactid = cmCloudLicenseInfo.CmActId;
                    if (chosenCmContainerType == null || ((cmactid == chosenCmContainerType.cmactid) && (cmCloudLicenseInfo.FirmCode == chosenCmContainerType.firmcode)))
                    {
                        containerSerial.Add(String.Format("{0}-{1}", info.BoxMask, info.SerialNumber), "");
                    }
                }
                else if (chosenCmContainerType == null || chosenCmContainerType.getCmContainerType() == JsonCmContainerType.CmContainerType.CmDongle)
                {
                    // With no chosen type, every box is listed. With a chosen type, a box with
                    // neither kind of info is listed only when that type is CmDongle.
                    containerSerial.Add(String.Format("{0}-{1}", info.BoxMask, info.SerialNumber), "");
                }

            }

            // serial("mask-serial") are stored as the key element, and can therefore be printed with the key struct element.
            string[] result = new string[containerSerial.Count];
            for (int i = 0; i < containerSerial.Count; i++)
            {
                // Keys come out in sorted text order, so the result is ordered like
                // GetCmContainers.
                result[i] = containerSerial.Keys[i];
            }

            return result;
        }

        /// <summary>
        /// Get container type for the license.
        /// </summary>
        public JsonCmContainerType GetContainerType()
        {
            // chosenCmContainerSerial must be non-null here, because accessBox passes it to
            // CmSerial, which splits it. Text that cannot be parsed becomes mask 0 and serial 0.
            JsonCmContainerType jsonCmContainerType = new JsonCmContainerType();


            HCMSysEntry hcmseBox = accessBox(chosenCmContainerSerial);
            if (hcmseBox == null)
            {
                // When the box cannot be opened, null is returned and chosenCmContainerType is
                // left as it was.
                return null;
            }
            try
            {
                CmActLicenseInfo2 cmActLicense = (CmActLicenseInfo2)_cmApi.CmGetInfo(hcmseBox, CmGetInfoOption.CM_GEI_ACTLICENSEINFO2);
                CmCloudLicenseInfo cmInfo = (CmCloudLicenseInfo)_cmApi.CmGetInfo(hcmseBox, CmGetInfoOption.CM_GEI_RAC_CLOUD_LICENSEINFO);

                // Classification order is CmAct first, then cloud, then dongle. A box that reports
                // both kinds of info is classed as CmActLicense.
                if (cmActLicense != null)
                {
                    jsonCmContainerType.name = "CmActLicense";
                    jsonCmContainerType.firmcode = cmActLicense.FirmCode;
                    jsonCmContainerType.cmactid = cmActLicense.CmActId;
                }
                else if (cmInfo != null)
                {
                    jsonCmContainerType.name = "CmCloudContainer";
                    jsonCmContainerType.firmcode = cmInfo.FirmCode;
                    jsonCmContainerType.cmactid = cmInfo.CmActId;
                }
                else  // Dongle, or unknown
                {
                    jsonCmContainerType.name = "CmDongle";
                    // The fixed cmactid "1000" is what GetCmContainers checks to include boxes
                    // that have no CmAct info.
                    jsonCmContainerType.cmactid = "1000";
                    // jsonCmContainerType.firmcode not set because dongles doesn't seem to use firmcode.
                }

                // Caching the type here changes how later GetCmContainerList and GetRemoteContext
                // calls filter and request data.
                chosenCmContainerType = jsonCmContainerType;
                return chosenCmContainerType;
            }
            finally
            {
                // The finally block releases the box handle even when a CmGetInfo call or a cast
                // throws.
                _cmApi.CmRelease(hcmseBox);
            }
        }

        /// <summary>
        /// Get remote context.
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public bool GetRemoteContext(string serial, out string context)
        {
            // context is set to empty first, so callers see empty text when the box cannot be
            // opened.
            context = "";
            HCMSysEntry hcmseBox = accessBox(serial);
            if (hcmseBox == null)
            {
                return false;
            }
            try
            {
                // Request the context
                uint[] firmCodes = new uint[1];
                // The firm code comes from chosenCmContainerType, not from the box being read. A
                // dongle type from GetContainerType leaves firmcode at its default value.
                firmCodes[0] = chosenCmContainerType.firmcode;
                return _cmApi.CmGetRemoteContextBuffer(hcmseBox, CmGetContextFileOption.CM_GCF_FIRMCODE, firmCodes, out context);
            }
            finally
            {
                _cmApi.CmRelease(hcmseBox);
            }
        }


        /// <summary>
        /// Performs the same remote-update import as SetRemoteUpdate.
        /// </summary>
        public bool RegisterCmActLicense(string update, out string newSerial)
        {
            return ImportUpdate(update, out newSerial);
        }

        public bool SetRemoteUpdate(string update, out string newSerial)
        {
            return ImportUpdate(update, out newSerial);
        }

        /// <summary>
        /// Copies the server names returned for CM_GS_ALL_SERVERS into a new list.
        /// </summary>
        public List<string> ListServer()
        {
            List<string> result = new List<string>();
            foreach (string server in _cmApi.CmGetServers(CmGetServersOption.CM_GS_ALL_SERVERS))
            {
                result.Add(server);
            }
            return result;
        }

        /// <summary>
        /// The update must be Base64 text. A FormatException from the decode is not caught here: it
        /// propagates after finally releases the subsystem handle, with newSerial still null.
        /// </summary>
        private bool ImportUpdate(string update, out string newSerial)
        {
            newSerial = null;
            HCMSysEntry accessSubsystemEntry = accessSubsystem();
            if (accessSubsystemEntry == null)
            {
                return false;
            }
            try
            {
                byte[] buffer = Convert.FromBase64String(update);
                CmFas[] cmFasses;
                bool success = _cmApi.CmExecuteRemoteUpdate(accessSubsystemEntry, CmExecuteRemoteUpdateOption.ERU_INSTALL_UPDATE, buffer, null, out cmFasses);
                if (success)
                {
                    // Only the first CmFas entry is reported, formatted as "mask-serial".
                    newSerial = string.Format("{0}-{1}", cmFasses[0].Mask, cmFasses[0].Serial);
                }

                return success;
            }
            finally
            {
                _cmApi.CmRelease(accessSubsystemEntry);
            }
        }

        /// <summary>
        /// Finds the box that holds a license with the given firm and product code, on local
        /// access. It returns its "mask-serial", or an empty string when no box info is returned.
        /// </summary>
        private string readSerialFromLicense(uint firmCode, uint productCode)
        {
            HCMSysEntry hcmseLicense = accessLicense(firmCode, productCode);
            try
            {
                CmBoxInfo cmBoxInfo = (CmBoxInfo)_cmApi.CmGetInfo(hcmseLicense, CmGetInfoOption.CM_GEI_BOXINFO);
                if (cmBoxInfo == null)
                {
                    return string.Empty;
                }
                return string.Format("{0}-{1}", cmBoxInfo.BoxMask, cmBoxInfo.SerialNumber);
            }
            finally
            {
                _cmApi.CmRelease(hcmseLicense);
            }
        }
        /// <summary>
        /// FORCE and NOUSERLIMIT are set on this local license access, the same pair accessBox
        /// uses.
        /// </summary>
        private HCMSysEntry accessLicense(uint firmCode, uint productCode)
        {
            CmAccess2 cmAccess = new CmAccess2();
            cmAccess.FirmCode = firmCode;
            cmAccess.ProductCode = productCode;
            cmAccess.Ctrl |= CmAccess.Option.CM_ACCESS_FORCE;
            cmAccess.Ctrl |= CmAccess.Option.CM_ACCESS_NOUSERLIMIT;
            return _cmApi.CmAccess2(CmAccessOption.CM_ACCESS_LOCAL, cmAccess);
        }


        /// <summary>
        /// Accepts "mask-serial" or "mask-serial-extended". The extended part that CmSerial parses
        /// is not passed to the access.
        /// </summary>
        private HCMSysEntry accessBox(string serial)
        {
            CmSerial cmSerial = new CmSerial(serial);

            CmAccess2 cmAccess = new CmAccess2();
            cmAccess.BoxMask = cmSerial.Mask;
            cmAccess.SerialNumber = cmSerial.Serial;
            cmAccess.Ctrl |= CmAccess.Option.CM_ACCESS_FORCE;
            cmAccess.Ctrl |= CmAccess.Option.CM_ACCESS_NOUSERLIMIT;
            return _cmApi.CmAccess2(CmAccessOption.CM_ACCESS_LOCAL, cmAccess);
        }

        /// <summary>
        /// Opens the local subsystem entry. Callers must release the handle they receive.
        /// </summary>
        private HCMSysEntry accessSubsystem()
        {
            CmAccess2 cmAccess = new CmAccess2();
            cmAccess.Ctrl |= CmAccess.Option.CM_ACCESS_SUBSYSTEM;
            return _cmApi.CmAccess2(CmAccessOption.CM_ACCESS_LOCAL, cmAccess);
        }
        /// <summary>
        /// Firm codes above 6000000 go through GetCmContainers, where any exception yields an empty
        /// array. Others enumerate boxes with a separate Api and version-1 CmAct info. On that path
        /// only the CmActLicense and CmDongle types can produce entries, so any other type returns
        /// an empty array.
        /// </summary>
        private String[] GetCmContainer(JsonCmContainerType.CmContainerType cmType, uint FirmCode, string CodeMeterActId)
        {
            if (FirmCode > 6000000)
            {
                CmContainer[] cMContainers = new CmContainer[0];
                try
                {
                    cMContainers = GetCmContainers(FirmCode, CodeMeterActId, null);
                }
                catch (Exception)
                {

                }
                // Count() is the LINQ extension, which for an array gives its Length.
                string[] result0 = new string[cMContainers.Count()];
                for (int i = 0; i < cMContainers.Count(); i++)
                {
                    result0[i] = cMContainers[i].ToString();
                }
                return result0;
            }

            Api api = new Api();

            CmAccess2 cmAccess = new CmAccess2();
            cmAccess.Ctrl |= CmAccess.Option.CM_ACCESS_SUBSYSTEM;
            cmAccess.Ctrl |= CmAccess.Option.CM_ACCESS_NOUSERLIMIT;

            HCMSysEntry hcmSE = api.CmAccess2(CmAccessOption.CM_ACCESS_LOCAL, cmAccess);
            CmBoxInfo[] availableBoxes = api.CmGetBoxes(hcmSE, CmGetBoxesOption.CM_GETBOXES_NONE);
            api.CmRelease(hcmSE);

            SortedList<string, string> availableCmActLicenses = new SortedList<string, string>();
            for (int i = 0; i < availableBoxes.Length; i++)
            {
                // One CmAccess2 object is reused for every box, with its serial and mask
                // overwritten each time.
                cmAccess.SerialNumber = availableBoxes[i].SerialNumber;
                cmAccess.BoxMask = availableBoxes[i].BoxMask;
                // Ctrl is overwritten, not combined, so the reused object drops the subsystem flag
                // set above and opens the box itself with FORCE only.
                cmAccess.Ctrl = CmAccess.Option.CM_ACCESS_FORCE;
                HCMSysEntry accessBox = api.CmAccess2(CmAccessOption.CM_ACCESS_LOCAL, cmAccess);
                CmActLicenseInfo cmInfo = (CmActLicenseInfo)api.CmGetInfo(accessBox, CmGetInfoOption.CM_GEI_ACTLICENSEINFO);
                api.CmRelease(accessBox);
                if (cmInfo != null)
                {
                    if (cmType == JsonCmContainerType.CmContainerType.CmActLicense)
                    {
                        // The ID is built from ProductIdMajor and ProductIdMinor. For example,
                        // major "130" with minor 5 gives "130-5", while minor 0 leaves "130".
                        string actid = cmInfo.ProductIdMajor;
                        if (cmInfo.ProductIdMinor != 0)
                        {
                            actid = String.Format("{0}-{1}", cmInfo.ProductIdMajor, cmInfo.ProductIdMinor);
                        }

                        if ((actid == CodeMeterActId) && (cmInfo.FirmCode == FirmCode))
                        {
                            availableCmActLicenses.Add(String.Format("{0}-{1}", availableBoxes[i].BoxMask, availableBoxes[i].SerialNumber), "");
                        }

                    }
                }
                else
                {
                    // else it is a CmDongle (or unknown) container type.
                    if (cmType == JsonCmContainerType.CmContainerType.CmDongle)
                    {
                        // Boxes without CmAct info are included only when the caller asks for
                        // dongles. No firm code or ID check applies to them.
                        availableCmActLicenses.Add(String.Format("{0}-{1}", availableBoxes[i].BoxMask, availableBoxes[i].SerialNumber), "");
                    }
                }
            }
            String[] returnValue = new string[availableCmActLicenses.Count];
            for (int k = 0; k < availableCmActLicenses.Count; k++)
            {
                returnValue[k] = availableCmActLicenses.Keys[k];
            }
            return returnValue;
        }
        /// <summary>
        /// Lists the "mask-serial" of every container whose CmAct ID and firm code match, sorted as
        /// text.
        /// </summary>
        public string[] GetCmActLicenses(uint FirmCode, string CodeMeterActId)
        {
            return GetCmContainer(JsonCmContainerType.CmContainerType.CmActLicense, FirmCode, CodeMeterActId);
        }

        /// <summary>
        /// Finds the new container by listing containers before and after installing the license
        /// file. It reports the first entry of the later list that the earlier list does not
        /// contain. Firm codes above 6000000 register through RegisterCmContainer, and other firm
        /// codes go through CmActLicenseControl.
        /// </summary>
        public bool RegisterCmActContainerBuffer2(string LicenseInformationFile, uint FirmCode, string CodeMeterActId, out string NewSerial)
        {
            if (FirmCode > 6000000)
            {
                // NewSerial is set before the try, so an exception inside leaves an empty string
                // and a false result.
                NewSerial = "";
                try
                {
                    CmContainer[] cMContainers1 = GetCmContainers(FirmCode, CodeMeterActId, null);

                    WibuLicenseManager.WibuLicenseManager WibuLicenseManager = new WibuLicenseManager.WibuLicenseManager(FirmCode, null);

                    WibuLicenseManager.RegisterCmContainer(LicenseInformationFile);

                    // Listed after registration, so any entry missing from cMContainers1 counts as
                    // the newly created container.
                    CmContainer[] cMContainers2 = GetCmContainers(FirmCode, CodeMeterActId, null);

                    foreach (CmContainer cMContainer_New in cMContainers2)
                    {
                        // Contains here uses the default equality of CmContainer for each element
                        // of the earlier list.
                        if (!cMContainers1.Contains(cMContainer_New))
                        {
                            NewSerial = cMContainer_New.ToString();
                            return true;
                        }
                    }
                    return false;
                }
                catch (Exception)
                {
                }
                return false;
            }

            NewSerial = null;
            Api api = new Api();
            CmAccess2 cmAccess = new CmAccess2();

            bool result = false;

            // All three flags are combined for the subsystem access used to install the update.
            cmAccess.Ctrl |= CmAccess.Option.CM_ACCESS_FORCE | CmAccess.Option.CM_ACCESS_NOUSERLIMIT | CmAccess.Option.CM_ACCESS_SUBSYSTEM;

            HCMSysEntry accessSystemEntry = api.CmAccess2(CmAccessOption.CM_ACCESS_LOCAL, cmAccess);
            if (accessSystemEntry != null)
            {
                // The snapshot is taken before the install, and it comes from GetCmActLicenses,
                // which opens its own Api.
                string[] licences1 = GetCmActLicenses(FirmCode, CodeMeterActId);
                try
                {
                    // The license file must be Base64 text. A decode error or a throwing install
                    // call is swallowed and leaves result false.
                    byte[] buffer = Convert.FromBase64String(LicenseInformationFile);
                    result = api.CmActLicenseControl(accessSystemEntry, CmActLicenseControlOption.ALC_INSTALL_UPDATE, buffer);
                }
                catch
                {
                }
                // Released before the second listing, which opens its own handles.
                api.CmRelease(accessSystemEntry);

                if (result)
                {
                    // Takes the first serial that is not in the earlier snapshot. For example,
                    // before ["3-100"] and after ["3-100", "3-200"] gives "3-200".
                    foreach (string serial in GetCmActLicenses(FirmCode, CodeMeterActId))
                    {
                        bool Found = false;
                        foreach (string sr in licences1)
                        {
                            if (sr == serial)
                            {
                                Found = true; break;
                            }
                        }
                        if (!Found)
                        {
                            NewSerial = serial;
                            break;
                        }
                    }
                }

                // Without a newly appearing container, the method returns false even when
                // CmActLicenseControl returned true.
                if (NewSerial == null)
                {
                    return false;
                }
                return result;
            }

            // Reached only when the subsystem could not be opened. NewSerial stays null.
            return false;

        }

        /// <summary>
        /// Container serial number, structure for storing multible representations.
        /// </summary>
        private class CmSerial
        {
            /// <summary>
            /// Zero when parsing fails. ushort limits the mask to 0 to 65535.
            /// </summary>
            public ushort Mask;
            public uint Serial;
            /// <summary>
            /// Set only when the text has exactly three parts, and 0 otherwise.
            /// </summary>
            public uint Extended;

            public CmSerial(string serial)
            {
                // Split is outside the try, so a null serial throws NullReferenceException. For
                // example, "2-87980" splits into two parts, giving Mask 2, Serial 87980 and
                // Extended 0.
                String[] parts = serial.Split('-');

                if (parts.Length >= 2)  // NCM Timing are using 3 values
                {
                    try
                    {
                        Mask = ushort.Parse(parts[0]);
                        Serial = uint.Parse(parts[1]);
                        // With four or more parts, the first two are still parsed and Extended
                        // stays 0, because only a length of exactly 3 reads the third part.
                        Extended = (parts.Length == 3) ? uint.Parse(parts[2]) : 0;
                    }
                    catch (Exception)
                    {
                        // A part that is not a number, or out of range (for example mask "70000"),
                        // resets all three fields to 0, even if an earlier field had already
                        // parsed.
                        Mask = 0;
                        Serial = 0;
                        Extended = 0;
                    }
                }
                else
                {
                    Mask = 0;
                    Serial = 0;
                    Extended = 0;
                }
            }
        }

        // CMCONTAINER STRUCT: container manipulation -------------------------------------------------------------------------------

        public class CmContainer
        {
            private ushort mask;
            private uint serial;

            /// <summary>
            /// Gives the "mask-serial" form used as a key throughout this class. For example, mask
            /// 2 and serial 87980 give "2-87980".
            /// </summary>
            public override string ToString()
            {
                return String.Format("{0}-{1}", mask, serial);
            }

            public uint Serial { get { return serial; } }
            public ushort Mask { get { return mask; } }

            /// <summary>
            /// Constructor, only a container serial, use for creating or storing.
            /// Should be able to match the CmSerial structure.
            /// </summary>
            /// <param name="mask">Container mask.</param>
            /// <param name="serial">Container serial.</param>
            public CmContainer(ushort mask, uint serial)
            {
                // The fields are only set here, so a container never changes after construction.
                this.mask = mask;
                this.serial = serial;
            }
        }

        // CMLICENSE STRUCT: for listing licenses in the container ------------------------------------------------------------------

        /// <summary>
        /// Extended time stamp, with support comparison.
        /// </summary>
        public class CmTimeExtended : CmTime
        {
            /// <summary>
            /// The default time is 0, which SetEffectiveTime treats as "no time".
            /// </summary>
            public CmTimeExtended() : base()
            {
                this.SetTime(0);
            }

            public CmTimeExtended(uint time) : base(time)
            {
                this.SetTime(time);
            }

            public CmTimeExtended(CmTime cmTime) : base(cmTime)
            {
                this.SetTime(cmTime.GetTime());
            }

            /// <summary>
            /// The value is converted to UTC before its fields are copied, so a local DateTime is
            /// shifted. SecondsSince01_01_2000 is then recomputed from those fields through
            /// GetTime.
            /// </summary>
            public CmTimeExtended(DateTime dateTime)
            {
                dateTime = dateTime.ToUniversalTime();
                this.Year = (ushort)dateTime.Year;
                this.Month = (ushort)dateTime.Month;
                this.Day = (ushort)dateTime.Day;
                this.Hours = (ushort)dateTime.Hour;
                this.Minutes = (ushort)dateTime.Minute;
                this.Seconds = (ushort)dateTime.Second;
                this.SecondsSince01_01_2000 = this.GetTime();
            }

            public DateTime ToDateTime()
            {
                return base.GetDateTime();
            }

            /// <summary>
            /// A null argument returns -1, so this time counts as earlier. Otherwise the GetTime
            /// values are compared, giving -1, 0 or 1.
            /// </summary>
            public int CompareTo(CmTimeExtended compareTime)
            {
                if (compareTime == null) { return -1; }
                if (this.GetTime() == compareTime.GetTime()) { return 0; }
                if (this.GetTime() < compareTime.GetTime()) { return -1; }
                return 1;
            }
        }

        /// <summary>
        /// Holds one license entry. Its container, codes and text are fixed at construction. The
        /// counts and users are filled in later by SetLicenseStatus, and the expiry is narrowed by
        /// the Set...Time methods.
        /// </summary>
        public class CmLicense
        {
            private string server;
            private uint firmCode;
            private uint productCode;
            private uint totalLicenses;
            private uint borrowedLicenses;
            private uint availableLicenses;
            private string[] users;
            private uint productItemReference;
            private uint licenseQuantity;
            private CmLicenseBorrowType licenseBorrowType;
            private CmTimeExtended effectiveExpirationTime;
            private uint maxBorrowSeconds;
            private CmContainer cmContainer;
            private string text;
            private uint featureMap;

            public string Server { get { return server; } }
            public CmContainer CmContainer { get { return cmContainer; } }
            public uint FirmCode { get { return firmCode; } }
            public uint ProductCode { get { return productCode; } }
            /// <summary>
            /// Reports 0 once the license is expired, even if SetLicenseStatus stored a larger
            /// total.
            /// </summary>
            public uint TotalLicenses { get { return IsExpired ? 0 : totalLicenses; } }
            public uint BorrowedLicenses { get { return borrowedLicenses; } }
            /// <summary>
            /// Follows the same expiry rule as TotalLicenses. The stored free count is hidden once
            /// IsExpired is true.
            /// </summary>
            public uint AvailableLicenses { get { return IsExpired ? 0 : availableLicenses; } }
            /// <summary>
            /// Joins the users with "|". For example, ["a(x)", "b(y)"] gives "a(x)|b(y)", and no
            /// users gives "".
            /// </summary>
            public string Users { get { string tmp = ""; foreach (string u in users) { if (tmp != "") tmp += "|"; tmp += u; } return tmp; } }
            public uint ProductItemReference { get { return productItemReference; } }
            /// <summary>
            /// Delegates to the container, so a license built with a null container throws here and
            /// in Serial.
            /// </summary>
            public ushort Mask { get { return cmContainer.Mask; } }
            public uint Serial { get { return cmContainer.Serial; } }
            public uint LicenseQuantity { get { return licenseQuantity; } }
            public CmLicenseBorrowType LicenseBorrowType { get { return licenseBorrowType; } }
            public CmTimeExtended EffectiveExpirationTime { get { return effectiveExpirationTime; } }
            public uint MaxBorrowSeconds { get { return maxBorrowSeconds; } }
            public string Text { get { return text; } }
            public uint FeatureMap { get { return featureMap; } }
            /// <summary>
            /// Counts start at 0, users start empty, and the expiry starts null, so a new license
            /// is not expired until a non-zero time is set.
            /// </summary>
            public CmLicense(string server, CmContainer cmContainer, uint firmCode, uint productCode, uint productItemReference, uint licenseQuantity, CmLicenseBorrowType licenseBorrowType, uint maxBorrowSeconds, string text, uint borrowedLicenses, uint featureMap)
            {
                this.server = server;
                this.firmCode = firmCode;
                this.productItemReference = productItemReference;
                this.licenseQuantity = licenseQuantity;
                this.licenseBorrowType = licenseBorrowType;
                this.productCode = productCode;
                this.maxBorrowSeconds = maxBorrowSeconds;
                this.cmContainer = cmContainer;
                this.text = text;
                this.featureMap = featureMap;
                this.effectiveExpirationTime = null;

                this.totalLicenses = 0;
                this.availableLicenses = 0;
                this.borrowedLicenses = borrowedLicenses;
                this.users = new string[0];
            }
            /// <summary>
            /// Replaces all three values at once. GetCurrentUsageInformation passes its
            /// de-duplicated user array here.
            /// </summary>
            public void SetLicenseStatus(uint totalLicenses, uint availableLicenses, string[] users)
            {
                this.totalLicenses = totalLicenses;
                this.availableLicenses = availableLicenses;
                this.users = users;
            }
            /// <summary>
            /// Routes to SetEffectiveTime like the borrow expiry, so whichever non-zero time is
            /// earlier wins, regardless of call order.
            /// </summary>
            public void SetExpirationTime(CmTime expirationTime)
            {
                SetEffectiveTime(expirationTime);
            }
            public void SetUsagePeriod()
            {
                throw new Exception("TODO: Read Usage Period.");
            }
            public void SetBorrowExpirationTime(CmTime borrowExpirationTime)
            {
                SetEffectiveTime(borrowExpirationTime);
            }
            /// <summary>
            /// A null time or a time of 0 is ignored. Otherwise the earliest non-zero time is kept.
            /// For example, 500 then 300 gives 300, and a later 700 leaves it at 300.
            /// </summary>
            private void SetEffectiveTime(CmTime cmTime)
            {
                if (cmTime != null && cmTime.SecondsSince01_01_2000 != 0)
                {
                    if (this.effectiveExpirationTime == null)
                    {
                        this.effectiveExpirationTime = new CmTimeExtended(cmTime);
                    }
                    else if (this.effectiveExpirationTime.SecondsSince01_01_2000 == 0)
                    {
                        this.effectiveExpirationTime = new CmTimeExtended(cmTime);
                    }
                    else if (this.effectiveExpirationTime.SecondsSince01_01_2000 > cmTime.SecondsSince01_01_2000)
                    {
                        this.effectiveExpirationTime = new CmTimeExtended(cmTime);
                    }
                }
            }
            /// <summary>
            /// With no expiry set, the license is not expired. It is expired when the stored time
            /// is equal to or earlier than the current time, which is taken in UTC through
            /// CmTimeExtended.
            /// </summary>
            public bool IsExpired
            {
                get
                {
                    if (this.effectiveExpirationTime == null)
                    {
                        return false;
                    }
                    else if (this.effectiveExpirationTime.CompareTo(new CmTimeExtended(DateTime.Now)) > 0)
                    {
                        return false;
                    }
                    return true;
                }
            }
        }
        /// <summary>
        /// The borrow type passed to CmLicense. ListLicensesSingleContainer only assigns
        /// StandardLicense.
        /// </summary>
        public enum CmLicenseBorrowType
        {
            StandardLicense = 0,
            BorrowServer = 1,
            BorrowClient = 2
        }
    }
}
