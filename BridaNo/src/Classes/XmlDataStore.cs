/*
 * Keeps the application's downloaded XML data in one shared instance: a merged menu catalogue and
 * three version-information documents. loadData fetches two menu catalogues in parallel, merges
 * their application, subscription and product sections into a new MenuLauncher exposed through
 * all_data, and then starts background icon downloads for each application kind. Each
 * loadVerInfodata method fills one version document. checkMenuLaucherUpdate compares a local
 * version string against the document filled by loadVerInfodataPM, so that loader must run before
 * the check. All fetching goes through the shared Internet.InternetManger instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BridaNo.XmlClasses;
using AspUpChkNet2.XmlClasses;

namespace BridaNo.Classes
{
    /// <summary>
    /// XMLデータ保持クラス(シングルトン)
    /// </summary>
    public class XmlDataStore
    {
        /// <summary>
        /// 自インスタンス
        /// </summary>
        private static XmlDataStore _XmlDataStore;

        /// <summary>
        /// メニューランチャー情報XML
        /// </summary>
        private MenuLauncher _all_data = null;

        /// <summary>
        /// バージョン情報XML
        /// </summary>
        private VersionInfoXml _VerInfoXml = null;
        /// <summary>
        /// Filled by loadVerInfodataPM and loadVerInfodataES. The update check reads only
        /// _VerInfoXmlP.
        /// </summary>
        private VersionInfoXml _VerInfoXmlP = null;
        private VersionInfoXml _VerInfoXmlES = null;

        /// <summary>
        /// objMenu is used only as the object that generates both catalogues. EsconMenu and
        /// ExceedMenu hold the raw results of the latest loadData call and are reset to null at its
        /// start.
        /// </summary>
        private MenuLauncher objMenu = null;
        private MenuLauncher EsconMenu = null;
        private MenuLauncher ExceedMenu = null;


        /// <summary>
        /// 自インスタンスの取得
        /// </summary>
        /// <returns></returns>
        public static XmlDataStore GetInstanse()
        {
            // The instance is created lazily on the first call, and every later call returns that
            // same object.
            if(_XmlDataStore == null)
            {
                _XmlDataStore = new XmlDataStore();
            }

            return _XmlDataStore;
        }

        /// <summary>
        /// メニューランチャー情報XMLのプロパティ
        /// </summary>
        public MenuLauncher all_data
        {
            get
            {
                // Stays null until a loadData call gets at least one catalogue. A later call in
                // which both fetches return null leaves the earlier value in place.
                return this._all_data;
            }
        }

        /// <summary>
        /// バージョン情報XMLのプロパティ
        /// </summary>
        public VersionInfoXml VerInfoXml
        {
            get
            {
                // Null until loadVerInfodata has run. The next two properties likewise stay null
                // until their own loaders run.
                return _VerInfoXml;
            }
        }

        public VersionInfoXml VerInfoXmlP
        {
            get
            {
                return _VerInfoXmlP;
            }
        }

        public VersionInfoXml VerInfoXmlES
        {
            get
            {
                return _VerInfoXmlES;
            }
        }

        /// <summary>
        /// メニューランチャーの更新有無を確認する
        /// </summary>
        /// <param name="localVer"></param>
        public bool checkMenuLaucherUpdate(string localVer, out string svrVer, out bool bUpdate, out bool bMajorUpdate, out bool bReMasterUpdate)
        {
            // A version component missing from the string counts as 0, so "3" compares as 3.0.0.
            int nLocalVerMajor = 0, nLocalVerMinor = 0, nLocalVerBuldVer = 0;
            int nSvrVerMajor = 0, nSvrVerMinor = 0, nSvrVerBuldVer = 0;

            // The outputs are reset first, so the caller gets "" and false if anything below
            // throws.
            svrVer = "";
            bUpdate = false;
            bMajorUpdate = false;
            bReMasterUpdate = false;
            try
            {
                // If the major component fails to parse, the method throws here and nothing is
                // compared.
                string[] sVer = localVer.Split('.');
                nLocalVerMajor = int.Parse(sVer[0]);
                // Takes the first major_data entry whose Major equals the local major. If no entry
                // matches, save_data is null and the next dereference throws into the empty catch,
                // so the method returns false.
                major_data save_data = _VerInfoXmlP.selectItemByAppCd("999", "1").magor_item.Find(obj => int.Parse(obj.Major) == nLocalVerMajor);
                if (sVer.Length >= 2)
                {
                    nLocalVerMinor = int.Parse(sVer[1]);
                }
                if (sVer.Length >= 3)
                {
                    nLocalVerBuldVer = int.Parse(sVer[2]);
                }
                // A non-empty MasterInstallVer is checked first. svrVer reports it whenever it is
                // present, even if no update results.
                if (save_data.MasterInstallVer != null && save_data.MasterInstallVer != "")
                {
                    int nSvrMajorVerMajor = 0, nSvrMajorVerMinor = 0, nSvrMajorVerBuldVer = 0;
                    string[] sVerSvrMajor = save_data.MasterInstallVer.Split('.');
                    svrVer = save_data.MasterInstallVer;
                    nSvrMajorVerMajor = int.Parse(sVerSvrMajor[0]);
                    if (sVerSvrMajor.Length >= 2)
                    {
                        nSvrMajorVerMinor = int.Parse(sVerSvrMajor[1]);
                    }
                    if (sVerSvrMajor.Length >= 3)
                    {
                        nSvrMajorVerBuldVer = int.Parse(sVerSvrMajor[2]);
                    }

                    // Example with local 3.2.5: a master version of 4.0.0 or 3.3.0 sets
                    // bMajorUpdate. A master version of 3.2.7 differs only in build, so it sets
                    // bReMasterUpdate instead.
                    if (nSvrMajorVerMajor > nLocalVerMajor)
                    {
                        bMajorUpdate = true;
                    }
                    else if (nSvrMajorVerMajor == nLocalVerMajor)
                    {
                        if (nSvrMajorVerMinor > nLocalVerMinor)
                        {
                            bMajorUpdate = true;
                        }
                        else if (nSvrMajorVerMinor == nLocalVerMinor && nSvrMajorVerBuldVer > nLocalVerBuldVer)
                        {
                            bReMasterUpdate = true;
                        }
                    }
                }
                // Latestver is consulted only when the master version gave no update. Example:
                // local 3.2.5, master 3.2.5, latest 3.3.0 sets bUpdate and overwrites svrVer with
                // "3.3.0".
                if (!bReMasterUpdate && !bMajorUpdate && int.Parse(save_data.Major) == nLocalVerMajor)
                { 
                    sVer = save_data.Latestver.Split('.');
                    svrVer = save_data.Latestver;
                    nSvrVerMajor = int.Parse(sVer[0]);
                    if (sVer.Length >= 2)
                    {
                        nSvrVerMinor = int.Parse(sVer[1]);
                    }
                    if (sVer.Length >= 3)
                    {
                        nSvrVerBuldVer = int.Parse(sVer[2]);
                    }

                    if (nSvrVerMajor > nLocalVerMajor)
                    {
                        bUpdate = true;
                    }
                    else if (nSvrVerMajor == nLocalVerMajor)
                    {
                        if (nSvrVerMinor > nLocalVerMinor)
                        {
                            bUpdate = true;
                        }
                        else if (nSvrVerMinor == nLocalVerMinor && nSvrVerBuldVer > nLocalVerBuldVer)
                        {
                            bUpdate = true;
                        }
                    }

                }

            }
            catch
            {
            }

            // Any exception is swallowed, so the result reflects only the flags set before the
            // failure.
            return bUpdate || bMajorUpdate || bReMasterUpdate;
        }


            /// <summary>
            /// メニュー情報等の取得
            /// </summary>
        public void loadData()
        {
            // Both task bodies call generateClass on this same objMenu. They differ only in the
            // last argument.
            objMenu = new MenuLauncher();
            EsconMenu = null;
            ExceedMenu = null;

            // Both catalogues are fetched in parallel. loadExceedMenu fills ExceedMenu and loadEsconMenu
            // fills EsconMenu; each writes only its own field, and WaitAll makes both writes
            // visible before the merge.
            Task taskExceed = new Task(loadExceedMenu);
            taskExceed.Start();
            Task taskEscon = new Task(loadEsconMenu);
            taskEscon.Start();

            // If either load throws, WaitAll rethrows it as an AggregateException and no merge
            // happens.
            Task.WaitAll(taskExceed, taskEscon);
            // If both fetches return null, the menu already loaded is kept.
            if (ExceedMenu == null && EsconMenu == null)
            {
                return;
            }

            // A new object is built and assigned before the sections are filled, so readers of
            // all_data may see it partly filled while this method runs.
            _all_data = new MenuLauncher();
            // Exceed's basic section wins whenever it loaded; Escon's is used only when Exceed is
            // null.
            MenuLauncher all_item = (ExceedMenu == null) ? EsconMenu : ExceedMenu;
            _all_data.basic = all_item.basic;

            _all_data.Apps = new Apps();
            _all_data.Apps.Apps_Info = new List<AppsInfo>();

            // Exceedのアプリケーション情報追加
            if (ExceedMenu != null)
            {
                // Kinds 0 to 2 are copied from Exceed with ProductKbn2 == 2 items left out. If any
                // of these kinds is absent, Find returns null and the call throws.
                for (int i = 0; i < 3; i++)
                {

                    // Items are sorted by ProductCd as a number, ascending. Items with equal codes
                    // are then ordered by FeatureMap as a number, descending, so a non-numeric
                    // value in either field throws.
                    var query = ExceedMenu.Apps.Apps_Info.Find(x => x.ProductKbn == i).apps_detail.Where(x => x.ProductKbn2 != 2)
                                                                            .OrderBy(x => int.Parse(x.ProductCd))
                                                                            .ThenByDescending(x => int.Parse(x.FeatureMap));

                    AppsInfo wkInfo = new AppsInfo();
                    wkInfo.ProductKbn = i;
                    wkInfo.apps_detail = query.ToList();
                    _all_data.Apps.Apps_Info.Add(wkInfo);
                }
            }

            // esconにbtobに加える
            if (EsconMenu != null)
            {
                // Only Escon's kind-2 items with ProductKbn2 == 2 are taken. These are the items
                // the Exceed pass left out.
                var query2 = EsconMenu.Apps.Apps_Info.Find(x => x.ProductKbn == 2).apps_detail.Where(x => x.ProductKbn2 == 2)
                                                                            .OrderBy(x => int.Parse(x.ProductCd))
                                                                            .ThenByDescending(x => int.Parse(x.FeatureMap));

                List<AppsItem> wk_subsk = query2.ToList();
                int nBtoB = _all_data.Apps.Apps_Info.FindIndex(x => x.ProductKbn == 2);
                if (nBtoB != -1)
                {
                    if (_all_data.Apps.Apps_Info[nBtoB].apps_detail != null)
                    {
                        foreach (AppsItem wkSubsi in wk_subsk)
                        {
                            // Escon items are appended after the Exceed items already sorted, and
                            // the combined list is not re-sorted.
                            _all_data.Apps.Apps_Info[nBtoB].apps_detail.Add(wkSubsi);
                        }
                    }
                    else
                    {
                        _all_data.Apps.Apps_Info[nBtoB].apps_detail = wk_subsk;

                    }
                }
                else
                {
                    // This path is taken when Exceed did not load. The query is enumerated a
                    // second time to build this list.
                    AppsInfo wkInfo2 = new AppsInfo();
                    wkInfo2.ProductKbn = 2;
                    wkInfo2.apps_detail = query2.ToList();
                    _all_data.Apps.Apps_Info.Add(wkInfo2);
                }

            }

            AppsInfo appsInfo = null;
            if (EsconMenu != null)
            {
                // Kind 3 comes only from Escon and keeps all of its items, with no ProductKbn2
                // filter.
                appsInfo = EsconMenu.Apps.Apps_Info.Find(x => x.ProductKbn == 3);
            }
            if (appsInfo != null)
            {

                var query1 = appsInfo.apps_detail.OrderBy(x => int.Parse(x.ProductCd))
                                                    .ThenByDescending(x => int.Parse(x.FeatureMap));
                AppsInfo wkInfo = new AppsInfo();
                wkInfo.ProductKbn = 3;
                wkInfo.apps_detail = query1.ToList();

                int nWarisC = _all_data.Apps.Apps_Info.FindIndex(x => x.ProductKbn == 3);
                if (nWarisC != -1)
                {
                    // Any existing kind-3 entry is replaced, not merged, so there is at most one.
                    _all_data.Apps.Apps_Info[nWarisC] = wkInfo;
                }
                else
                {
                    _all_data.Apps.Apps_Info.Add(wkInfo);
                }
            }

            _all_data.Subsk = new Subscription();
            _all_data.Subsk.subsk_Info = new List<SubscriptionInfo>();

            // Exceedのサブスクリプション情報追加
            if (ExceedMenu != null)
            {
                // Subscriptions come only from Exceed, kinds 0 and 1. When Exceed is null,
                // subsk_Info stays an empty list.
                for (int i = 0; i < 2; i++)
                {
                    // Sorting is by ProductId as a number, then by IdentificationNo with the
                    // default comparer for its type.
                    var query = ExceedMenu.Subsk.GetSubskInfo(i).subsk_detail
                                                                            .OrderBy(x => int.Parse(x.ProductId))
                                                                            .ThenBy(x => x.IdentificationNo);

                    SubscriptionInfo wkInfo = new SubscriptionInfo();
                    wkInfo.ProductKbn = i;
                    wkInfo.subsk_detail = query.ToList();
                    _all_data.Subsk.subsk_Info.Add(wkInfo);
                }
            }


            _all_data.products = new Products();
            _all_data.products.product_Info = new List<ProductInfo>();

            // The same source choice as the basic section: Exceed when it loaded, otherwise Escon.
            MenuLauncher target = (ExceedMenu == null) ? EsconMenu : ExceedMenu;

            // 契約パッケージ(ProductKbn = 0 Escon頒布版の場合のみ存在)
            for (int i = 0; i < 3; i++)
            {
                // Kinds 0 to 2 are all read from the single chosen catalogue, sorted by ProductId
                // as a number.
                var query = target.products.GetProductInfo(i).product_detail
                                                                        .OrderBy(x => int.Parse(x.ProductId));

                ProductInfo wkInfo = new ProductInfo();
                wkInfo.ProductKbn = i;
                wkInfo.product_detail = query.ToList();
                _all_data.products.product_Info.Add(wkInfo);
            }
 

            // アイコン画像作成
            for (int i = 0; i <= 3; i++)
            {
                // info is declared inside the loop body, so each task captures its own entry
                // rather than the last one.
                AppsInfo info = _all_data.Apps.Apps_Info.Find(x => x.ProductKbn == i);
                if (info != null)
                {
                    // These tasks are not awaited. loadData returns while the icon downloads may
                    // still be running, and any exception in them is not observed here.
                    Task.Run(() =>
                    {
                        chkCreateIconImage(info);
                    });
                }
            }
        }

        private void chkCreateIconImage(AppsInfo appsInfo)
        {
            foreach (AppsItem chkItem in appsInfo.apps_detail)
            {
                // Each item's ThumbnailUrl is passed to GetWebImage2 along with the install path.
                // Items are processed one after another within a single kind.
                Internet.InternetManger.GetInstance().GetWebImage2(RegInfo.getInsatllPath(), chkItem.ThumbnailUrl);
            }
        }

        private void loadExceedMenu()
        {
            // Source selector 0 is used for the Exceed catalogue; loadEsconMenu uses 2 for Escon.
            ExceedMenu = objMenu.generateClass<MenuLauncher>("", "", Internet.InternetManger.GetInstance(), 0);


        }

        /// <summary>
        /// Like loadExceedMenu, this writes only its own field, so the two parallel tasks never
        /// write the same field.
        /// </summary>
        private void loadEsconMenu()
        {
            // 2. Escon頒布版の取得
            EsconMenu = objMenu.generateClass<MenuLauncher>("", "", Internet.InternetManger.GetInstance(), 2);
        }

        /// <summary>
        /// バージョン情報XMLの取得
        /// </summary>
        public void loadVerInfodata()
        {
            // Each call replaces _VerInfoXml with a newly generated object. The PM and ES variants
            // below do the same with their own settings and fields.
            VersionInfoXml objVerInfo = new VersionInfoXml();
            _VerInfoXml = objVerInfo.generateClass<VersionInfoXml>(
                                                ApiSetting.VerInfoXml_EX(),
            ApiSetting.SITE_PAGE_EX_XML,
                                                Internet.InternetManger.GetInstance());

        }


        public void loadVerInfodataPM()
        {
            VersionInfoXml objVerInfo = new VersionInfoXml();
            // This must run before checkMenuLaucherUpdate. Until it does, _VerInfoXmlP is null and
            // the check returns false through its catch.
            _VerInfoXmlP = objVerInfo.generateClass<VersionInfoXml>(
                                                ApiSetting.VerInfoXml_PM(),
            ApiSetting.SITE_PAGE_PM_XML,
                                                Internet.InternetManger.GetInstance());

        }

        public void loadVerInfodataES()
        {
            VersionInfoXml objVerInfo = new VersionInfoXml();
            // The result is exposed through VerInfoXmlES. Nothing shown in this class reads it.
            _VerInfoXmlES = objVerInfo.generateClass<VersionInfoXml>(
                                                ApiSetting.VerInfoXml_ES(),
            ApiSetting.SITE_PAGE_ES_XML,
                                                Internet.InternetManger.GetInstance());

        }
    }
}
