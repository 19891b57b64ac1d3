/*
 * Static helpers that query CodeMeter containers and their licenses through the inherited
 * CodeMeterWrapper calls. They flatten the results into LicenseData rows, SerialBoxLicense objects
 * or pipe-joined strings. A license's Text is split on '|': its first part is taken as the serial
 * number and its second as the ecid. The methods that read the two container IDs need
 * WizardSetting.GenerateInstance to have run first. Apart from GetRemoteServerList, every method
 * swallows exceptions and returns whatever it had gathered, so a partial or empty result is the
 * only sign of failure.
 */
using CodeMeter;
using License.WibuLcGatewayApi;
using License.WibuLicenseManager;
using System;
using System.Collections.Generic;

namespace License
{
    public class WibuWrapper : CodeMeterWrapper
    {
        /// <summary>
        /// ライセンス情報取得(CodeMeterAct2002,CodeMeterActDongle1000)
        /// </summary>
        /// <returns></returns>
        public static List<LicenseData> GetLicenseAll(uint FirmCode)
        {
            // If the singleton has not been generated, this is null. The read inside the try then
            // throws, and an empty list comes back.
            var setting = WizardSetting.GetInstance();

            var LicenseData = new List<LicenseData>();

            try
            {
                // The software-key ID comes first, then the dongle ID, so rows appear in that
                // order.
                string[] cmids = new string[] { setting.CmActId, setting.CmDongleActId };

                WibuWrapper wrp = new WibuWrapper();
                foreach (string containerid in cmids)
                {
                    var cm = wrp.GetCmContainers(FirmCode, containerid, null);
                    foreach (var item in cm)
                    {
                        // Licenses are listed from the local server here, whatever container was
                        // found.
                        var licenses = wrp.ListLicensesSingleServer(FirmCode, "localhost", true, item);

                        foreach (var data in licenses)
                        {
                            // For example, Text "ABC123|77" gives serial "ABC123" and ecid "77";
                            // Text without '|' gives an empty ecid.
                            var text = data.Text.Split('|');
                            var serialnum = text[0];
                            var ecid = text.Length > 1 ? text[1] : "";
                            String exp = "";

                            // Without an expiry, the row gets an empty date string and DateTime's
                            // default value.
                            DateTime Exp = new DateTime();
                            if (data.EffectiveExpirationTime != null)
                            {
                                exp = data.EffectiveExpirationTime.GetDateTime().ToString("yyyy/MM/dd");
                                Exp = data.EffectiveExpirationTime.GetDateTime();
                            }
                            // The container column is CmContainer.ToString(), the "mask-serial"
                            // form, placed next to the container ID that was queried.
                            LicenseData.Add(new LicenseData(serialnum, data.CmContainer.ToString(), containerid, data.ProductCode.ToString(), data.FeatureMap, ecid, exp, Exp));

                        }
                    }
                }

            }
            catch (Exception)
            {
            }

            // After an exception, the list keeps the rows added before it.
            return LicenseData;
        }

        /// <summary>
        /// Returns "container|ecid", with "|featuremap" appended as described below, or "" when
        /// nothing matches or a call throws. With neither feature nor upgrade set, the first
        /// license with the product code wins. With feature set, only a license whose FeatureMap
        /// equals the argument is accepted. With upgrade set, a license of the product with a
        /// different FeatureMap is taken at once. When feature is off, a FeatureMap match does not
        /// end the scan, so a later license of the same product replaces it.
        /// </summary>
        public static string GetSerialByProductCdAndFeatureMap(uint FirmCode, string CodeMeterActId, string ProductCd, uint FeatureMap, bool feature, string server, bool upgrade = false)
        {
            string ret = "";
           
            try
            {
                WibuWrapper wrp = new WibuWrapper();
                foreach (CmContainer item in wrp.GetCmContainers(FirmCode, CodeMeterActId, null))
                {
                    var licenses = wrp.ListLicensesSingleServer(FirmCode, server, true, item);
                    foreach (var data in licenses)
                    {
                        if (ProductCd == data.ProductCode.ToString())
                        {                            
                            ret = data.CmContainer.ToString();
                            if (data.CmContainer.ToString() == "") break;
                            var text = data.Text.Split('|');
                            var ecid = text.Length > 1 ? text[1] : "";

                            ret = ret + "|" + ecid;
                            // A zero feature map is left out here, so the result is
                            // "container|ecid" only.
                            if (data.FeatureMap != 0)
                            {
                                ret = ret + "|" + data.FeatureMap.ToString();
                            }
                            
                            if (!(feature || upgrade)) break;

                            // FeatureMap一致
                            if (FeatureMap == data.FeatureMap)
                            {
                                text = data.Text.Split('|');
                                ecid = text.Length > 1 ? text[1] : "";
                                // Here the feature map is always appended, even when it is zero,
                                // for example "16-1234567|77|5".
                                ret = data.CmContainer.ToString() + "|" + ecid;

                                ret = ret + "|" + data.FeatureMap.ToString();

                                if (!(feature)) continue;

                                break;
                            }

                            if (upgrade)
                            {
                                ecid = text.Length > 1 ? text[1] : "";

                                ret = data.CmContainer.ToString() + "|" + ecid;

                                ret = ret + "|" + data.FeatureMap.ToString();

                                break;
                            }

                            // In feature mode with a different FeatureMap, the result is cleared
                            // so a later license or container can still match.
                            ret = "";
                        }
                    }
                    // The first container that yields a result ends the search.
                    if (ret != "") break;
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// One license of the requested product. ToString joins "serial|ecid|featuremap" and always
        /// includes the feature map, for example "16-1234567|77|0".
        /// </summary>
        public class SerialBoxLicense
        {
            public string Serial;
            public string Productcd;
            public uint Featuremap;
            public string Eccube;

            public SerialBoxLicense(string serial, string productcd, uint featuremap, string eccube)
            {
                Serial = serial;
                Productcd = productcd;
                Featuremap = featuremap;
                Eccube = eccube;
            }

            override
            public string ToString()
            {
                return Serial + "|" + Eccube + "|" + Featuremap.ToString();
            }
        }

        /// <summary>
        /// Collects every license of the product across all matching containers on the given
        /// server, without stopping at the first.
        /// </summary>
        public static List<SerialBoxLicense> GetLstSerialByProductCd(uint FirmCode, string CodeMeterActId, string ProductCd, string server)
        {
            var serial = new List<SerialBoxLicense>();

            try
            {
                WibuWrapper wrp = new WibuWrapper();
                foreach (CmContainer item in wrp.GetCmContainers(FirmCode, CodeMeterActId, null))
                {
                    var licenses = wrp.ListLicensesSingleServer(FirmCode, server, true, item);
                    foreach (var data in licenses)
                    {
                        if (ProductCd == data.ProductCode.ToString())
                        {
                            if (data.CmContainer.ToString() == "") break;
                            var text = data.Text.Split('|');
                            var ecid = text.Length > 1 ? text[1] : "";
                            serial.Add(new SerialBoxLicense(
                                data.CmContainer.ToString(), 
                                ProductCd,
                                data.FeatureMap,
                                ecid
                                ));
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return serial;
        }

        /// <summary>
        /// Same as GetLicenseAll, but passes svr to both the container lookup and the license
        /// listing, where GetLicenseAll passes null and "localhost".
        /// </summary>
        public static List<LicenseData> GetLicenseAllFromSvr(uint FirmCode, string svr)
        {
            var setting = WizardSetting.GetInstance();

            var LicenseData = new List<LicenseData>();

            try
            {
                string[] cmids = new string[] { setting.CmActId, setting.CmDongleActId };

                WibuWrapper wrp = new WibuWrapper();
                foreach (string containerid in cmids)
                {
                    var cm = wrp.GetCmContainers(FirmCode, containerid, svr);
                    foreach (var item in cm)
                    {
                        var licenses = wrp.ListLicensesSingleServer(FirmCode, svr, true, item);

                        foreach (var data in licenses)
                        {
                            var text = data.Text.Split('|');
                            var serialnum = text[0];
                            var ecid = text.Length > 1 ? text[1] : "";
                            String exp = "";

                            DateTime Exp = new DateTime();
                            if (data.EffectiveExpirationTime != null)
                            {
                                exp = data.EffectiveExpirationTime.GetDateTime().ToString("yyyy/MM/dd");
                                Exp = data.EffectiveExpirationTime.GetDateTime();
                            }
                            LicenseData.Add(new LicenseData(serialnum, data.CmContainer.ToString(), containerid, data.ProductCode.ToString(), data.FeatureMap, ecid, exp, Exp));

                        }
                    }
                }

            }
            catch (Exception)
            {
            }

            return LicenseData;
        }

        public static DateTime GetCmBoxTimeEx(uint firmCd, string cmActId, string cmboxSerial, string svr)
        {
            var setting = WizardSetting.GetInstance();

            // Stays at DateTime's default if any step throws, including when the settings
            // singleton has not been generated.
            DateTime rtn = new DateTime();

            try
            {
                string[] cmids = new string[] { setting.CmActId, setting.CmDongleActId };

                WibuWrapper wrp = new WibuWrapper();
                // Queries the box identified by the given ID and serial string on svr, then
                // converts its box time to a DateTime.
                var time = wrp.GetCmBoxTime(firmCd, cmActId, cmboxSerial, svr);
                rtn = time.BoxTime.GetDateTime();
            }
            catch (Exception)
            {
            }

            return rtn;
        }

        public static List<String> GetRemoteServerList(uint FirmCode)
        {
            // Unlike the other helpers, this call is not wrapped in a try, so errors from
            // ListServer reach the caller.
            WibuWrapper wrp = new WibuWrapper();
            return wrp.ListServer();
        }

    }
}
