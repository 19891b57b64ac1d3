/*
 * Runs a launcher page that lists products in an owner-drawn FlexGrid in one of two modes: usable
 * products from the XmlDataStore catalog, or installed products from the sections of
 * MenuLauncher.ini. The list is filtered by the category held in pKbn. frmApps_Shown runs
 * loadApps. setFlexGrid only sets the row count; fxgApps_OwnerDrawCell fills each row's label and
 * hidden key columns when it paints, and the button, menu and link handlers read those keys back.
 * installData, btnKbn, pKbn, dataActApp and dataActIst are shared by most methods, so
 * setInstallData must run before any install lookup. License state is reloaded from LicenseStore
 * after each activate, deactivate, install or uninstall.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using LicenseManager;

namespace BridaNo
{
    public partial class frmApps : frmTemplate
    {
        /// <summary>
        /// Cached list of installed entries, replaced only by setInstallData. Every getInstallApps
        /// and getIndatallAppData overload searches this field. It stays null until loadApps (or
        /// another caller of setInstallData) has run, so those lookups depend on that order.
        /// </summary>
        public List<BridaNo.Classes.InstallAppClass> installData;
        /// <summary>
        /// 画面上、ボタン区分
        /// 0:利用可能な製品
        /// 1:インストール済み製品
        /// </summary>
        private grid_btnkbn btnKbn;
        /// <summary>
        /// Current product category. Cast to int, it is the product kind passed to GetAppInfo and
        /// GetAppsItem. getInstallApps and related lookups shift it down by one above RENTAL before
        /// matching install data.
        /// </summary>
        private ProductKbn pKbn;
        /// <summary>
        /// All three stores come from the same GetInstanse call. This one serves loadInfoEX and the
        /// VerInfoXml lookups in GetMajor_Data.
        /// </summary>
        private Classes.XmlDataStore dataStoreEX = Classes.XmlDataStore.GetInstanse();
        /// <summary>
        /// Used by loadInfoPM and by the VerInfoXmlP lookups in GetMajor_Data for PRIME rows and
        /// rental rows whose ProductKbn2 is 1.
        /// </summary>
        private Classes.XmlDataStore dataStorePM = Classes.XmlDataStore.GetInstanse();
        /// <summary>
        /// Used by loadInfoES and by the VerInfoXmlES lookups in GetMajor_Data for ESCON rows and
        /// the remaining rental rows.
        /// </summary>
        private Classes.XmlDataStore dataStoreES = Classes.XmlDataStore.GetInstanse();
        /// <summary>
        /// Catalog items that have at least one license. GetActivateItem rebuilds it when
        /// chkActivateProduct is checked, and grid row e.Row indexes it directly, so the grid row
        /// count must equal its Count.
        /// </summary>
        private List<BridaNo.XmlClasses.AppsItem> dataActApp = new List<XmlClasses.AppsItem>();
        /// <summary>
        /// Installed entries that have at least one license, built by GetActivateItem in installed
        /// mode. It is indexed by grid row in the same way as dataActApp.
        /// </summary>
        private List<BridaNo.Classes.InstallAppClass> dataActIst = new List<Classes.InstallAppClass>();
        /// <summary>
        /// RunAs list loaded by readRunAsXml. While it is null, the launch handlers never set the
        /// RunAs verb.
        /// </summary>
        private BridaNo.XmlClasses.AppExeRunAsXml AppRunAsList;
        /// <summary>
        /// Up to five existing recent-file paths for the current row, filled by getCMDataList.
        /// Index i matches context menu item i and menu item TSData(i+1).
        /// </summary>
        private List<string> RecDataList = new List<string>();
        /// <summary>
        /// Version-info record written as a side effect of GetMajor_Data. It holds the result of
        /// the last selectItemByProductCd call.
        /// </summary>
        private AspUpChkNet2.XmlClasses.VersionInfo data;
        /// <summary>
        /// Major-version record last found by GetMajor_Data. It is also that method's return value,
        /// and it keeps its old value on the paths that return null early without resetting it.
        /// </summary>
        private AspUpChkNet2.XmlClasses.major_data mjdata;

        public frmApps()
        {
            // Only builds the designer controls. The data are loaded later, from frmApps_Shown
            // through loadApps.
            InitializeComponent();
        }

        #region "メインフォーム関連"

        /// <summary>
        /// Empty. Loading is deferred to the Shown event so the form is visible before the network
        /// and registry work runs.
        /// </summary>
        private void frmApps_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// フォームサイズ変更
        /// </summary>
        private void frmApps_SizeChanged(object sender, EventArgs e)
        {
            // The product name column takes whatever width is left after three link columns, each
            // sized like HenkoRireki, plus a 5-pixel margin. For example, a grid 800 wide with a
            // 90-wide column gives 800 - 270 - 5 = 525.
            if (fxgApps != null)
            {
                // 名称カラム横幅を調整する
                fxgApps.Cols[(int)grid_col.ProductName].Width =
                    fxgApps.Width - fxgApps.Cols[(int)grid_col.HenkoRireki].Width * 3 - 5;
            }
        }
        #endregion

        #region "メインフォームの情報表示"

        /// <summary>
        /// 各アプリ情報読み込み
        /// </summary>
        public void loadApps()
        {
            // インストールアプリ情報取得
            setInstallData();
            // 広告設定取得
            setAddvartisement();
            // Grid画面初期化
            initFlexGrid();
            // ボタン初期化
            initButtons();
            // グリッドデータ表示
            setDspData();
            // ボタン背景色初期化
            initBtnColor();
            //RunAs設定
            readRunAsXml();
        }

        /// <summary>
        /// ボタン初期化
        /// </summary>
        private void initButtons()
        {
            // 初期状態は利用可能な製品
            btnKbn = grid_btnkbn.USABLE_PRODUCT;
            // The rental link is offered only in usable mode. c1BtnInstalled_Click hides it again,
            // and the PRIME_ONLY branch below hides it outright.
            lnkRental.Visible = true;
            // 初期状態はエクシード
            pKbn = ProductKbn.EXCEED;


            // Token check for the EXCEED/PRIME account kind. When it fails, the page opens on the
            // ESCON category instead of EXCEED.
            if (License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT)) == false)
            {
                // The switch to ESCON happens before initBtnEnable, so every button starts
                // disabled whichever category is chosen.
                pKbn = ProductKbn.ESCON;
            }

            // ボタン使用可能状態を設定する
            initBtnEnable();

            // PRIME_ONLY overrides both choices above. It forces the PRIME category, hides the
            // EXCEED and rental links, and moves the PRIME link to the left edge.
            if (ApiSetting.PRIME_ONLY == true)
            {
                pKbn = ProductKbn.PRIME;
                lnkExceed.Visible = false;
                lnkRental.Visible = false;

                lnkPrim.Location = new Point(12, 19);

            }
        }

        /// <summary>
        /// グリッドデータ初期化
        /// </summary>
        private void initGridData()
        {
            // The row and column counts are read once before the loop. Every existing cell is
            // cleared to DBNull, including the hidden key columns that owner-draw later refills.
            int rowCount = fxgApps.Rows.Count;
            int colCount = fxgApps.Cols.Count;
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    // Leaves no value from the previous category or mode behind. Handlers that
                    // call ToString on an unpainted cell then get an empty string.
                    fxgApps.SetData(i, j, DBNull.Value, false);
                }
            }
        }

        /// <summary>
        /// Flexgrid表示
        /// </summary>
        private void setFlexGrid(int productKbn, grid_btnkbn btnKbn)
        {
            // Only rebuilds the grid shell and sets the row count. The cell text and hidden keys
            // are produced later by fxgApps_OwnerDrawCell, once per painted row.
            try
            {
                // The manager instance is fetched but not used in this method.
                Internet.InternetManger im = Internet.InternetManger.GetInstance();
                // FlexBox初期化
                initFlexGrid();

                // グリッド右クリックメニュー作成
                setCMDataList();

                // btnKbn selects the data source. USABLE_PRODUCT counts catalog items for
                // productKbn, and INSTALLED_PRODUCT counts install entries for pKbn.
                switch (btnKbn)
                {
                    case grid_btnkbn.USABLE_PRODUCT:
                        // GetAppInfo returns null when the catalog has no section for this kind.
                        // The grid is then left with zero rows.
                        var data = Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppInfo(productKbn);
                        if (data != null)
                        {
                            // With the checkbox set, GetActivateItem refilters using the pKbn
                            // field, not the productKbn argument. The row count then follows the
                            // filtered list.
                            if (chkActivateProduct.Checked == true)
                            {
                                GetActivateItem();
                                fxgApps.Rows.Count = dataActApp.Count;
                            }
                            else
                            {
                                fxgApps.Rows.Count = data.apps_detail.Count;
                            }

                        }
                        else
                        {
                            fxgApps.Rows.Count = 0;
                        }
                        // Refresh triggers owner-draw, which writes the label and hidden columns
                        // for each row that is now visible.
                        fxgApps.Refresh();
                        break;

                    // getInstallApps reads the installData field, so a caller must have run
                    // setInstallData beforehand or this throws and the catch below leaves an empty
                    // grid.
                    case grid_btnkbn.INSTALLED_PRODUCT:
                        // The unfiltered installed list is fetched even when the filter is on,
                        // because its count is used when the checkbox is clear.
                        List<Classes.InstallAppClass> installProduct = getInstallApps((int)pKbn);
                        if (chkActivateProduct.Checked == true)
                        {
                            GetActivateItem();
                            fxgApps.Rows.Count = dataActIst.Count;
                        }
                        else
                        {
                            fxgApps.Rows.Count = installProduct.Count;
                        }
                        fxgApps.Refresh();
                        break;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 「データ」リストメニュー作成
        /// </summary>
        private void setCMDataList()
        {
            // Holds the file name shown as the text of the menu item.
            string newMenuName = "";
            // Any failure, such as a missing context menu item, falls to the catch, which hides
            // all five entries.
            try
            {
                // 「データ」リスト読み込み
                getCMDataList();

                // ファイル存在チェック：ファイルが存在し場合リストに表示
                for (int i = 0; i < 5; i++)
                {
                    // Item i is shown only when the list has at least i+1 entries and entry i is
                    // non-empty. With two recent files, items 0 and 1 show their file names and
                    // items 2 to 4 are hidden.
                    if (RecDataList.Count < (i + 1) || String.IsNullOrEmpty(RecDataList[i]))
                    {
                        // 非表示
                        CMDataList.Items[i].Visible = false;
                    }
                    else
                    {
                        // Only the file name is shown. The full path stays in RecDataList for
                        // RecDataReading to pass to the program.
                        newMenuName = Path.GetFileName(RecDataList[i]);
                        // リストに追加表示
                        CMDataList.Items[i].Visible = true;
                        CMDataList.Items[i].Text = newMenuName;
                    }
                }
            }
            catch
            {
                // 非表示(全て)
                for (int i = 0; i < 5; i++)
                {
                    // Falls back to an empty menu so no entry from an earlier row can be clicked.
                    CMDataList.Items[i].Visible = false;
                }
            }
        }

        /// <summary>
        /// 「データ」リスト読み込み
        /// </summary>
        private List<string> getCMDataList()
        {
            // Shared by the registry branches. Each branch opens its own key and closes it after
            // scanning.
            RegistryKey regview;
            // Recent-file values are read as File1, File2, and so on, both from ini keys and from
            // registry values.
            string valueName = "File";
            string retstr = "";
            // count is the next value number to try, and index is how many existing files have
            // been collected.
            int count = 0;
            int index = 0;
            // The list is cleared first, so a row without a RegProPath leaves the menu empty.
            RecDataList.Clear();

            //製品別レジストリ切り替え
            AspUpChkNet2.XmlClasses.major_data mj_data = GetMajor_Data(true, fxgApps.Row);
            // RegProPath from the row's major-version data selects the source. Text containing
            // .ini names an ini file under the user profile; text containing a colon names two
            // registry keys; any other non-empty text names one HKCU key.
            if (mj_data != null && mj_data.RegProPath != null && mj_data.RegProPath.IndexOf(".ini") >= 0)
            {
                // Recent files are read from this ini section, with keys File1 onward.
                var sec = "Recent File List";
                var key = "";
                // RegProPath is appended directly to the profile folder path, so it must start
                // with a path separator to point inside the profile.
                Classes.IniReader iniObj = new Classes.IniReader(System.Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + mj_data.RegProPath);
                // The loop stops after five hits or after trying keys File1 to File11. count
                // passes the check at 10, is incremented to 11, and File11 is the last key read.
                while (index < 5 && count <= 10)
                {
                    try
                    {
                        count++;
                        key = valueName + count.ToString();
                        retstr = iniObj.getValueString(sec, key);
                        // A key is kept only when it names a file that exists now. Missing files
                        // are skipped without taking one of the five slots.
                        if (!String.IsNullOrEmpty(retstr) && File.Exists(retstr))
                        {
                            RecDataList.Add(retstr);
                            index++;
                        }
                    }
                    catch { }
                }
            }
            //バージョン情報のみ
            else if (mj_data != null && mj_data.RegProPath != null && mj_data.RegProPath.IndexOf(":") >= 0)
            {
                // Position of the first colon. The text before it is the first registry key path,
                // and the second path is taken from the text after it.
                int i = mj_data.RegProPath.IndexOf(":");
                List<string> strPath = new List<string>();
                strPath.Add(mj_data.RegProPath.Substring(0, i));
                strPath.Add(mj_data.RegProPath.Substring(i + 1, (mj_data.RegProPath.Length - 1) / 2));
                // Each of the two keys is scanned in turn.
                for (int j = 0; j <= 1; j++)
                {
                    // The counters are reset per key, so each key may add up to five paths and the
                    // list can grow to ten. The menu shows only the first five.
                    index = 0;
                    count = 0;
                    // Opened read-only under HKEY_CURRENT_USER. If a key is missing, OpenSubKey
                    // returns null and each GetValue attempt fails into the empty catch.
                    regview = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strPath[j]);
                    while (index < 5 && count <= 10)
                    {
                        try
                        {
                            count++;
                            // A value that is not a string makes the cast throw. The catch skips
                            // it, and because count was already incremented, the loop moves on to
                            // the next name.
                            retstr = (string)regview.GetValue(valueName + count.ToString());
                            if (!String.IsNullOrEmpty(retstr))
                            {
                                // Existing paths are taken as they are. Other values are retried
                                // after cutting them at the first NUL character.
                                if (File.Exists(retstr))
                                {
                                    RecDataList.Add(retstr);
                                    index++;
                                }
                                else
                                {
                                    // Some values hold a path followed by NUL-separated data. Only
                                    // the text before the first NUL is checked against the file
                                    // system.
                                    i = retstr.IndexOf("\0");
                                    retstr = retstr.Substring(0, i);
                                    if (i >= 0 && File.Exists(retstr))
                                    {
                                        RecDataList.Add(retstr);
                                        index++;
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                    // Closes the key for this half before the next one is opened.
                    regview.Close();
                }
            }
            //他の情報
            else if (mj_data != null && mj_data.RegProPath != null && mj_data.RegProPath != "")
            {
                // Single-key case: the same File1 to File11 scan as above, over one HKCU key.
                regview = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(mj_data.RegProPath);
                while (index < 5 && count <= 10)
                {
                    try
                    {
                        count++;
                        // The value is read as a string and kept only if it names an existing
                        // file, either directly or after cutting at the first NUL.
                        retstr = (string)regview.GetValue(valueName + count.ToString());
                        if (!String.IsNullOrEmpty(retstr))
                        {
                            if (File.Exists(retstr))
                            {
                                RecDataList.Add(retstr);
                                index++;
                            }
                            else
                            {
                                int i = retstr.IndexOf("\0");
                                retstr = retstr.Substring(0, i);
                                if (i >= 0 && File.Exists(retstr))
                                {
                                    RecDataList.Add(retstr);
                                    index++;
                                }
                            }
                        }
                    }
                    catch { }
                }
                // Closes the key after at most eleven reads.
                regview.Close();
            }
            // Returns the field itself. setCMDataList ignores the return value and reads
            // RecDataList directly.
            return RecDataList;
        }

        //「データ」リストクリック
        private void RecDataReading(int indx)
        {
            // Re-reads MenuLauncher.ini so that a program installed or removed since the last
            // refresh is resolved correctly.
            setInstallData();
            // Acts on the first selected row only. The return at the end of the block stops the
            // loop after one launch attempt.
            foreach (C1.Win.C1FlexGrid.Row row in fxgApps.Rows)
            {
                if (row.Selected)
                {
                    // Reads the keys from the hidden columns that owner-draw filled when the row
                    // was painted.
                    string productcd = fxgApps[row.Index, (int)grid_col.ProductCd].ToString();
                    string featuremap = fxgApps[row.Index, (int)grid_col.FeatureMap].ToString();
                    string exe_no = fxgApps[row.Index, (int)grid_col.EXE_NO].ToString();
                    List<BridaNo.Classes.InstallAppClass> installedApps = getInstallApps(productcd, featuremap);
                    // Only in usable mode can one catalog row match several installed executables.
                    // In installed mode, EXE_NO already names one entry.
                    if (installedApps != null && btnKbn == grid_btnkbn.USABLE_PRODUCT)
                    {
                        if (installedApps.Count > 0)
                        {
                            // Same predicate as getInstallApps(productcd, featuremap), so multiVer
                            // holds the same entries. They are ordered by getInstallData with the
                            // highest FeatureMap first.
                            List<BridaNo.Classes.InstallAppClass> multiVer = installedApps.FindAll(obj => obj.ProductCd == productcd && obj.FeatureMap == featuremap);

                            // Only the first two matches are offered. Yes picks multiVer[0] and No
                            // picks multiVer[1]; a third version cannot be chosen here.
                            if (multiVer.Count > 1)
                            {
                                if (MessageBox.Show(multiVer[0].ProductName +
                                                    "を開きますか？\n「No」の場合は、" +
                                                    multiVer[1].ProductName + "を開きます。", "確認",
                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                                    DialogResult.Yes)
                                {
                                    exe_no = multiVer[0].exe_no.ToString();
                                }
                                else
                                {
                                    exe_no = multiVer[1].exe_no.ToString();
                                }
                            }
                        }
                    }
                    // 選択アプリのインストールアプリ情報
                    var installData = getIndatallAppData(productcd, featuremap, int.Parse(exe_no));

                    // Created before the try so both catch blocks can close it.
                    Process proc = new Process();
                    try
                    {
                        // When the selected row has no install entry, nothing is launched and no
                        // message is shown.
                        if (installData != null)
                        {
                            //実行ファイル起動
                            var exePath = installData.AppPath + "\\" + installData.ExeName;
                            // The executable path is AppPath and ExeName joined with a backslash.
                            proc.StartInfo.FileName = exePath;

                            // Executables listed in the RunAs XML are started with the RunAs verb,
                            // so Windows asks for elevation.
                            if (AppRunAsList != null && AppRunAsList.IsRunAs(installData.ExeName))
                            {
                                proc.StartInfo.Verb = "RunAs";
                            }

                            if (ApiSetting.TEST_MODE)
                            {
                                // In test mode the SOGOTEST value is passed first, followed by a
                                // space and the recent-file path.
                                proc.StartInfo.Arguments = String.Format("{0} {1}", ApiSetting.modeKbn.SOGOTEST, RecDataList[indx]);
                            }
                            else
                            {
                                // Outside test mode the recent-file path is the only argument. A
                                // null entry becomes an empty argument.
                                proc.StartInfo.Arguments = (RecDataList[indx] == null) ? "" : RecDataList[indx];
                            }

                            // Start is followed at once by Close. This releases the handle without
                            // waiting; the launched program keeps running.
                            proc.Start();
                            proc.Close();
                        }
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        // Win32 errors with native code 1223 are passed over silently. Every other
                        // launch error shows a dialog and is logged.
                        if (ex.NativeErrorCode != 1223)
                        {
                            MessageBox.Show("アプリケーションを開くことができませんでした。", "綜合メニューランチャー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LicenseManager.LogManager.Write("アプリケーションを開くことができませんでした。:" + ex.Message, "");
                        }
                        if (proc != null)
                            proc.Close();
                    }
                    catch (Exception ex)
                    {
                        // Any other exception, such as a missing recent-file index, is reported
                        // the same way.
                        MessageBox.Show("アプリケーションを開くことができませんでした。", "綜合メニューランチャー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        LicenseManager.LogManager.Write("アプリケーションを開くことができませんでした。:" + ex.Message, "");

                        if (proc != null)
                            proc.Close();
                    }

                    // Leaves after the first selected row, whether or not the launch succeeded.
                    return;
                }
            }
        }

        //「データ」メニュークリック
        private void TSData_Click(object sender, EventArgs e)
        {
            // Menu items are identified by their designer names TSData1 to TSData5. An item with
            // any other name does nothing.
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            if (item.Name == "TSData1")
            {
                // Menu item n launches with RecDataList[n-1], the path that setCMDataList placed
                // in that item.
                RecDataReading(0);
            }
            else if (item.Name == "TSData2")
            {
                RecDataReading(1);
            }
            else if (item.Name == "TSData3")
            {
                RecDataReading(2);
            }
            else if (item.Name == "TSData4")
            {
                RecDataReading(3);
            }
            else if (item.Name == "TSData5")
            {
                RecDataReading(4);
            }
        }

        /// <summary>
        /// グリッドデータ表示
        /// </summary>
        private void setDspData()
        {
            // 契約期限表示
            lblExpireEx1.Text = Classes.XmlDataStore.GetInstanse().all_data.basic.ExpirationInfo.SubscriptionExpire.ExpiredDate;
            // The kind to display. PRIME_ONLY forces PRIME regardless of pKbn.
            int productKbn = 0;
            if (ApiSetting.PRIME_ONLY == true)
            {
                productKbn = (int)ProductKbn.PRIME;
            }
            else
            {
                productKbn = (int)pKbn;
            }
            // The mode and category highlights are set before the grid is rebuilt.
            btnClickColor(btnKbn);
            lnkbtnColor((ProductKbn)productKbn);
            // Rebuilds the grid for the chosen kind and the current mode.
            setFlexGrid(productKbn, btnKbn);
        }

        /// <summary>
        /// Grid初期化
        /// </summary>
        private void initFlexGrid()
        {
            // データ初期化
            initGridData();

            // 固定行を0行にする(行ヘッダー非表示)
            fxgApps.Rows.Fixed = 0;
            // 選択モードをリストボックス形式にセットする
            fxgApps.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            // OwnerDraw is needed because the cells contain no visible data until
            // fxgApps_OwnerDrawCell writes and paints them.
            fxgApps.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            // Only vertical borders are drawn, so the link columns look like separate cells of one
            // row.
            fxgApps.Styles.Normal.Border.Direction =
                C1.Win.C1FlexGrid.BorderDirEnum.Vertical;
            // With no scroll bars, only the rows that fit in the control are painted. Only those
            // rows get their hidden key columns filled.
            fxgApps.ScrollBars = ScrollBars.None;
            // The grid is drawn without its own border.
            fxgApps.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;

            // フォーカスの初期化
            fxgApps.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Solid;
            // The focused row is marked with a double horizontal line in the system highlight
            // colour.
            fxgApps.Styles.Focus.Border.Color = System.Drawing.SystemColors.Highlight;
            fxgApps.Styles.Focus.Border.Direction = C1.Win.C1FlexGrid.BorderDirEnum.Horizontal;
            fxgApps.Styles.Focus.Border.Style = C1.Win.C1FlexGrid.BorderStyleEnum.Double;
            fxgApps.Styles.Focus.Border.Width = 1;
        }

        /// <summary>
        /// レジストリの読込
        /// </summary>
        private bool RuntimeReg()
        {
            // Registry path of the key currently being tried.
            string regPath = "";
            // Stays empty when no key or value is found, which makes this method return false.
            string retVer = "";

            // OSbit数テスト
            if (Environment.Is64BitOperatingSystem)  //64bit-OS
            {
                // On a 64-bit OS, the 32-bit registry view under HKLM is tried first.
                try  //EdgeUpdateレジストリPath
                {
                    regPath = @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
                    // OpenSubKey returns null for a missing key. GetValue then throws, and control
                    // falls through to the HKCU attempt.
                    RegistryKey Key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regPath);
                    retVer = (string)Key.GetValue("pv");
                    Key.Close();
                }
                catch
                {
                    // Second attempt: the same client key under the current user.
                    try  //EdgeUpdateレジストリPath-HKCU
                    {
                        regPath = @"Software\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
                        RegistryKey Key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regPath);
                        retVer = (string)Key.GetValue("pv");
                        Key.Close();
                    }
                    catch
                    {
                        // Neither location had the value, so the method will return false.
                        retVer = "";
                    }
                }
            }
            else  //32bit-OS
            {
                // On a 32-bit OS the path has no WOW6432Node part; otherwise the logic matches the
                // 64-bit branch.
                try  //EdgeUpdateレジストリPath
                {
                    regPath = @"SOFTWARE\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
                    RegistryKey Key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regPath);
                    retVer = (string)Key.GetValue("pv");
                    Key.Close();
                }
                catch
                {
                    try  //EdgeUpdateレジストリPath-HKCU
                    {
                        regPath = @"Software\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
                        RegistryKey Key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regPath);
                        retVer = (string)Key.GetValue("pv");
                        Key.Close();
                    }
                    catch
                    {
                        retVer = "";
                    }
                }
            }

            // Empty or all-zero version text counts as not installed. setAddvartisement then hides
            // the ad panel.
            if (string.IsNullOrEmpty(retVer) || retVer == "0.0.0.0")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 広告設定について
        /// </summary>
        private void setAddvartisement()
        {
            // ローカルに記録された広告設定を取得
            Classes.LicenseSetting setting = Classes.Serializer.DeSerialize<Classes.LicenseSetting>("LicenseSetting");
            // 初期状態は開く
            bool AdOpenStatus = true;

            // 保存設定があるとき、保存設定から取得
            if (setting != null)
            {
                // Restores the user's last open or closed choice. Without a saved setting the
                // panel starts open.
                AdOpenStatus = setting.AdOpenStatus;
            }

            // The saved choice is applied before the runtime check, so the link text matches the
            // choice when the panel stays available.
            if (AdOpenStatus == true)
            {
                controlAdPanel(ad_ctrl.OPEN);
            }
            else
            {
                controlAdPanel(ad_ctrl.CLOSE);
            }

            // レジストリが存在しない場合は隠す
            if (RuntimeReg() == false)
            {
                // HIDDEN also hides the toggle link. Returning skips all WebView2 setup.
                controlAdPanel(ad_ctrl.HIDDEN);
                return;
            }

            // 広告コンテンツ設定
            if (!String.IsNullOrEmpty(Classes.XmlDataStore.GetInstanse().all_data.basic.adUrl))
            {
                // In both branches, a newer remote ad than the recorded timestamp reopens the
                // panel, even if the user had closed it.
                if (ApiSetting.TEST_MODE == true)
                {
                    // IsUpdateAd also saves the remote timestamp, so the reopening happens once
                    // per change of the remote content.
                    if (IsUpdateAd(Classes.XmlDataStore.GetInstanse().all_data.basic.adUrl) == true)
                    {
                        controlAdPanel(ad_ctrl.OPEN);
                    }
                    // Loads the ad into the WebView2 control. If the runtime cannot start,
                    // InitializeAsync hides the panel.
                    InitializeAsync(Classes.XmlDataStore.GetInstanse().all_data.basic.adUrl);
                }
                else
                {
                    if (IsUpdateAd(Classes.XmlDataStore.GetInstanse().all_data.basic.adUrl) == true)
                    {
                        controlAdPanel(ad_ctrl.OPEN);
                    }
                    IsUpdateAd(Classes.XmlDataStore.GetInstanse().all_data.basic.adUrl);
                    InitializeAsync(Classes.XmlDataStore.GetInstanse().all_data.basic.adUrl);
                }
            }
            else
            {
                // With no ad URL configured, a local default_ad.html in the install folder is
                // shown through a file URL.
                InitializeAsync("file://" + Classes.RegInfo.getInsatllPath() + "default_ad.html");
            }
        }

        /// <summary>
        /// async void: callers do not wait for the web view. Every exception is caught here, so
        /// none escapes to the message loop.
        /// </summary>
        async void InitializeAsync(string URL)
        {
            try
            {
                // Creates the WebView2 core with the default environment. It throws when the
                // runtime is unavailable, which the catch turns into HIDDEN.
                await webview_ad.EnsureCoreWebView2Async(null);
                // Navigation happens after the core exists. The handlers below are attached right
                // after it.
                webview_ad.CoreWebView2.Navigate(URL);
                // Removing before adding leaves exactly one subscription when this method runs
                // more than once.
                webview_ad.CoreWebView2.NewWindowRequested -= webview_ad_NewWindow;
                webview_ad.CoreWebView2.NewWindowRequested += webview_ad_NewWindow;
                // NavigationStarting sends links that leave the ad page to the default browser.
                webview_ad.CoreWebView2.NavigationStarting -= webview_ad_Navigation;
                webview_ad.CoreWebView2.NavigationStarting += webview_ad_Navigation;
            }
            catch
            {
                // Any start-up failure collapses the panel and hides the toggle link.
                controlAdPanel(ad_ctrl.HIDDEN);
            }
        }

        /// <summary>
        /// 広告コンテンツ更新判定
        /// </summary>
        /// <returns></returns>
        private bool IsUpdateAd(String sAdUrl)
        {
            // Becomes true only when a saved timestamp exists and is earlier than the remote one.
            bool bRet = false;

            Internet.InternetManger im = Internet.InternetManger.GetInstance();
            // The current time, formatted to the second, is appended so each request URL differs
            // and is not answered from a cache.
            string urlParam = "?noCache=" + DateTime.Now.ToString("yyyyMMddHHmmss");
            // bResult and sErrMsg receive the call's outcome but are not consulted. An exception
            // is the only failure path handled.
            bool bResult = false;
            string sErrMsg = "";


            try
            {
                // Webリソースの更新日時を取得
                DateTime webResourceDT = im.GetFileUpdateDT(sAdUrl + urlParam, out bResult, out sErrMsg);
                // ローカルに記録された広告設定を取得
                Classes.LicenseSetting setting = Classes.Serializer.DeSerialize<Classes.LicenseSetting>("LicenseSetting");
                // 保存設定があるとき
                if (setting != null)
                {

                    // ローカルリソースの最終更新日時の比較
                    if (DateTime.Compare(setting.AdUpdateDT, webResourceDT) < 0)
                    {
                        bRet = true;
                    }

                    // 更新日時の保存
                    setting.AdUpdateDT = webResourceDT;
                }
                else
                {
                    // 新規設定作成
                    setting = new Classes.LicenseSetting(webResourceDT);
                }

                // 保存する
                Classes.Serializer.serialize(setting, false);
            }
            catch
            {
            }

            // Any exception, including a network failure, leaves false, so the panel state is not
            // changed.
            return bRet;
        }


        /// <summary>
        /// アクティブ製品一覧作成
        /// </summary>
        private void GetActivateItem()
        {
            // Both lists are cleared, so only the one matching the current mode holds data
            // afterwards.
            dataActApp.Clear();
            dataActIst.Clear();

            // Usable mode filters the catalog items of the pKbn kind; installed mode filters
            // installData.
            if (btnKbn != grid_btnkbn.INSTALLED_PRODUCT)
            {
                // A null result from GetAppInfo throws here. setFlexGrid, the caller, catches it
                // and leaves the grid empty.
                List<XmlClasses.AppsItem> data = Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppInfo((int)pKbn).apps_detail;
                if (data.Count == 0)
                    return;

                foreach (var dataItem in data)
                {
                    // ライセンス認証済みチェック
                    if (checkActivate(dataItem.ProductCd, UInt32.Parse(dataItem.FeatureMap)))
                    {
                        // Keeps the catalog order. Rental sorting is applied later in owner-draw.
                        dataActApp.Add(dataItem);
                    }
                }
            }
            else
            {
                // Installed entries of this category, after the RENTAL/ESCON shift in
                // getInstallApps.
                List<Classes.InstallAppClass> installProducts = getInstallApps((int)pKbn);

                if (installProducts.Count == 0)
                    return;

                foreach (Classes.InstallAppClass installProduct in installProducts)
                {
                    // ライセンス認証済みチェック
                    if (checkActivate(installProduct.ProductCd, UInt32.Parse(installProduct.FeatureMap)))
                    {
                        // An installed entry stays in the list only while it has one or more
                        // licenses.
                        dataActIst.Add(installProduct);
                    }
                }
            }

        }

        /// <summary>
        /// Flexグリッドの表示
        /// </summary>
        private void fxgApps_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            // Called by the grid for every visible cell. The outer catch abandons the cell on any
            // error, and the grid then draws it its own way.
            try
            {
                Internet.InternetManger im = Internet.InternetManger.GetInstance();

                // Defaults used when there is no thumbnail: text starts 10 + 20 = 30 pixels from
                // the cell's left edge, and rows are 64 high.
                int width = 10;
                // With height 64, the name is drawn at Y + 64/2 - 5 = Y + 27 and the second line
                // at Y + 64 - font size - 5.
                int height = 64;

                // 1カラム目(製品名)
                if (e.Col == (int)grid_col.ProductName)
                {
                    // True for catalog items with ActivateEnable 0. A waiting notice is then
                    // appended to the name.
                    bool isDisActivate = false;
                    // ライセンス状態取得
                    Classes.LicenseSetting setting = Classes.Serializer.DeSerialize<Classes.LicenseSetting>("LicenseSetting");
                    int licenseKbn = 0;
                    if (setting != null)
                    {
                        licenseKbn = setting.LicenseKbn;
                    }
                    // Second-line text. It is filled only for catalog items whose OptionalProduct
                    // is "0".
                    string subStr = "";

                    // 利用可能な製品
                    if (btnKbn != grid_btnkbn.INSTALLED_PRODUCT)
                    {
                        List<XmlClasses.AppsItem> data = Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppInfo((int)pKbn).apps_detail;
                        if (!chkActivateProduct.Checked)
                        {
                            // With an empty catalog section, painting stops and no keys are
                            // written.
                            if (data.Count == 0)
                            {
                                e.Handled = true;
                                return;
                            }

                            // Rental rows are shown in ProductKbn2 order. GetMajor_Data and
                            // fxgApps_DoubleClick sort the same way, so a row index names the same
                            // item everywhere.
                            if (pKbn == ProductKbn.RENTAL)
                                data = data.OrderBy(x => x.ProductKbn2).ToList();

                            // With no fixed rows, grid row e.Row maps to list index e.Row.
                            XmlClasses.AppsItem appsItem = data[e.Row];

                            isDisActivate = appsItem.ActivateEnable == 0;
                            string dspProductName = "";
                            // In the rental list each name gets a prefix naming its family:
                            // ProductKbn2 0, 1 or 2. Other values get no prefix.
                            if (pKbn == ProductKbn.RENTAL)
                            {
                                switch (appsItem.ProductKbn2)
                                {
                                    case 0:
                                        dspProductName = "【エクシード】 ";
                                        break;
                                    case 1:
                                        dspProductName = "【プライム】 ";
                                        break;
                                    case 2:
                                        dspProductName = "【エスコン】 ";
                                        break;
                                }
                            }

                            // The label shows whether a license exists. With LicenseKbn 1 it also
                            // shows the count: three licenses give the name followed by a note
                            // containing 3.
                            if (checkActivate(appsItem.ProductCd, UInt32.Parse(appsItem.FeatureMap)))
                            {
                                if (licenseKbn == 1)
                                {
                                    fxgApps[e.Row, (int)grid_col.ProductName] = dspProductName + appsItem.ProductName + "　（" + LiceseCount(appsItem.ProductCd, UInt32.Parse(appsItem.FeatureMap)) + "ライセンス認証済み）";
                                }
                                else
                                {
                                    fxgApps[e.Row, (int)grid_col.ProductName] = dspProductName + appsItem.ProductName + "　（ライセンス認証済み）";
                                }
                            }
                            else
                            {
                                fxgApps[e.Row, (int)grid_col.ProductName] = dspProductName + appsItem.ProductName;
                            }
                            // The hidden columns are written while painting. setButton,
                            // RecDataReading, c1BtnOpen_Click and the other handlers read them
                            // back, so they hold values only for rows that have been painted.
                            fxgApps[e.Row, (int)grid_col.ItemIdentification] = appsItem.ItemIdentification;
                            fxgApps[e.Row, (int)grid_col.ProductCd] = appsItem.ProductCd;
                            fxgApps[e.Row, (int)grid_col.FeatureMap] = appsItem.FeatureMap;
                            fxgApps[e.Row, (int)grid_col.ActivateFlg] = appsItem.ActivateFlg;
                            fxgApps[e.Row, (int)grid_col.UpdatableFlg] = appsItem.UpdatableFlg;
                            fxgApps[e.Row, (int)grid_col.NewInstallerUrl] = appsItem.NewInstallerUrl;
                            fxgApps[e.Row, (int)grid_col.UpdatePurchaseUrl] = appsItem.UpdatePurchaseUrl;
                            fxgApps[e.Row, (int)grid_col.SubscriptionExpiredFlg] = appsItem.SubscriptionExpiredFlg;
                            // Catalog rows refer to the first executable, number 0. RecDataReading
                            // and c1BtnOpen_Click may replace it with a chosen version.
                            fxgApps[e.Row, (int)grid_col.EXE_NO] = 0;

                            // 画像出力
                            Bitmap image = null;
                            // No thumbnail is loaded when the URL equals the placeholder from
                            // ApiSetting.ImgUrl. Otherwise the file of the same name in temp_res
                            // under the install folder is used.
                            if (appsItem.ThumbnailUrl != ApiSetting.ImgUrl())
                            {
                                try
                                {
                                    if (!String.IsNullOrEmpty(Path.GetFileName(appsItem.ThumbnailUrl)))
                                    {
                                        // A missing or unreadable file throws into the empty
                                        // catch, and the row is drawn with the default width and
                                        // height.
                                        image = new Bitmap(Classes.RegInfo.getInsatllPath() + "temp_res\\" + Path.GetFileName(appsItem.ThumbnailUrl));
                                    }
                                }
                                catch { }
                            }

                            if (image != null)
                            {
                                // The image is drawn at the cell's top-left corner. Its size then
                                // moves the text and sets the row height below.
                                e.Graphics.DrawImage(image, e.Bounds.X, e.Bounds.Y);
                                width = image.Width;
                                height = image.Height;
                                // Disposed right after drawing, so the file is not held open
                                // between paints.
                                image.Dispose();
                            }
                            // Only items whose OptionalProduct is "0" get a subscription expiry
                            // line.
                            if (appsItem.OptionalProduct == "0")
                            {
                                subStr = "サブスクリプション期限：" + appsItem.SubscriptionExpiredDate;
                            }
                        }
                        else
                        {
                            // Filtered view. An empty dataActApp stops painting in the same way as
                            // an empty catalog.
                            if (dataActApp.Count == 0)
                            {
                                e.Handled = true;
                                return;
                            }

                            // For rental, the shared dataActApp field is reassigned in ProductKbn2
                            // order on each paint. GetMajor_Data relies on that order.
                            if (pKbn == ProductKbn.RENTAL)
                            {
                                var tmpLst = dataActApp.OrderBy(x => x.ProductKbn2);
                                dataActApp = tmpLst.ToList();
                            }

                            // Same row-to-index mapping as the unfiltered branch, over the
                            // filtered list.
                            XmlClasses.AppsItem appsItem = dataActApp[e.Row];

                            isDisActivate = appsItem.ActivateEnable == 0;
                            string dspProductName = "";
                            if (pKbn == ProductKbn.RENTAL)
                            {
                                switch (appsItem.ProductKbn2)
                                {
                                    case 0:
                                        dspProductName = "【エクシード】 ";
                                        break;
                                    case 1:
                                        dspProductName = "【プライム】 ";
                                        break;
                                    case 2:
                                        dspProductName = "【エスコン】 ";
                                        break;
                                }
                            }

                            // The label rules are the same as in the unfiltered branch.
                            if (checkActivate(appsItem.ProductCd, UInt32.Parse(appsItem.FeatureMap)))
                            {
                                if (licenseKbn == 1)
                                {
                                    fxgApps[e.Row, (int)grid_col.ProductName] = dspProductName + appsItem.ProductName + "　（" + LiceseCount(appsItem.ProductCd, UInt32.Parse(appsItem.FeatureMap)) + "ライセンス認証済み）";
                                }
                                else
                                {
                                    fxgApps[e.Row, (int)grid_col.ProductName] = dspProductName + appsItem.ProductName + "　（ライセンス認証済み）";
                                }
                            }
                            else
                            {
                                fxgApps[e.Row, (int)grid_col.ProductName] = dspProductName + appsItem.ProductName;
                            }
                            fxgApps[e.Row, (int)grid_col.ItemIdentification] = appsItem.ItemIdentification;
                            fxgApps[e.Row, (int)grid_col.ProductCd] = appsItem.ProductCd;
                            fxgApps[e.Row, (int)grid_col.FeatureMap] = appsItem.FeatureMap;
                            fxgApps[e.Row, (int)grid_col.ActivateFlg] = appsItem.ActivateFlg;
                            fxgApps[e.Row, (int)grid_col.UpdatableFlg] = appsItem.UpdatableFlg;
                            fxgApps[e.Row, (int)grid_col.NewInstallerUrl] = appsItem.NewInstallerUrl;
                            fxgApps[e.Row, (int)grid_col.UpdatePurchaseUrl] = appsItem.UpdatePurchaseUrl;
                            fxgApps[e.Row, (int)grid_col.SubscriptionExpiredFlg] = appsItem.SubscriptionExpiredFlg;
                            // Filtered catalog rows also use executable number 0.
                            fxgApps[e.Row, (int)grid_col.EXE_NO] = 0;

                            // 画像出力
                            Bitmap image = null;
                            // Same thumbnail rules as the unfiltered branch.
                            if (appsItem.ThumbnailUrl != ApiSetting.ImgUrl())
                            {
                                try
                                {
                                    if (!String.IsNullOrEmpty(Path.GetFileName(appsItem.ThumbnailUrl)))
                                    {
                                        image = new Bitmap(Classes.RegInfo.getInsatllPath() + "temp_res\\" + Path.GetFileName(appsItem.ThumbnailUrl));
                                    }
                                }
                                catch { }

                            }

                            if (image != null)
                            {
                                e.Graphics.DrawImage(image, e.Bounds.X, e.Bounds.Y);
                                width = image.Width;
                                height = image.Height;
                                image.Dispose();
                            }

                            // Same subscription line rule as the unfiltered branch.
                            if (appsItem.OptionalProduct == "0")
                            {
                                subStr = "サブスクリプション期限：" + appsItem.SubscriptionExpiredDate;
                            }
                        }
                    }
                    // インストール済み製品
                    else
                    {
                        // Installed mode: rows come from installData via getInstallApps, or from
                        // dataActIst when the filter is on.
                        List<Classes.InstallAppClass> data = getInstallApps((int)pKbn);
                        if (data.Count == 0)
                        {
                            e.Handled = true;
                            return;
                        }

                        Classes.InstallAppClass appsItem;
                        // Row e.Row indexes the unfiltered list or dataActIst, matching the row
                        // count that setFlexGrid chose.
                        if (!chkActivateProduct.Checked)
                        {
                            appsItem = data[e.Row];
                        }
                        else
                        {
                            appsItem = dataActIst[e.Row];
                        }

                        if (checkActivate(appsItem.ProductCd, UInt32.Parse(appsItem.FeatureMap)))
                        {
                            // In the rental category the name gets the license note only when a
                            // rental license exists. The lookup uses the keys already present in
                            // the row's hidden columns.
                            if (pKbn == ProductKbn.RENTAL)
                            {
                                if (getRentalLicense(fxgApps[e.Row, (int)grid_col.ProductCd].ToString(), UInt32.Parse(fxgApps[e.Row, (int)grid_col.FeatureMap].ToString())) != null)
                                {
                                    fxgApps[e.Row, (int)grid_col.ProductName] = appsItem.ProductName + "　（ライセンス認証済み）";
                                }
                            }
                            else if (licenseKbn == 1)
                            {
                                fxgApps[e.Row, (int)grid_col.ProductName] = appsItem.ProductName + "　（" + LiceseCount(appsItem.ProductCd, UInt32.Parse(appsItem.FeatureMap)) + "ライセンス認証済み）";
                            }
                            else
                            {
                                fxgApps[e.Row, (int)grid_col.ProductName] = appsItem.ProductName + "　（ライセンス認証済み）";
                            }
                        }
                        else
                        {
                            fxgApps[e.Row, (int)grid_col.ProductName] = appsItem.ProductName;
                        }

                        // Installed rows have no catalog fields, so the hidden columns get fixed
                        // values: activation flag 1, not updatable, not expired.
                        fxgApps[e.Row, (int)grid_col.ItemIdentification] = "";
                        fxgApps[e.Row, (int)grid_col.ProductCd] = appsItem.ProductCd;
                        fxgApps[e.Row, (int)grid_col.FeatureMap] = appsItem.FeatureMap;
                        fxgApps[e.Row, (int)grid_col.ActivateFlg] = 1;
                        fxgApps[e.Row, (int)grid_col.UpdatableFlg] = 0;
                        fxgApps[e.Row, (int)grid_col.NewInstallerUrl] = "";
                        fxgApps[e.Row, (int)grid_col.UpdatePurchaseUrl] = "";
                        fxgApps[e.Row, (int)grid_col.SubscriptionExpiredFlg] = 0;
                        // EXE_NO carries the install entry's executable number, so launch and
                        // uninstall target this exact section.
                        fxgApps[e.Row, (int)grid_col.EXE_NO] = appsItem.exe_no;
                    }

                    string productCd = fxgApps[e.Row, (int)grid_col.ProductCd].ToString();
                    string featureMap = fxgApps[e.Row, (int)grid_col.FeatureMap].ToString();

                    // The row height follows the thumbnail height, or the default 64.
                    fxgApps.Rows[e.Row].Height = height;

                    // 製品名を出力
                    Brush productNameBrush = new SolidBrush(Color.Black);
                    // The name is read back from the cell that was just written above.
                    string pName = fxgApps[e.Row, (int)grid_col.ProductName].ToString();
                    if (isDisActivate)
                    {
                        pName += " ※リリースまでお待ちください。";
                    }
                    // Drawn to the right of the thumbnail, 5 pixels above the row's vertical
                    // middle.
                    e.Graphics.DrawString(pName, this.fxgApps.Font, productNameBrush,
                       e.Bounds.X + width + 20, e.Bounds.Y + (height / 2) - 5);

                    // サブスクリプション期限、サポート対象外表示
                    Brush subinfoNameBrush = new SolidBrush(Color.Red);
                    // Outside the rental category the second line depends on
                    // SubscriptionExpiredFlg: 1 asks for a renewal in red, 2 marks the product
                    // unsupported in red, and any other value shows subStr in blue.
                    if (pKbn != ProductKbn.RENTAL)
                    {
                        // The cell value is cast directly to int. Any other type throws, and the
                        // outer catch abandons this cell.
                        switch ((int)fxgApps[e.Row, (int)grid_col.SubscriptionExpiredFlg])
                        {
                            case 1:
                                e.Graphics.DrawString("サブスクリプション契約を更新してください。", this.fxgApps.Font, subinfoNameBrush,
                                    e.Bounds.X + width + 20, e.Bounds.Y + (height - this.fxgApps.Font.Size) - 5);
                                break;
                            case 2:
                                e.Graphics.DrawString("サポート対象外", this.fxgApps.Font, subinfoNameBrush,
                                    e.Bounds.X + width + 20, e.Bounds.Y + (height - this.fxgApps.Font.Size) - 5);
                                break;
                            default:
                                subinfoNameBrush = new SolidBrush(Color.Blue);
                                e.Graphics.DrawString(subStr, this.fxgApps.Font, subinfoNameBrush,
                                    e.Bounds.X + width + 20, e.Bounds.Y + (height - this.fxgApps.Font.Size) - 5);
                                break;
                        }

                        // Installed EXCEED rows with a rental license get an expiry line drawn at
                        // the same position as the status line. LicenseKbn 0 shows the earliest
                        // expiry, and other values ask the user to double-click.
                        if (pKbn == ProductKbn.EXCEED && btnKbn == grid_btnkbn.INSTALLED_PRODUCT)
                        {
                            License.LicenseData licenseData = null;
                            // getRentalLicense returns the rental license with the smallest
                            // ExpiredDateInt, or null.
                            licenseData = getRentalLicense(fxgApps[e.Row, (int)grid_col.ProductCd].ToString(), UInt32.Parse(fxgApps[e.Row, (int)grid_col.FeatureMap].ToString()));
                            if (licenseData != null)
                            {
                                if (licenseKbn == 0)
                                {
                                    // subinfoNameBrush still has the colour chosen by the switch
                                    // above.
                                    e.Graphics.DrawString("有効期限：" + licenseData.ExpiredDate, this.fxgApps.Font, subinfoNameBrush,
                                    e.Bounds.X + width + 20, e.Bounds.Y + (height - this.fxgApps.Font.Size) - 5);
                                }
                                else
                                {
                                    e.Graphics.DrawString("有効期限の確認はダブルクリック", this.fxgApps.Font, subinfoNameBrush,
                                    e.Bounds.X + width + 20, e.Bounds.Y + (height - this.fxgApps.Font.Size) - 5);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Rental category: the expiry text and the subscription status are
                        // combined on one line.
                        License.LicenseData licenseData = null;
                        licenseData = getRentalLicense(fxgApps[e.Row, (int)grid_col.ProductCd].ToString(), UInt32.Parse(fxgApps[e.Row, (int)grid_col.FeatureMap].ToString()));
                        string strLimit = "";
                        // Flag 1 appends an expired note to subStr, flag 2 replaces it with an
                        // unsupported notice, and any other value keeps subStr. Both 1 and 2 are
                        // drawn in red.
                        switch ((int)fxgApps[e.Row, (int)grid_col.SubscriptionExpiredFlg])
                        {
                            case 1:
                                subinfoNameBrush = new SolidBrush(Color.Red);
                                strLimit = subStr + "(期限切れ)";
                                break;
                            case 2:
                                subinfoNameBrush = new SolidBrush(Color.Red);
                                strLimit = "サポート対象外";
                                break;
                            default:
                                subinfoNameBrush = new SolidBrush(Color.Blue);
                                strLimit = subStr;
                                break;
                        }
                        // With a rental license, the line starts with its expiry, or with the
                        // double-click hint when LicenseKbn is not 0.
                        if (licenseData != null)
                        {
                            if (licenseKbn == 0)
                            {
                                e.Graphics.DrawString("有効期限：" + licenseData.ExpiredDate + " " + strLimit, this.fxgApps.Font, subinfoNameBrush,
                                    e.Bounds.X + width + 20, e.Bounds.Y + (height - this.fxgApps.Font.Size) - 5);
                            }
                            else
                            {
                                e.Graphics.DrawString("有効期限の確認はダブルクリック " + strLimit, this.fxgApps.Font, subinfoNameBrush,
                                    e.Bounds.X + width + 20, e.Bounds.Y + (height - this.fxgApps.Font.Size) - 5);
                            }
                        }
                        else
                        {
                            // Without a rental license only the status text is drawn. It is empty
                            // when subStr and the flag give nothing.
                            e.Graphics.DrawString(strLimit, this.fxgApps.Font, subinfoNameBrush,
                                e.Bounds.X + width + 20, e.Bounds.Y + (height - this.fxgApps.Font.Size) - 5);
                        }
                    }

                    // All content was drawn by hand, so the grid is asked only for the cell
                    // border.
                    e.DrawCell(C1.Win.C1FlexGrid.DrawCellFlags.Border);
                }

                // 2カラム目(変更履歴)
                if (e.Col == (int)grid_col.HenkoRireki)
                {
                    // The link columns draw fixed blue captions at positions tuned per column.
                    // fxgApps_MouseClick reacts to clicks in them.
                    Brush henkoRirekiBrush = new SolidBrush(Color.Blue);
                    e.Graphics.DrawString("変更履歴", this.fxgApps.Font, henkoRirekiBrush,
                        e.Bounds.X + 20, e.Bounds.Y + (height / 2) - 5);
                    e.DrawCell(C1.Win.C1FlexGrid.DrawCellFlags.Border);
                }
                // 3カラム目(Q&A)
                if (e.Col == (int)grid_col.Faq)
                {
                    // The FAQ caption is drawn 32 pixels from the left edge.
                    Brush faqBrush = new SolidBrush(Color.Blue);
                    e.Graphics.DrawString("Q&A", this.fxgApps.Font, faqBrush,
                       e.Bounds.X + 32, e.Bounds.Y + (height / 2) - 5);
                    e.DrawCell(C1.Win.C1FlexGrid.DrawCellFlags.Border);
                }
                // 4カラム目(Manual)
                if (e.Col == (int)grid_col.Manual)
                {
                    Brush manualBrush;
                    // The manual caption is blue when the row's major-version data has a manual
                    // URL, and grey otherwise. GetMajor_Data runs up to three times here and
                    // overwrites the data and mjdata fields each time.
                    if (GetMajor_Data(true, e.Row) != null && GetMajor_Data(true, e.Row).Manual != null && GetMajor_Data(true, e.Row).Manual != "")
                    {
                        manualBrush = new SolidBrush(Color.Blue);
                    }
                    else
                    {
                        manualBrush = new SolidBrush(Color.Gray);
                    }
                    e.Graphics.DrawString("マニュアル", this.fxgApps.Font, manualBrush,
                       e.Bounds.X + 25, e.Bounds.Y + (height / 2) - 5);
                    e.DrawCell(C1.Win.C1FlexGrid.DrawCellFlags.Border);
                }

                // Stops the grid's default painting for every column, including the unnamed column
                // 0.
                e.Handled = true;
            }
            catch
            {
            }
        }


        #endregion

        #region "主要ボタン押下時の処理"

        /// <summary>
        /// [開く]ボタン押下
        /// </summary>
        private void c1BtnOpen_Click(object sender, EventArgs e)
        {
            // インストールアプリ情報取得
            setInstallData();

            // 各アプリの実行パス取得
            foreach (C1.Win.C1FlexGrid.Row row in fxgApps.Rows)
            {
                // Acts on the first selected row. The return at the end of the block ends the
                // loop.
                if (row.Selected)
                {
                    // These keys exist only if owner-draw has painted the row.
                    string productcd = fxgApps[row.Index, (int)grid_col.ProductCd].ToString();
                    string featuremap = fxgApps[row.Index, (int)grid_col.FeatureMap].ToString();
                    string exe_no = fxgApps[row.Index, (int)grid_col.EXE_NO].ToString();
                    List<Classes.InstallAppClass> installedApps = getInstallApps(productcd, featuremap);
                    // In usable mode one catalog row may map to two installed versions, so the
                    // user picks between the first two. The order has the highest FeatureMap
                    // first.
                    if (installedApps != null && btnKbn == grid_btnkbn.USABLE_PRODUCT)
                    {
                        if (installedApps.Count > 0)
                        {
                            List<Classes.InstallAppClass> multiVer = installedApps.FindAll(obj => obj.ProductCd == productcd && obj.FeatureMap == featuremap);
                            if (multiVer.Count > 1)
                            {
                                // Yes opens multiVer[0]. No opens multiVer[1].
                                if (MessageBox.Show(multiVer[0].ProductName +
                                                    "を開きますか？\n「No」の場合は、" +
                                                    multiVer[1].ProductName + "を開きます。", "確認",
                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                                    DialogResult.Yes)
                                {
                                    exe_no = multiVer[0].exe_no.ToString();
                                }
                                else
                                {
                                    exe_no = multiVer[1].exe_no.ToString();
                                }
                            }
                        }
                    }

                    // 選択アプリのインストールアプリ情報
                    var installData = getIndatallAppData(productcd, featuremap, int.Parse(exe_no));

                    // Created so the catch blocks have something to close. The launch below uses
                    // the static Process.Start instead.
                    Process proc = new Process();
                    try
                    {
                        if (installData != null)
                        {
                            // A start info is used here so the working directory can be set to the
                            // application's own folder.
                            ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
                            myProcessStartInfo.FileName = installData.AppPath + "\\" + installData.ExeName;
                            myProcessStartInfo.WorkingDirectory = installData.AppPath;

                            // Executables listed in the RunAs XML get the RunAs verb, which
                            // triggers an elevation prompt.
                            if (AppRunAsList != null && AppRunAsList.IsRunAs(installData.ExeName))
                            {
                                myProcessStartInfo.Verb = "RunAs";
                            }

                            // In test mode only the SOGOTEST value is passed. Without test mode
                            // the program starts with no arguments.
                            if (ApiSetting.TEST_MODE)
                            {
                                myProcessStartInfo.Arguments = ApiSetting.modeKbn.SOGOTEST.ToString();
                            }

                            Process.Start(myProcessStartInfo);
                            proc.Close();

                        }
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        // Native code 1223 is passed over without a dialog. Other Win32 launch
                        // errors are shown and logged.
                        if (ex.NativeErrorCode != 1223)
                        {
                            MessageBox.Show("アプリケーションを開くことができませんでした。", "綜合メニューランチャー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LicenseManager.LogManager.Write("アプリケーションを開くことができませんでした。:" + ex.Message, "");
                        }
                        if (proc != null)
                            proc.Close();
                    }
                    catch (Exception ex)
                    {
                        // Non-Win32 errors, such as a bad path, are reported the same way.
                        MessageBox.Show("アプリケーションを開くことができませんでした。", "綜合メニューランチャー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        LicenseManager.LogManager.Write("アプリケーションを開くことができませんでした。:" + ex.Message, "");
                        if (proc != null)
                            proc.Close();
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// アンインストール実行パス取得
        /// </summary>
        private string getUnInstallCommand(string productcd, string featuremap, int exe_no)
        {
            // Stays empty when the row has no install entry. The caller then skips running an
            // uninstaller.
            string retUnISPath = "";

            // 選択アプリのインストールアプリ情報
            var installData = getIndatallAppData(productcd, featuremap, exe_no);

            if (installData != null)
            {
                // アンインストールレジストリ取得
                var AppId = installData.AppId;
                // The AppId from MenuLauncher.ini names the subkey under the machine-wide
                // Uninstall key.
                string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + AppId;
                // Opened read-only. A missing key gives null, and the GetValue call then throws to
                // the caller's catch.
                RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, false);
                retUnISPath = (string)regKey.GetValue("UninstallString");
            }

            return retUnISPath;
        }

        /// <summary>
        /// 行が変更された場合、ボタン制御する
        /// </summary>
        private void fxgApps_RowColChange(object sender, EventArgs e)
        {
            // Only installed mode watches for removals, because there the rows mirror installData.
            if (btnKbn == grid_btnkbn.INSTALLED_PRODUCT)
            {
                // When the ini now has fewer entries than the cache, a product was removed
                // elsewhere. Licenses, install data and the grid are then reloaded before the
                // buttons are set.
                if (checkUnInstall() == true)
                {
                    // 利用登録済みライセンスを取得し、画面のライセンス認証済を更新
                    License.WizardSetting wiz = License.WizardSetting.GetInstance();
                    License.LicenseStore.GetInstanse().lstLicense = License.WibuWrapper.GetLicenseAll(wiz.CmActFirmCd);

                    // インストールアプリ情報取得
                    setInstallData();
                    setFlexGrid((int)pKbn, btnKbn);
                }
            }
            // Runs in both modes, so the buttons always match the newly selected row.
            setButton();
        }

        /// <summary>
        /// アンインストールあるかをチェックする
        /// </summary>
        /// <returns></returns>
        private bool checkUnInstall()
        {
            // Compares a fresh read of MenuLauncher.ini with the cached list. Only a drop in the
            // count is detected; an addition or an equal-count change returns false.
            return getInstallData().Count < installData.Count;
        }


        /// <summary>
        /// ボタンをアクティブにするか制御する
        /// </summary>
        private void setButton()
        {
            // Any exception in the lookups leaves the buttons in whatever state they had reached.
            try
            {
                // LicenseKbn from the saved setting: 0 allows one license per product, and any
                // other value allows activating again while licensed.
                Classes.LicenseSetting setting = Classes.Serializer.DeSerialize<Classes.LicenseSetting>("LicenseSetting");
                int licenseKbn = 0;
                if (setting != null)
                {
                    licenseKbn = setting.LicenseKbn;
                }
                // Only the first selected row is evaluated. Both branches end with break.
                foreach (C1.Win.C1FlexGrid.Row row in fxgApps.Rows)
                {
                    if (row.Selected)
                    {
                        // ボタン状態初期化
                        initBtnEnable();
                        initBtnColor();
                        // The catalog item for this row under the current kind. It is null for an
                        // installed entry with no matching catalog item.
                        XmlClasses.AppsItem appsItem = Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppsItem((int)pKbn, fxgApps[row.Index, (int)grid_col.ProductCd].ToString(), fxgApps[row.Index, (int)grid_col.FeatureMap].ToString());

                        bool bSubscision = false;
                        // The subscription check applies only to EXCEED ("0") and PRIME ("1").
                        // Other categories count as subscribed.
                        if (pKbn == ProductKbn.EXCEED || pKbn == ProductKbn.PRIME)
                        {
                            License.BelratiaApiRequest.checkSubScriptionParam cs_param = new License.BelratiaApiRequest.checkSubScriptionParam();
                            cs_param.ProductCd = fxgApps[row.Index, (int)grid_col.ProductCd].ToString();
                            if (pKbn == ProductKbn.EXCEED)
                            {
                                cs_param.ProductKbn = "0";
                            }
                            else
                            {
                                cs_param.ProductKbn = "1";
                            }
                            // A false result disables the activate button further down.
                            bSubscision = License.BelratiaEcCubeApi.GetEcCubeApi().checkSubScription(cs_param);
                        }
                        else
                        {
                            bSubscision = true;
                        }

                        // 次回リリース予定製品は押下させない
                        if (appsItem != null)
                        {
                            // Products not yet released keep every button disabled and grey.
                            if (appsItem.ActivateEnable == 0)
                            {
                                break;
                            }

                            // 「ライセンス認証」と「ライセンス解除」ボタンの制御
                            if (appsItem.ActivateKbn != 1)  // Mac製品以外
                            {
                                // 有期ライセンスの時
                                if (pKbn == ProductKbn.RENTAL)
                                {
                                    // In the rental category both license buttons are enabled.
                                    // c1BtnDeActivate_Click checks for a rental license itself.
                                    c1BtnActivate.Enabled = true;
                                    c1BtnDeActivate.Enabled = true;

                                }
                                else  // それ以外の時
                                {
                                    bool isActivate = checkActivate(fxgApps[row.Index, (int)grid_col.ProductCd].ToString(), UInt32.Parse(fxgApps[row.Index, (int)grid_col.FeatureMap].ToString()));
                                    // LicenseKbn 0: exactly one of activate and deactivate is
                                    // enabled, depending on whether a license exists. With
                                    // LicenseKbn 1, activate is always enabled and deactivate
                                    // needs a license.
                                    if (licenseKbn == 0)
                                    {
                                        if (isActivate)
                                        {
                                            c1BtnActivate.Enabled = false;
                                            c1BtnDeActivate.Enabled = true;
                                        }
                                        else
                                        {
                                            c1BtnActivate.Enabled = true;
                                            c1BtnDeActivate.Enabled = false;
                                        }
                                    }
                                    else
                                    {
                                        c1BtnActivate.Enabled = true;
                                        if (isActivate)
                                        {
                                            c1BtnDeActivate.Enabled = true;
                                        }
                                        else
                                        {
                                            c1BtnDeActivate.Enabled = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                c1BtnActivate.Enabled = false;
                                c1BtnDeActivate.Enabled = false;
                            }

                            // Looks up the install entry using the row's EXE_NO, so in usable mode
                            // it finds the section for executable number 0.
                            Classes.InstallAppClass installedData = getIndatallAppData(fxgApps[row.Index, (int)grid_col.ProductCd].ToString(), fxgApps[row.Index, (int)grid_col.FeatureMap].ToString(), int.Parse(fxgApps[row.Index, (int)grid_col.EXE_NO].ToString()));
                            bool isExistsApps = installedData != null;
                            int prdKbn = 0;
                            if (isExistsApps == true)
                            {
                                prdKbn = installedData.ProductKbn;

                                // chkOpenProduct can still block opening an installed product, for
                                // example an optional one.
                                c1BtnOpen.Enabled = chkOpenProduct(prdKbn, fxgApps[row.Index, (int)grid_col.ProductCd].ToString(), fxgApps[row.Index, (int)grid_col.FeatureMap].ToString());

                                c1BtnInstall.Enabled = false;
                                c1BtnUnInstall.Enabled = true;
                            }
                            else
                            {
                                // A catalog product that is not installed can be installed unless
                                // its subscription flag is 1.
                                c1BtnInstall.Enabled = (appsItem.SubscriptionExpiredFlg == 1) ? false : true;
                                c1BtnOpen.Enabled = false;
                                c1BtnUnInstall.Enabled = false;
                            }
                            // A failed subscription check overrides the activation rules above.
                            if (bSubscision == false)
                                c1BtnActivate.Enabled = false;

                            // SetbtnColor applies after every Enabled state has been settled.
                            SetbtnColor(c1BtnActivate);
                            SetbtnColor(c1BtnDeActivate);
                            SetbtnColor(c1BtnOpen);
                            SetbtnColor(c1BtnInstall);
                            SetbtnColor(c1BtnUnInstall);
                            break;
                        }
                        else
                        {
                            // 「ライセンス認証」と「ライセンス解除」ボタンの制御
                            {
                                // Row without a catalog item: the license buttons follow the same
                                // LicenseKbn rules as above, without the rental or ActivateKbn
                                // cases.
                                bool isActivate = checkActivate(fxgApps[row.Index, (int)grid_col.ProductCd].ToString(), UInt32.Parse(fxgApps[row.Index, (int)grid_col.FeatureMap].ToString()));
                                if (licenseKbn == 0)
                                {
                                    if (isActivate)
                                    {
                                        c1BtnActivate.Enabled = false;
                                        c1BtnDeActivate.Enabled = true;
                                    }
                                    else
                                    {
                                        c1BtnActivate.Enabled = true;
                                        c1BtnDeActivate.Enabled = false;
                                    }
                                }
                                else
                                {
                                    c1BtnActivate.Enabled = true;
                                    if (isActivate)
                                    {
                                        c1BtnDeActivate.Enabled = true;
                                    }
                                    else
                                    {
                                        c1BtnDeActivate.Enabled = false;
                                    }
                                }
                            }

                            if (bSubscision == false)
                                c1BtnActivate.Enabled = false;

                            Classes.InstallAppClass installedData = getIndatallAppData(fxgApps[row.Index, (int)grid_col.ProductCd].ToString(), fxgApps[row.Index, (int)grid_col.FeatureMap].ToString(), int.Parse(fxgApps[row.Index, (int)grid_col.EXE_NO].ToString()));
                            bool isExistsApps = installedData != null;
                            int prdKbn = 0;
                            if (isExistsApps == true)
                            {
                                prdKbn = installedData.ProductKbn;

                                c1BtnOpen.Enabled = chkOpenProduct(prdKbn, fxgApps[row.Index, (int)grid_col.ProductCd].ToString(), fxgApps[row.Index, (int)grid_col.FeatureMap].ToString());

                                c1BtnInstall.Enabled = false;
                                c1BtnUnInstall.Enabled = true;
                            }
                            else
                            {
                                // With no catalog item there is no installer URL, so install stays
                                // disabled.
                                c1BtnInstall.Enabled = false;
                                c1BtnOpen.Enabled = false;
                                c1BtnUnInstall.Enabled = false;
                            }

                            SetbtnColor(c1BtnActivate);
                            SetbtnColor(c1BtnDeActivate);
                            SetbtnColor(c1BtnOpen);
                            SetbtnColor(c1BtnInstall);
                            SetbtnColor(c1BtnUnInstall);
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ボタン使用可能状態を設定する
        /// </summary>
        private void initBtnEnable()
        {
            // 初期状態　　全ボタン使用不可
            c1BtnOpen.Enabled = false;
            // Every button is disabled here; setButton enables them again per row.
            c1BtnActivate.Enabled = false;
            c1BtnDeActivate.Enabled = false;
            c1BtnInstall.Enabled = false;
            c1BtnUnInstall.Enabled = false;
        }


        /// <summary>
        /// ボタン背景色を設定する
        /// </summary>
        private void initBtnColor()
        {
            // 初期状態　　全ボタングレー
            c1BtnActivate.BackColor = System.Drawing.Color.Gray;
            // Grey is the starting colour; setButton recolours each button after its state is
            // settled.
            c1BtnDeActivate.BackColor = System.Drawing.Color.Gray;
            c1BtnOpen.BackColor = System.Drawing.Color.Gray;
            c1BtnInstall.BackColor = System.Drawing.Color.Gray;
            c1BtnUnInstall.BackColor = System.Drawing.Color.Gray;
        }


        /// <summary>
        /// 該当の製品のアップグレード権取得判定
        /// true : アップグレード権取得確認
        /// false: アップグレード権取得未確認
        /// </summary>
        /// <param name="productCd"></param>
        /// <param name="featureMap"></param>
        /// <returns></returns>
        private bool checkUpgrade(string productCd, UInt32 featureMap)
        {
            // ライセンスストア取得
            License.LicenseStore lic_store = License.LicenseStore.GetInstanse();
            // True when the license store holds one or more upgrade records for this product and
            // FeatureMap.
            var cnt = lic_store.getUpgradeData(productCd, featureMap.ToString()).Count;
            if (cnt > 0)
            {
                return true;
            }
            return false;
        }

        
        /// <summary>
        /// 該当の製品のライセンス認証済み判定
        /// true : ライセンス認証済み
        /// false: ライセンス未認証
        /// </summary>
        /// <param name="productCd"></param>
        /// <param name="featureMap"></param>
        /// <returns></returns>
        private bool checkActivate(string productCd, UInt32 featureMap)
        {
            // A product counts as activated as soon as LiceseCount finds one or more licenses.
            return LiceseCount(productCd, featureMap) > 0;
        }

        /// <summary>
        /// 該当の製品のライセンスファイルの個数を返す
        /// </summary>
        /// <param name="productCd"></param>
        /// <param name="featureMap"></param>
        /// <returns></returns>
        private int LiceseCount(string productCd, UInt32 featureMap)
        {
            // ライセンスストア取得
            License.LicenseStore lic_store = License.LicenseStore.GetInstanse();
            // The store is keyed by product code and FeatureMap text. A null result counts as no
            // licenses.
            var datas = lic_store.getLicenseData(productCd, featureMap.ToString());
            if (datas == null)
            {
                return 0;
            }
            else
            {
                return datas.Count;
            }
        }

        /// <summary>
        /// Counts only licenses with an empty ExpiredDate, the ones without an expiry.
        /// </summary>
        private int EikyuLiceseCount(string productCd, UInt32 featureMap)
        {
            // ライセンスストア取得
            License.LicenseStore lic_store = License.LicenseStore.GetInstanse();
            var datas = lic_store.getLicenseData(productCd, featureMap.ToString());
            if (datas == null)
            {
                return 0;
            }
            else
            {
                // An empty ExpiredDate marks a license that does not expire.
                var eikyuDatas = datas.FindAll(obj => obj.ExpiredDate == "");
                return eikyuDatas.Count;
            }
        }

        /// <summary>
        /// Counts only licenses that carry an ExpiredDate.
        /// </summary>
        private int RentalLiceseCount(string productCd, UInt32 featureMap)
        {
            // ライセンスストア取得
            License.LicenseStore lic_store = License.LicenseStore.GetInstanse();
            var datas = lic_store.getLicenseData(productCd, featureMap.ToString());
            if (datas == null)
            {
                return 0;
            }
            else
            {
                // Any non-empty ExpiredDate counts as a rental license.
                var rentalDatas = datas.FindAll(obj => obj.ExpiredDate != "");
                return rentalDatas.Count;
            }
        }

        private License.LicenseData getRentalLicense(string productCd, UInt32 featureMap)
        {
            // ライセンスストア取得
            License.LicenseStore lic_store = License.LicenseStore.GetInstanse();
            // Expired-date records for the product, sorted by their integer form. With values 300
            // and 120, the record with 120 is returned.
            var datas = lic_store.getExpiredData(productCd, featureMap.ToString()).ToList();
            var orderDatas = datas.OrderBy(x => x.ExpiredDateInt).ToList();
            License.LicenseData rentalDatas = null;
            if (orderDatas.Count > 0)
            {
                rentalDatas = orderDatas[0];
            }
            // Null when the product has no record of this kind. Callers use null as 'no rental
            // license'.
            return rentalDatas;
        }

        /// <summary>
        /// True when one or more licenses have an empty ExpiredDate.
        /// </summary>
        private bool IsExistEikyuLicense(string productCd, UInt32 featureMap)
        {
            // ライセンスストア取得
            License.LicenseStore lic_store = License.LicenseStore.GetInstanse();
            var datas = lic_store.getLicenseData(productCd, featureMap.ToString());
            // Same empty-ExpiredDate rule as EikyuLiceseCount.
            var eikyuDatas = datas.FindAll(obj => obj.ExpiredDate == "");
            bool retAns = false;
            if (eikyuDatas != null)
            {
                retAns = eikyuDatas.Count() > 0;
            }
            return retAns;
        }

        /// <summary>
        /// True when one or more licenses carry an ExpiredDate.
        /// </summary>
        private bool IsExistRentalLicense(string productCd, UInt32 featureMap)
        {
            // ライセンスストア取得
            License.LicenseStore lic_store = License.LicenseStore.GetInstanse();
            var datas = lic_store.getLicenseData(productCd, featureMap.ToString());
            // Same non-empty ExpiredDate rule as RentalLiceseCount.
            var rentalDatas = datas.FindAll(obj => obj.ExpiredDate != "");
            bool retAns = false;
            if (rentalDatas != null)
            {
                retAns = rentalDatas.Count() > 0;
            }
            return retAns;
        }

        /// <summary>
        /// グリッドにマウスがクリックされた場合、プロダクト毎にイベント実行する
        /// </summary>
        private void fxgApps_MouseClick(object sender, MouseEventArgs e)
        {
            // Each click re-evaluates the buttons and the recent-file menu for the row now
            // selected.
            setButton();
            setCMDataList();

            // Clicks in the link columns open the row's page with the shell default handler.
            // Errors, including an empty manual URL, are ignored.
            if (fxgApps.RowSel >= 0)
            {
                // 変更履歴がクリックされた場合、変更履歴URL開く
                if (fxgApps.ColSel == (int)grid_col.HenkoRireki)
                {
                    // URL取得
                    try
                    {
                        // The change-history URL follows the precedence of GetHenkoRirekiURL:
                        // catalog item, then major-version data, then the fixed default.
                        Process.Start(GetHenkoRirekiURL());
                    }
                    catch { }
                }
                else if (fxgApps.ColSel == (int)grid_col.Faq)
                {
                    // URL取得
                    try
                    {
                        Process.Start(GetFAQURL());
                    }
                    catch { }
                }
                else if (fxgApps.ColSel == (int)grid_col.Manual)
                {
                    // URL取得
                    try
                    {
                        Process.Start(GetManualURL());
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// EX情報ロード
        /// </summary>
        public void loadInfoEX()
        {
            // Loads the EXCEED version info used by GetMajor_Data.
            dataStoreEX.loadVerInfodata();
        }
        /// <summary>
        /// PM情報ロード
        /// </summary>
        public void loadInfoPM()
        {
            // Loads the PRIME version info.
            dataStorePM.loadVerInfodataPM();
        }

        /// <summary>
        /// ES情報ロード
        /// </summary>
        public void loadInfoES()
        {
            // Loads the ESCON version info.
            dataStoreES.loadVerInfodataES();
        }

        /// <summary>
        /// 変更履歴URL取得
        /// </summary>
        private string GetHenkoRirekiURL()
        {
            // Fixed default, used when neither the catalog item nor the version data gives a URL.
            string henkoRireki = "https://www.vendor.example/syuuseirireki/";
            // 製品毎URL取得
            XmlClasses.AppsItem appsItem = Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppsItem((int)pKbn, fxgApps[fxgApps.Row, (int)grid_col.ProductCd].ToString(), fxgApps[fxgApps.Row, (int)grid_col.FeatureMap].ToString());
            // A non-empty per-product URL in the catalog takes precedence.
            if (appsItem != null && appsItem.HenkoURL != null && appsItem.HenkoURL != "")
            {
                henkoRireki = appsItem.HenkoURL;
            }
            else //未定義、些細なデータだったら、製品別バージョンのURLを変更する。
            {
                // Matches on the row's major version, which is derived from FeatureMap, so each
                // version can have its own history page.
                AspUpChkNet2.XmlClasses.major_data mj_data = GetMajor_Data(true, fxgApps.Row);
                if (mj_data != null && mj_data.HenkoURL != null && mj_data.HenkoURL != "")
                {
                    henkoRireki = mj_data.HenkoURL;
                }
            }
            return henkoRireki;
        }

        /// <summary>
        /// faqURL取得
        /// </summary>
        private string GetFAQURL()
        {
            // Fixed default FAQ page.
            string faq = "https://www.vendor.example/faq/";
            // 製品毎URL取得
            XmlClasses.AppsItem appsItem = Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppsItem((int)pKbn, fxgApps[fxgApps.Row, (int)grid_col.ProductCd].ToString(), fxgApps[fxgApps.Row, (int)grid_col.FeatureMap].ToString());
            if (appsItem != null && appsItem.FaqURL != null && appsItem.FaqURL != "")
            {
                faq = appsItem.FaqURL;
            }
            else //未定義、些細なデータだったら、製品別バージョンのURLを変更する。
            {
                // EqMjVer false: the first version entry with this product code is used, so the
                // FAQ is product-wide.
                AspUpChkNet2.XmlClasses.major_data mj_data = GetMajor_Data(false, fxgApps.Row);
                if (mj_data != null && mj_data.FAQ != null && mj_data.FAQ != "")
                {
                    faq = mj_data.FAQ;
                }
            }
            return faq;
        }

        /// <summary>
        /// ManualURL取得
        /// </summary>
        private string GetManualURL()
        {
            // No default. An empty result means no manual, which owner-draw shows in grey.
            string manual = "";
            // 製品毎URL取得
            XmlClasses.AppsItem appsItem = Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppsItem((int)pKbn, fxgApps[fxgApps.Row, (int)grid_col.ProductCd].ToString(), fxgApps[fxgApps.Row, (int)grid_col.FeatureMap].ToString());
            if (appsItem != null && appsItem.ManualURL != null && appsItem.ManualURL != "")
            {
                manual = appsItem.ManualURL;
            }
            else //未定義、些細なデータだったら、製品別バージョンのURLを変更する。
            {
                // Matches on the row's major version, as for the change history.
                AspUpChkNet2.XmlClasses.major_data mj_data = GetMajor_Data(true, fxgApps.Row);
                if (mj_data != null && mj_data.Manual != null && mj_data.Manual != "")
                {
                    manual = mj_data.Manual;
                }
            }
            return manual;
        }

        /// <summary>
        /// バージョン情報取得
        /// </summary>
        public AspUpChkNet2.XmlClasses.major_data GetMajor_Data(bool EqMjVer, int Row)
        {
            // Major version derived as the integer part of log2(FeatureMap). FeatureMap 16 gives
            // 4, and 12 gives log2(12) ≈ 3.58, cast to 3.
            int MjVer = 0;
            // Any failure, such as an unpainted row or a missing version item, ends in the catch,
            // which returns null.
            try
            {
                // 利用可能な製品
                if (btnKbn != grid_btnkbn.INSTALLED_PRODUCT)
                {
                    // No catalog section for this kind returns null and leaves mjdata as it was.
                    if (Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppInfo((int)pKbn) == null)
                    {
                        return null;
                    }

                    List<XmlClasses.AppsItem> appsItems = Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppInfo((int)pKbn).apps_detail;
                    if (appsItems.Count == 0)
                    {
                        mjdata = null;
                        return null;
                    }

                    XmlClasses.AppsItem fgData = null;
                    // The row index selects from the list the grid was built from: the full
                    // catalog or the filtered dataActApp.
                    if (!chkActivateProduct.Checked)
                    {
                        fgData = appsItems[Row];
                    }
                    else
                    {
                        fgData = dataActApp[Row];
                    }
                    // EXCEED info is fetched first. The PRIME and ESCON cases replace it with
                    // their own store's record.
                    data = dataStoreEX.VerInfoXml.selectItemByProductCd(fgData.ProductCd);
                    switch (pKbn)
                    {
                        case ProductKbn.EXCEED:
                            // EqMjVer true finds the entry whose Major equals the derived version.
                            // False takes the first entry with the product code.
                            if (EqMjVer)
                            {
                                MjVer = (int)(Math.Log(Double.Parse(fgData.FeatureMap), 2));
                                mjdata = data.magor_item.Find(obj => obj.Major == MjVer.ToString());
                            }
                            else
                            {
                                mjdata = data.magor_item.Find(obj => obj.productcd == fgData.ProductCd);
                            }

                            break;
                        case ProductKbn.PRIME:
                            data = dataStorePM.VerInfoXmlP.selectItemByProductCd(fgData.ProductCd);
                            if (EqMjVer)
                            {
                                MjVer = (int)(Math.Log(Double.Parse(fgData.FeatureMap), 2));
                                mjdata = data.magor_item.Find(obj => obj.Major == MjVer.ToString());
                            }
                            else
                            {
                                mjdata = data.magor_item.Find(obj => obj.productcd == fgData.ProductCd);
                            }

                            break;
                        case ProductKbn.ESCON:
                            data = dataStoreES.VerInfoXmlES.selectItemByProductCd(fgData.ProductCd);
                            // ESCON entries are always matched by product code only.
                            mjdata = data.magor_item.Find(obj => obj.productcd == fgData.ProductCd);

                            break;

                        // Rental category: the list is re-sorted by ProductKbn2 so the row index
                        // picks the same item owner-draw painted.
                        default:
                            if (!chkActivateProduct.Checked)
                            {
                                appsItems = appsItems.OrderBy(x => x.ProductKbn2).ToList();
                            }
                            else
                            {
                                appsItems = dataActApp.OrderBy(x => x.ProductKbn2).ToList();
                            }
                            // 表示順と同じ並びの製品を対象にする
                            fgData = appsItems[Row];
                            data = dataStoreEX.VerInfoXml.selectItemByProductCd(fgData.ProductCd);

                            // ProductKbn2 chooses the store: 0 uses EXCEED info, 1 PRIME info, and
                            // anything else ESCON info.
                            switch (appsItems[Row].ProductKbn2)
                            {
                                case 0:
                                    if (EqMjVer)
                                    {
                                        MjVer = (int)(Math.Log(Double.Parse(fgData.FeatureMap), 2));
                                        mjdata = data.magor_item.Find(obj => obj.Major == MjVer.ToString());
                                    }
                                    else
                                    {
                                        mjdata = data.magor_item.Find(obj => obj.productcd == fgData.ProductCd);
                                    }

                                    break;
                                case 1:
                                    data = dataStorePM.VerInfoXmlP.selectItemByProductCd(fgData.ProductCd);
                                    if (EqMjVer)
                                    {
                                        MjVer = (int)(Math.Log(Double.Parse(fgData.FeatureMap), 2));
                                        mjdata = data.magor_item.Find(obj => obj.Major == MjVer.ToString());
                                    }
                                    else
                                    {
                                        mjdata = data.magor_item.Find(obj => obj.productcd == fgData.ProductCd);
                                    }

                                    break;
                                default:
                                    data = dataStoreES.VerInfoXmlES.selectItemByProductCd(fgData.ProductCd);
                                    mjdata = data.magor_item.Find(obj => obj.productcd == fgData.ProductCd);

                                    break;
                            }
                            break;
                    }
                }
                // インストール済み製品
                else
                {
                    // Installed mode: the row comes from the install entries of this category, or
                    // from dataActIst when the filter is on.
                    List<Classes.InstallAppClass> installItems = getInstallApps((int)pKbn);
                    if (installItems.Count == 0)
                    {
                        mjdata = null;
                        return null;
                    }

                    Classes.InstallAppClass fgData;
                    if (!chkActivateProduct.Checked)
                    {
                        fgData = installItems[Row];
                    }
                    else
                    {
                        fgData = dataActIst[Row];
                    }
                    // The same store selection as in usable mode, keyed on the install entry.
                    data = dataStoreEX.VerInfoXml.selectItemByProductCd(fgData.ProductCd);
                    switch (pKbn)
                    {
                        case ProductKbn.EXCEED:
                            if (EqMjVer)
                            {
                                MjVer = (int)(Math.Log(Double.Parse(fgData.FeatureMap), 2));
                                mjdata = data.magor_item.Find(obj => obj.Major == MjVer.ToString());
                            }
                            else
                            {
                                mjdata = data.magor_item.Find(obj => obj.productcd == fgData.ProductCd);
                            }

                            break;
                        case ProductKbn.PRIME:
                            data = dataStorePM.VerInfoXmlP.selectItemByProductCd(fgData.ProductCd);
                            if (EqMjVer)
                            {
                                MjVer = (int)(Math.Log(Double.Parse(fgData.FeatureMap), 2));
                                mjdata = data.magor_item.Find(obj => obj.Major == MjVer.ToString());
                            }
                            else
                            {
                                mjdata = data.magor_item.Find(obj => obj.productcd == fgData.ProductCd);
                            }

                            break;
                        case ProductKbn.ESCON:
                            data = dataStoreES.VerInfoXmlES.selectItemByProductCd(fgData.ProductCd);
                            mjdata = data.magor_item.Find(obj => obj.productcd == fgData.ProductCd);

                            break;

                        // Rental lookups in installed mode decide the store from the entry's
                        // ProductKbn.
                        default:
                            if (!chkActivateProduct.Checked)
                            {
                                installItems = installItems.OrderBy(x => x.ProductKbn).ToList();
                            }
                            else
                            {
                                installItems = dataActIst.OrderBy(x => x.ProductKbn).ToList();
                            }

                            // ProductKbn 0 uses EXCEED info, 1 PRIME info, and any other value
                            // ESCON info.
                            switch (installItems[Row].ProductKbn)
                            {
                                case 0:
                                    if (EqMjVer)
                                    {
                                        MjVer = (int)(Math.Log(Double.Parse(fgData.FeatureMap), 2));
                                        mjdata = data.magor_item.Find(obj => obj.Major == MjVer.ToString());
                                    }
                                    else
                                    {
                                        mjdata = data.magor_item.Find(obj => obj.productcd == fgData.ProductCd);
                                    }

                                    break;
                                case 1:
                                    data = dataStorePM.VerInfoXmlP.selectItemByProductCd(fgData.ProductCd);
                                    if (EqMjVer)
                                    {
                                        MjVer = (int)(Math.Log(Double.Parse(fgData.FeatureMap), 2));
                                        mjdata = data.magor_item.Find(obj => obj.Major == MjVer.ToString());
                                    }
                                    else
                                    {
                                        mjdata = data.magor_item.Find(obj => obj.productcd == fgData.ProductCd);
                                    }

                                    break;
                                default:
                                    data = dataStoreES.VerInfoXmlES.selectItemByProductCd(fgData.ProductCd);
                                    mjdata = data.magor_item.Find(obj => obj.productcd == fgData.ProductCd);

                                    break;
                            }
                            break;
                    }
                }
            }
            catch
            {
                // Errors clear mjdata so later callers do not see a stale match.
                mjdata = null;
            }

            // The return value is also left in the mjdata field.
            return mjdata;
        }

        /// <summary>
        /// [アンインストール]ボタン押下
        /// </summary>
        private void c1BtnUnInstall_Click(object sender, EventArgs e)
        {
            // Kept outside the loop so the catch can close a started process.
            Process proc = null;
            try
            {
                // 各アプリの実行パス取得
                foreach (C1.Win.C1FlexGrid.Row row in fxgApps.Rows)
                {
                    // Only the first selected row is handled. The break below ends the loop.
                    if (row.Selected)
                    {
                        // アンインストールレジストリ実行パス取得
                        var productCd = fxgApps[row.Index, (int)grid_col.ProductCd].ToString();
                        var featureMap = fxgApps[row.Index, (int)grid_col.FeatureMap].ToString();
                        // Empty when the row has no install entry or the key has no
                        // UninstallString.
                        var unPath = getUnInstallCommand(fxgApps[row.Index, (int)grid_col.ProductCd].ToString(), fxgApps[row.Index, (int)grid_col.FeatureMap].ToString(), int.Parse(fxgApps[row.Index, (int)grid_col.EXE_NO].ToString()));

                        if (unPath != "")
                        {
                            int start = unPath.StartsWith("\"") ? 1 : 0;
                            int exePos = unPath.LastIndexOf("exe");
                            string exe = unPath.Substring(start, exePos - start);
                            // Adding start skips the closing quote of a quoted path.
                            string arg = unPath.Substring(exePos + 3 + start);

                            //実行ファイル起動
                            proc = new Process();
                            proc.StartInfo.FileName = exe + "exe";
                            proc.StartInfo.Arguments = arg;
                            // Uninstallers run elevated, and the call waits for them to exit
                            // before refreshing.
                            proc.StartInfo.Verb = "RunAs";
                            proc.Start();
                            proc.WaitForExit();
                            proc.Close();
                        }

                        // 利用登録済みライセンスを取得し、画面のライセンス認証済を更新
                        License.WizardSetting wiz = License.WizardSetting.GetInstance();
                        // Licenses are reloaded even when nothing ran, so the grid reflects the
                        // current license state.
                        License.LicenseStore.GetInstanse().lstLicense = License.WibuWrapper.GetLicenseAll(wiz.CmActFirmCd);

                        // インストールアプリ情報取得
                        setInstallData();
                        // The fresh installData, grid and buttons drop the removed product from
                        // installed mode.
                        setFlexGrid((int)pKbn, btnKbn);
                        setButton();
                        break;
                    }
                }
            }
            catch
            {
                // Errors such as a missing uninstall key end the handler without a refresh.
                if (proc != null)
                    proc.Close();
            }
        }


        #endregion

        #region "インストールデータの取得"

        /// <summary>
        /// インストールアプリ情報取得する
        /// </summary>
        public void setInstallData()
        {
            // Replaces the shared cache in one assignment. Every install lookup reads the new list
            // from then on.
            installData = getInstallData();
        }

        /// <summary>
        /// インストールアプリ情報取得する
        /// </summary>
        public List<Classes.InstallAppClass> getInstallData()
        {
            // A local list of the same name as the field. It is returned without touching the
            // field.
            List<Classes.InstallAppClass> installData = new List<Classes.InstallAppClass>();

            // アプリ情報Xml
            Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppInfo((pKbn == ProductKbn.PRIME) ? 1 : 0);
            License.WizardSetting WZ = License.WizardSetting.GetInstance();

            // ini取得
            Classes.IniReader CmLnsINI = new Classes.IniReader(Classes.RegInfo.getInsatllPath() + "MenuLauncher.ini");

            try
            {
                // Each ini section is one installed executable. The section name encodes its keys.
                foreach (string sectionStr in CmLnsINI.getArySections())
                {
                    Classes.InstallAppClass installApp = new Classes.InstallAppClass();

                    // "1234_8_1" gives ProductCd 1234, FeatureMap 8 and exe_no 1; "1234_8" gives
                    // exe_no 0. A name with no underscore throws and ends the read.
                    var keys = sectionStr.Split('_');
                    // 製品コード
                    installApp.ProductCd = keys[0];
                    // featureMap
                    installApp.FeatureMap = keys[1];

                    // アプリExe
                    installApp.ExeName = CmLnsINI.getValueString(sectionStr, "ExeName");
                    // アプリパス
                    installApp.AppPath = CmLnsINI.getValueString(sectionStr, "AppPath");
                    // 製品名
                    installApp.ProductName = CmLnsINI.getValueString(sectionStr, "ProductName");
                    // アプリId
                    installApp.AppId = CmLnsINI.getValueString(sectionStr, "AppId");
                    // 製品区分
                    installApp.ProductKbn = CmLnsINI.getValueInt(sectionStr, "ProductKbn");

                    if (keys.Length > 2)
                    {
                        // A non-numeric third part throws. The catch then returns the entries
                        // collected so far, unsorted.
                        installApp.exe_no = int.Parse(keys[2]);
                    }
                    else
                    {
                        installApp.exe_no = 0;
                    }

                    // Sections that IsEmpty rejects are left out.
                    if (!installApp.IsEmpty())
                    {
                        installData.Add(installApp);
                    }
                }

                // Sorted by kind, then product code as a number, then FeatureMap descending. The
                // highest FeatureMap of a product comes first, which is why multiVer[0] is the
                // highest FeatureMap.
                installData = installData.OrderBy(x => x.ProductKbn)
                    .ThenBy(x => int.Parse(x.ProductCd))
                    .ThenByDescending(x => int.Parse(x.FeatureMap)).ToList();
            }
            catch
            {
            }

            // Without an exception, the full sorted list.
            return installData;
        }

        private List<Classes.InstallAppClass> getInstallApps(int productKbn)
        {
            // Category numbers above RENTAL drop by one to match install data. ESCON 3 becomes 2;
            // RENTAL 2 stays 2, so it matches the same entries as ESCON.
            int prdKbn = productKbn;
            if (prdKbn > (int)ProductKbn.RENTAL)
            {
                prdKbn = prdKbn - 1;
            }
            return installData.FindAll(obj => obj.ProductKbn == prdKbn);
        }

        /// <summary>
        /// Every installed executable of one product and FeatureMap. Several are returned when
        /// sections differ only by exe_no.
        /// </summary>
        private List<Classes.InstallAppClass> getInstallApps(string productCd, string featureMap)
        {
            return installData.FindAll(obj => obj.ProductCd == productCd && obj.FeatureMap == featureMap);
        }


        /// <summary>
        /// 該当のインストール製品データ取得
        /// </summary>
        /// <param name="productKbn"></param>
        /// <param name="productCd"></param>
        /// <param name="featureMap"></param>
        /// <returns></returns>
        private Classes.InstallAppClass getIndatallAppData(int productKbn, string productCd, string featureMap, int exe_no)
        {
            // Same shift as getInstallApps, plus an exact match on product, FeatureMap and
            // executable number.
            int prdKbn = productKbn;
            if (prdKbn > (int)ProductKbn.RENTAL)
            {
                prdKbn = prdKbn - 1;
            }
            return installData.Find(obj => obj.ProductKbn == prdKbn && obj.ProductCd == productCd && obj.FeatureMap == featureMap && obj.exe_no == exe_no);
        }
        private Classes.InstallAppClass getIndatallAppData(string productCd, string featureMap, int exe_no)
        {
            // Matches without the kind. Used by the launch, uninstall and button code, which know
            // only the row's hidden keys.
            return installData.Find(obj => obj.ProductCd == productCd && obj.FeatureMap == featureMap && obj.exe_no == exe_no);
        }

        private List<Classes.InstallAppClass> getIndatallAppDataByProductCd(int productKbn, string productCd)
        {
            // Every installed FeatureMap of one product within the shifted kind. doInstall uses it
            // to detect an older PRIME version.
            int prdKbn = productKbn;
            if (prdKbn > (int)ProductKbn.RENTAL)
            {
                prdKbn = prdKbn - 1;
            }
            return installData.FindAll(obj => obj.ProductKbn == prdKbn && obj.ProductCd == productCd);
        }

        #endregion

        #region "リンクラベルを変更時のイベント"

        /// <summary>
        /// In usable mode without a valid EXCEED/PRIME token, the user is offered a login before
        /// the list is shown.
        /// </summary>
        private void lnkExceed_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // 利用可能な製品で、EXCEED製品ログイン確認
            if (btnKbn == grid_btnkbn.USABLE_PRODUCT &&
                License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT)) == false)
            {
                if (MessageBox.Show("お持ちのエクシード製品またはプライム製品を表示するには、エクシード製品またはプライム製品をご購入時にご利用のアカウントでログインしてください。ログインしますか？",
                    "エクシード製品の表示について", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    bool bLoopEnd = false;
                    string sRet = "";
                    DialogResult dlgRet;
                    License.frmLogin dlg;
                    // The login dialog repeats while the user presses OK but the token check still
                    // fails. Cancel or any other result ends the loop.
                    do
                    {
                        dlg = new License.frmLogin();
                        dlg.ProduckKbn = (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT;
                        dlgRet = dlg.ShowDialog();
                        // Converts the result to its enum name for the comparisons below.
                        sRet = Enum.GetName(typeof(System.Windows.Forms.DialogResult), dlgRet);

                        if (sRet == "OK")
                        {
                            if (License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT)) == true)
                            {
                                // OK & ライセンス取得出来た場合
                                bLoopEnd = true;
                            }
                        }
                        else if (sRet == "Cancel")
                        {
                            // ログインキャンセルの場合、ループを抜ける
                            bLoopEnd = true;
                        }
                        else
                        {
                            bLoopEnd = true;
                        }

                    } while (bLoopEnd == false);

                    // After a successful login, licenses, install data, the catalog and the
                    // display are reloaded with the new account.
                    if (bLoopEnd == true && sRet == "OK")
                    {
                        // 利用登録済みライセンスを取得し、画面のライセンス認証済を更新
                        License.WizardSetting wiz = License.WizardSetting.GetInstance();
                        // Reloads the license list for the company id held by the wizard setting.
                        License.LicenseStore.GetInstanse().lstLicense = License.WibuWrapper.GetLicenseAll(wiz.CmActFirmCd);

                        // インストールアプリ情報取得
                        setInstallData();
                        // 起動APIを実行
                        Classes.XmlDataStore.GetInstanse().loadData();
                        initFlexGrid();
                        // setDspData runs with the previous pKbn. The grid is rebuilt again below
                        // for the EXCEED category.
                        setDspData();
                        // Refreshes the login names shown for both account kinds.
                        setLoginNm(1);
                        setLoginNm(0);
                    }

                }
            }
            // Whatever the login result, EXCEED version info is loaded and the list switches to
            // EXCEED.
            loadInfoEX();
            pKbn = ProductKbn.EXCEED;
            lnkbtnColor(pKbn);
            setFlexGrid((int)ProductKbn.EXCEED, btnKbn);
        }

        /// <summary>
        /// Same flow as the EXCEED link. PRIME uses the same account kind for the token check.
        /// </summary>
        private void lnkPrim_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // 利用可能な製品で、EXCEED製品ログイン確認
            if (btnKbn == grid_btnkbn.USABLE_PRODUCT &&
                    License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT)) == false)
            {
                if (MessageBox.Show("お持ちのエクシード製品またはプライム製品を表示するには、エクシード製品またはプライム製品をご購入時にご利用のアカウントでログインしてください。ログインしますか？",
                    "プライム製品の表示について", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    bool bLoopEnd = false;
                    string sRet = "";
                    DialogResult dlgRet;
                    License.frmLogin dlg;
                    do
                    {
                        dlg = new License.frmLogin();
                        dlg.ProduckKbn = (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT;
                        dlgRet = dlg.ShowDialog();
                        sRet = Enum.GetName(typeof(System.Windows.Forms.DialogResult), dlgRet);

                        if (sRet == "OK")
                        {
                            if (License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT)) == true)
                            {
                                // OK & ライセンス取得出来た場合
                                bLoopEnd = true;
                            }
                        }
                        else if (sRet == "Cancel")
                        {
                            // ログインキャンセルの場合、ループを抜ける
                            bLoopEnd = true;
                        }
                        else
                        {
                            bLoopEnd = true;
                        }

                    } while (bLoopEnd == false);

                    if (bLoopEnd == true && sRet == "OK")
                    {
                        // 利用登録済みライセンスを取得し、画面のライセンス認証済を更新
                        License.WizardSetting wiz = License.WizardSetting.GetInstance();
                        License.LicenseStore.GetInstanse().lstLicense = License.WibuWrapper.GetLicenseAll(wiz.CmActFirmCd);

                        // インストールアプリ情報取得
                        setInstallData();
                        // 起動APIを実行
                        Classes.XmlDataStore.GetInstanse().loadData();
                        initFlexGrid();
                        setDspData();
                        setLoginNm(1);
                        setLoginNm(0);
                    }

                }
            }

            // PRIME version info is needed for the manual and history lookups and for the open
            // check.
            loadInfoPM();
            pKbn = ProductKbn.PRIME;
            lnkbtnColor(pKbn);
            setFlexGrid((int)ProductKbn.PRIME, btnKbn);
        }

        /// <summary>
        /// Same login flow for the rental list.
        /// </summary>
        private void lnkRental_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // 利用可能な製品で、ログイン確認
            if (btnKbn == grid_btnkbn.USABLE_PRODUCT &&
                    License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT)) == false)
            {
                if (MessageBox.Show("お持ちのエクシード製品またはプライム製品を表示するには、エクシード製品またはプライム製品をご購入時にご利用のアカウントでログインしてください。ログインしますか？",
                    "有期ライセンス製品の表示について", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    bool bLoopEnd = false;
                    string sRet = "";
                    DialogResult dlgRet;
                    License.frmLogin dlg;
                    do
                    {
                        dlg = new License.frmLogin();
                        dlg.ProduckKbn = (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT;
                        dlgRet = dlg.ShowDialog();
                        sRet = Enum.GetName(typeof(System.Windows.Forms.DialogResult), dlgRet);

                        if (sRet == "OK")
                        {
                            if (License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS_INT)) == true)
                            {
                                // OK & ライセンス取得出来た場合
                                bLoopEnd = true;
                            }
                        }
                        else if (sRet == "Cancel")
                        {
                            // ログインキャンセルの場合、ループを抜ける
                            bLoopEnd = true;
                        }
                        else
                        {
                            bLoopEnd = true;
                        }

                    } while (bLoopEnd == false);

                    if (bLoopEnd == true && sRet == "OK")
                    {
                        // 利用登録済みライセンスを取得し、画面のライセンス認証済を更新
                        License.WizardSetting wiz = License.WizardSetting.GetInstance();
                        License.LicenseStore.GetInstanse().lstLicense = License.WibuWrapper.GetLicenseAll(wiz.CmActFirmCd);

                        // インストールアプリ情報取得
                        setInstallData();
                        // 起動APIを実行
                        Classes.XmlDataStore.GetInstanse().loadData();
                        initFlexGrid();
                        setDspData();
                        setLoginNm(1);
                        setLoginNm(0);
                    }

                }
            }

            // Rental rows mix three families (ProductKbn2), so all three version infos are loaded.
            loadInfoEX();
            loadInfoPM();
            loadInfoES();

            // The rental category is shown with the current mode.
            pKbn = ProductKbn.RENTAL;
            lnkbtnColor(pKbn);
            setFlexGrid((int)pKbn, btnKbn);
        }

        /// <summary>
        /// ESCON uses its own account kind for the token check and the login dialog.
        /// </summary>
        private void lnkEscon_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // 利用可能な製品で、ログイン確認
            if (btnKbn == grid_btnkbn.USABLE_PRODUCT && License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON)) == false)
            {
                if (MessageBox.Show("お持ちのエスコン製品を表示するには、エスコン製品をご購入時に利用のアカウントでログインしてください。ログインしますか？",
                    "エスコン製品の表示について", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    bool bLoopEnd = false;
                    string sRet = "";
                    DialogResult dlgRet;
                    License.frmLogin dlg;
                    do
                    {
                        dlg = new License.frmLogin();
                        dlg.ProduckKbn = (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON;
                        dlgRet = dlg.ShowDialog();
                        sRet = Enum.GetName(typeof(System.Windows.Forms.DialogResult), dlgRet);

                        if (sRet == "OK")
                        {
                            if (License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(new License.BelratiaApiRequest.checkTokenParam("0", (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON)) == true)
                            {
                                // OK & ライセンス取得出来た場合
                                bLoopEnd = true;
                            }
                        }
                        else if (sRet == "Cancel")
                        {
                            // ログインキャンセルの場合、ループを抜ける
                            bLoopEnd = true;
                        }
                        else
                        {
                            bLoopEnd = true;
                        }

                    } while (bLoopEnd == false);

                    if (bLoopEnd == true && sRet == "OK")
                    {
                        // 利用登録済みライセンスを取得し、画面のライセンス認証済を更新
                        License.WizardSetting wiz = License.WizardSetting.GetInstance();
                        License.LicenseStore.GetInstanse().lstLicense = License.WibuWrapper.GetLicenseAll(wiz.CmActFirmCd);

                        // インストールアプリ情報取得
                        setInstallData();
                        Classes.XmlDataStore.GetInstanse().loadData();
                        initFlexGrid();
                        setDspData();
                        setLoginNm(1);
                        setLoginNm(0);
                    }

                }
            }
            // Loads ESCON version info before the grid switches category.
            loadInfoES();

            pKbn = ProductKbn.ESCON;
            lnkbtnColor(pKbn);
            setFlexGrid((int)ProductKbn.ESCON, btnKbn);
        }

        #endregion

        #region "ボタンをクリック時のイベント"

        /// <summary>
        /// インストール済み
        /// </summary>
        private void c1BtnInstalled_Click(object sender, EventArgs e)
        {
            // Switching to installed mode resets the category to EXCEED, or to PRIME under
            // PRIME_ONLY.
            btnKbn = grid_btnkbn.INSTALLED_PRODUCT;

            if (ApiSetting.PRIME_ONLY == true)
            {
                pKbn = ProductKbn.PRIME;
            }
            else
            {
                pKbn = ProductKbn.EXCEED;
            }
            btnClickColor(btnKbn);
            lnkbtnColor(pKbn);

            // 有期ライセンスリンク非表示
            lnkRental.Visible = false;

            // インストールアプリ情報取得
            setInstallData();
            // The ini is re-read first, so the list includes programs installed since the last
            // refresh.
            setFlexGrid((int)pKbn, btnKbn);
        }

        /// <summary>
        /// 利用可能
        /// </summary>
        private void c1BtnUsable_Click(object sender, EventArgs e)
        {
            // Returning to usable mode shows the rental link again unless PRIME_ONLY is set.
            btnKbn = grid_btnkbn.USABLE_PRODUCT;

            // 有期ライセンスリンク表示
            if (ApiSetting.PRIME_ONLY == false)
            {
                lnkRental.Visible = true;
            }

            btnClickColor(btnKbn);

            if (ApiSetting.PRIME_ONLY == true)
            {
                pKbn = ProductKbn.PRIME;
            }
            else
            {
                pKbn = ProductKbn.EXCEED;
            }

            // setDspData recolours the links and rebuilds the grid for the reset category.
            setDspData();
        }


        /// <summary>
        /// ライセンスマネージャ
        /// </summary>
        private void c1BtnLicenseManager_Click(object sender, EventArgs e)
        {
            // Opens the license manager as a modal dialog.
            var frmLm = new LicenseManager.frmLicenseManager();
            frmLm.ShowDialog();
        }

        /// <summary>
        /// 種別ボタン背景色変更
        /// </summary>
        private void btnClickColor(grid_btnkbn kbn)
        {
            // The active mode button is HotPink and the other is RoyalBlue.
            switch (kbn)
            {
                case grid_btnkbn.USABLE_PRODUCT:
                    c1BtnUsable.BackColor = Color.HotPink;
                    c1BtnInstalled.BackColor = Color.RoyalBlue;
                    break;
                case grid_btnkbn.INSTALLED_PRODUCT:
                    c1BtnUsable.BackColor = Color.RoyalBlue;
                    c1BtnInstalled.BackColor = Color.HotPink;
                    break;
            }
        }


        /// <summary>
        /// [ライセンス解除]ボタン押下
        /// </summary>
        private void c1BtnDeActivate_Click(object sender, EventArgs e)
        {
            // Kept for the catch, which closes it if it was set.
            Process proc = null;
            try
            {
                // 選択行ごとに処理
                foreach (C1.Win.C1FlexGrid.Row row in fxgApps.Rows)
                {
                    // Each selected row is handled unless a check below returns early.
                    if (row.Selected)
                    {
                        var pdCd = fxgApps[row.Index, (int)grid_col.ProductCd].ToString();
                        var featureMap = fxgApps[row.Index, (int)grid_col.FeatureMap].ToString();
                        // The rental category can release only licenses with an expiry. Other
                        // categories can release only licenses without one. When the kind is
                        // missing, a message points the user to the other list.
                        if (pKbn == ProductKbn.RENTAL)
                        {
                            if (RentalLiceseCount(pdCd, UInt32.Parse(featureMap)) == 0)
                            {
                                MessageBox.Show("有期ライセンスで認証されていません。エクシードまたはプライムを選択しライセンス解除してください。", "ライセンス解除の確認", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                        }
                        else
                        {
                            if (EikyuLiceseCount(pdCd, UInt32.Parse(featureMap)) == 0)
                            {
                                MessageBox.Show("通常ライセンスで認証されていません。有期ライセンス製品を選択し、ライセンス解除してください。", "ライセンス解除の確認", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                        }

                        string strPkbn = "";

                        // Kind code for the dialog. Rental uses the item's ProductKbn2 (0 when the
                        // catalog section is missing), EXCEED and PRIME use 0 and 1, and ESCON
                        // uses 3 - 1 = 2.
                        if (pKbn == ProductKbn.RENTAL)
                        {
                            int pknub = 0;
                            strPkbn = pknub.ToString();
                            var apps_info = Classes.XmlDataStore.GetInstanse().all_data.Apps.Apps_Info.Find(obj => obj.ProductKbn == (int)pKbn);
                            if (apps_info != null)
                            {
                                pknub = apps_info.apps_detail.Find(obj => obj.ProductCd == pdCd && obj.FeatureMap == featureMap).ProductKbn2;
                                strPkbn = pknub.ToString();
                            }
                        }
                        else
                        {
                            int pknub = 0;
                            switch (pKbn)
                            {
                                case ProductKbn.EXCEED:
                                case ProductKbn.PRIME:
                                    pknub = (int)pKbn;
                                    strPkbn = pknub.ToString();
                                    break;
                                case ProductKbn.ESCON:
                                    pknub = (int)pKbn - 1;
                                    strPkbn = pknub.ToString();
                                    break;
                                default:
                                    break;
                            }
                        }

                        License.LicenseStore lic_store = License.LicenseStore.GetInstanse();
                        // A product with no license data is left silently.
                        if (lic_store.getLicenseData(pdCd, featureMap) == null)
                        {
                            return;
                        }

                        // Fixed at "0", so every dialog below gets false for its web flag.
                        string bShowWeb = "0";
                        switch (pKbn)
                        {
                            case ProductKbn.EXCEED:
                            case ProductKbn.PRIME:
                            case ProductKbn.ESCON:
                            case ProductKbn.RENTAL:
                                // ライセンス解除
                                Classes.LicenseSetting setting = Classes.Serializer.DeSerialize<Classes.LicenseSetting>("LicenseSetting");
                                int licenseKbn = 0;
                                // In usable mode the dialog is driven by the category alone.
                                // Rental passes true for both rental flags.
                                if (btnKbn == grid_btnkbn.USABLE_PRODUCT)
                                {
                                    if (setting != null)
                                    {
                                        licenseKbn = setting.LicenseKbn;
                                    }
                                    frmLoadingDialog actLoadingDialog = new frmLoadingDialog(pdCd, featureMap, strPkbn, bShowWeb == "1", "3", pKbn == ProductKbn.RENTAL, pKbn == ProductKbn.RENTAL, false, licenseKbn == 1);
                                    actLoadingDialog.ShowDialog();
                                }
                                else
                                {
                                    // In installed mode with both license kinds present,
                                    // frmSwitchEikyuRental lets the user choose. Yes releases the
                                    // non-expiring license and anything else releases the rental
                                    // one.
                                    if (IsExistRentalLicense(pdCd, UInt32.Parse(featureMap)) == true && IsExistEikyuLicense(pdCd, UInt32.Parse(featureMap)) == true)
                                    {
                                        frmSwitchEikyuRental eikyuRental = new frmSwitchEikyuRental(false);
                                        if (eikyuRental.ShowDialog() == DialogResult.Yes)
                                        {
                                            // 通常ライセンスで解除
                                            frmLoadingDialog actLoadingDialog = new frmLoadingDialog(pdCd, featureMap, strPkbn, bShowWeb == "1", "3", false, false, false, licenseKbn == 1);
                                            actLoadingDialog.ShowDialog();
                                        }
                                        else
                                        {
                                            // 有期ライセンスで解除
                                            frmLoadingDialog actLoadingDialog = new frmLoadingDialog(pdCd, featureMap, strPkbn, bShowWeb == "1", "3", true, true, false, licenseKbn == 1);
                                            actLoadingDialog.ShowDialog();
                                        }
                                    }
                                    else
                                    {
                                        // With only one kind present, that kind is released
                                        // without asking.
                                        if (IsExistEikyuLicense(pdCd, UInt32.Parse(featureMap)) == true)
                                        {
                                            // 通常ライセンスで解除
                                            frmLoadingDialog actLoadingDialog = new frmLoadingDialog(pdCd, featureMap, strPkbn, bShowWeb == "1", "3", false, false, false, licenseKbn == 1);
                                            actLoadingDialog.ShowDialog();
                                        }
                                        else
                                        {
                                            // 有期ライセンスで解除
                                            frmLoadingDialog actLoadingDialog = new frmLoadingDialog(pdCd, featureMap, strPkbn, bShowWeb == "1", "3", true, true, false, licenseKbn == 1);
                                            actLoadingDialog.ShowDialog();
                                        }
                                    }
                                }
                                break;
                            default:
                                frmLoadingDialog actLoadingDialog2 = new frmLoadingDialog(pdCd, featureMap, strPkbn, bShowWeb == "1", "3", false, false, false, false);
                                actLoadingDialog2.ShowDialog();
                                break;
                        }

                        // 利用登録済みライセンスを取得し、画面のライセンス認証済を更新
                        License.WizardSetting wiz = License.WizardSetting.GetInstance();
                        // Reloads licenses so the labels and buttons reflect the release.
                        License.LicenseStore.GetInstanse().lstLicense = License.WibuWrapper.GetLicenseAll(wiz.CmActFirmCd);

                        // Rebuilds the grid and buttons for the current category and mode.
                        setFlexGrid((int)pKbn, btnKbn);
                        setButton();
                    }
                }
            }
            catch
            {
                if (proc != null)
                    proc.Close();
            }
        }

        /// <summary>
        /// [ライセンス認証]ボタン押下
        /// </summary>
        private void c1BtnActivate_Click(object sender, EventArgs e)
        {
            // Kept for the catch, which closes it if it was set.
            Process proc = null;
            // The store whose license list is replaced after each activation.
            License.LicenseStore lic_store = License.LicenseStore.GetInstanse();
            try
            {
                // 選択行ごとに処理
                foreach (C1.Win.C1FlexGrid.Row row in fxgApps.Rows)
                {
                    // Each selected row is processed in turn.
                    if (row.Selected)
                    {
                        var productCd = fxgApps[row.Index, (int)grid_col.ProductCd].ToString();
                        var featureMap = fxgApps[row.Index, (int)grid_col.FeatureMap].ToString();

                        // ライセンス認証
                        string strPkbn = "";
                        // The same kind code mapping as in c1BtnDeActivate_Click.
                        if (pKbn == ProductKbn.RENTAL)
                        {
                            int pknub = 0;
                            strPkbn = pknub.ToString();
                            var apps_info = Classes.XmlDataStore.GetInstanse().all_data.Apps.Apps_Info.Find(obj => obj.ProductKbn == (int)pKbn);
                            if (apps_info != null)
                            {
                                pknub = apps_info.apps_detail.Find(obj => obj.ProductCd == productCd && obj.FeatureMap == featureMap).ProductKbn2;
                                strPkbn = pknub.ToString();
                            }
                        }
                        else
                        {
                            int pknub = 0;
                            switch (pKbn)
                            {
                                case ProductKbn.EXCEED:
                                case ProductKbn.PRIME:
                                    pknub = (int)pKbn;
                                    strPkbn = pknub.ToString();
                                    break;
                                case ProductKbn.ESCON:
                                    pknub = (int)pKbn - 1;
                                    strPkbn = pknub.ToString();
                                    break;
                                default:
                                    break;
                            }
                        }

                        string bShowWeb = "0";

                        switch (pKbn)
                        {
                            case ProductKbn.EXCEED:
                            case ProductKbn.PRIME:
                            case ProductKbn.ESCON:
                            case ProductKbn.RENTAL:
                                Classes.LicenseSetting setting = Classes.Serializer.DeSerialize<Classes.LicenseSetting>("LicenseSetting");
                                int licenseKbn = 0;
                                if (setting != null)
                                {
                                    licenseKbn = setting.LicenseKbn;
                                }

                                // In usable mode the category alone decides whether the dialog
                                // activates a rental license.
                                if (btnKbn == grid_btnkbn.USABLE_PRODUCT)
                                {
                                    frmLoadingDialog actLoadingDialog = new frmLoadingDialog(productCd, featureMap, strPkbn, bShowWeb == "1", "1", pKbn == ProductKbn.RENTAL, pKbn == ProductKbn.RENTAL, false, licenseKbn == 1);
                                    actLoadingDialog.ShowDialog();
                                }
                                else
                                {
                                    // チケット払出し
                                    bool isMac = false;
                                    // Kind sent in the collect request. ESCON sends its own code;
                                    // every other category sends 0.
                                    int kbn = 0;
                                    if (pKbn == ProductKbn.ESCON)
                                    {
                                        kbn = (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON;
                                    }

                                    License.CollectInfo cinfo = new License.CollectInfo("", productCd, UInt32.Parse(featureMap), 1, kbn);
                                    // Both kinds of ticket id are requested for this product, so
                                    // the user is asked only when both exist.
                                    License.BelratiaApiResult.ticketIdResult ticketId = License.BelratiaEcCubeApi.GetEcCubeApi().getTicketIdForCollect(new License.BelratiaApiRequest.getTicketIdParamForCollect(cinfo), "1", isMac);
                                    License.BelratiaApiResult.RentalTicketResult ticketIdFor60 = License.BelratiaEcCubeApi.GetEcCubeApi().getRentalTicketForCollect(new License.BelratiaApiRequest.getTicketIdParamForCollect(cinfo), isMac);


                                    bool isExitsEikyuTicket = false;
                                    // Entry i is treated as empty when only its "i+1:" or "0:"
                                    // prefix remains. For i = 0, "1:" counts as empty and "1:ABC"
                                    // counts as a ticket.
                                    for (int i = 0; i < ticketId.ticketId.Length; i++)
                                    {
                                        var strTeiket = ticketId.ticketId[i];
                                        if (strTeiket.Replace((i + 1).ToString() + ":", "").Replace("0:", "") != "")
                                        {
                                            isExitsEikyuTicket = true;
                                            break;
                                        }
                                    }

                                    // True when any rental ticket id is non-empty.
                                    bool isExitsis60Ticket = false;
                                    if (ticketIdFor60 != null)
                                    {
                                        foreach (string strTeiket in ticketIdFor60.ticketId)
                                        {
                                            isExitsis60Ticket = strTeiket != "" && strTeiket != null;
                                            if (isExitsis60Ticket == true)
                                            {
                                                break;
                                            }
                                        }
                                        // The first flag now means both kinds exist. When the
                                        // rental query returned null, the first flag is kept
                                        // unchanged.
                                        isExitsEikyuTicket = isExitsEikyuTicket && isExitsis60Ticket;
                                    }

                                    // With both kinds available, the user chooses; Yes activates
                                    // the non-expiring license.
                                    if (isExitsEikyuTicket)
                                    {
                                        frmSwitchEikyuRental eikyuRental = new frmSwitchEikyuRental(true);
                                        if (eikyuRental.ShowDialog() == DialogResult.Yes)
                                        {
                                            // 通常ライセンスで認証
                                            frmLoadingDialog actLoadingDialog = new frmLoadingDialog(productCd, featureMap, strPkbn, bShowWeb == "1", "1", false, false, false, licenseKbn == 1);
                                            actLoadingDialog.ShowDialog();
                                        }
                                        else
                                        {
                                            // 有期ライセンスで認証
                                            frmLoadingDialog actLoadingDialog = new frmLoadingDialog(productCd, featureMap, strPkbn, bShowWeb == "1", "1", true, true, false, licenseKbn == 1);
                                            actLoadingDialog.ShowDialog();
                                        }
                                    }
                                    else
                                    {
                                        // With only a rental ticket, the rental license is
                                        // activated without asking. Otherwise the non-expiring one
                                        // is activated.
                                        if (isExitsis60Ticket)
                                        {
                                            // 有期ライセンスで認証
                                            frmLoadingDialog actLoadingDialog = new frmLoadingDialog(productCd, featureMap, strPkbn, bShowWeb == "1", "1", true, true, false, licenseKbn == 1);
                                            actLoadingDialog.ShowDialog();
                                        }
                                        else
                                        {
                                            // 通常ライセンスで認証
                                            frmLoadingDialog actLoadingDialog = new frmLoadingDialog(productCd, featureMap, strPkbn, bShowWeb == "1", "1", false, false, false, licenseKbn == 1);
                                            actLoadingDialog.ShowDialog();
                                        }
                                    }
                                }
                                break;
                            default:
                                License.LicenseData licenseData = null;
                                if (pKbn == ProductKbn.RENTAL)
                                {
                                    licenseData = getRentalLicense(fxgApps[row.Index, (int)grid_col.ProductCd].ToString(), UInt32.Parse(fxgApps[row.Index, (int)grid_col.FeatureMap].ToString()));
                                }

                                frmLoadingDialog actLoadingDialog2 = new frmLoadingDialog(productCd, featureMap, strPkbn, bShowWeb == "1", "1", pKbn == ProductKbn.RENTAL, (licenseData != null), false, false);
                                actLoadingDialog2.ShowDialog();
                                break;
                        }
                        // 利用登録済みライセンスを取得し、画面のライセンス認証済を更新
                        License.WizardSetting wiz = License.WizardSetting.GetInstance();
                        // Reloads licenses so the new activation appears in labels and buttons.
                        lic_store.lstLicense = License.WibuWrapper.GetLicenseAll(wiz.CmActFirmCd);

                        // Rebuilds the grid and buttons after the activation.
                        setFlexGrid((int)pKbn, btnKbn);
                        setButton();
                    }
                }
            }
            catch
            {
                if (proc != null)
                    proc.Close();
            }
        }

        /// <summary>
        /// [インストール]ボタン押下
        /// </summary>
        private void c1BtnInstall_Click(object sender, EventArgs e)
        {
            doInstall();
        }

        private void doInstall(bool upgrade = false)
        {
            // Kept outside the loop so the catch can close the installer process.
            Process proc = new Process();
            try
            {
                // 各アプリの実行パス取得
                foreach (C1.Win.C1FlexGrid.Row row in fxgApps.Rows)
                {
                    // Only the first selected row is installed. The break below ends the loop.
                    if (row.Selected)
                    {
                        // アプリパス
                        string appUrl = "";
                        // The installer URL comes from the row's hidden column, so the row must
                        // have been painted.
                        appUrl = fxgApps[row.Index, (int)grid_col.NewInstallerUrl].ToString();

                        frmDownLoad frm = new frmDownLoad();

                        XmlClasses.AppsItem appsItem = Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppsItem((int)pKbn,
                            fxgApps[row.Index, (int)grid_col.ProductCd].ToString(),
                            fxgApps[row.Index, (int)grid_col.FeatureMap].ToString());

                        // 旧バージョンがインストール済みの場合は、アンインストールを促す
                        if (pKbn == ProductKbn.PRIME)
                        {
                            var datas = getIndatallAppDataByProductCd((int)pKbn, appsItem.ProductCd);
                            if (datas.Count > 0)
                            {
                                for (int i = 0; i < datas.Count; i++)
                                {
                                    if (datas[i].FeatureMap != appsItem.FeatureMap)
                                    {
                                        MessageBox.Show(Properties.Resources.RES_OLDVER_UNINSTALL_MSG, Properties.Resources.RES_OLDVER_UNINSTALL_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }
                        }

                        // The downloaded file keeps the installer name from the catalog item.
                        string appName = appsItem.IntallerExeName;


                        // A saved FolderInfo supplies the download folder. Without it the system
                        // temp folder is used.
                        FolderInfo DLData = Classes.Serializer.DeSerialize<FolderInfo>("FolderInfo");
                        int prdKbn = 0;
                        // Kind passed to the download form: the ESCON code, the item's ProductKbn2
                        // for rental, and 0 otherwise.
                        if (pKbn == ProductKbn.ESCON)
                        {
                            prdKbn = (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_ESCON;
                        }
                        else if (pKbn == ProductKbn.RENTAL)
                        {
                            prdKbn = 0;
                            // 選択アプリのインストールアプリ情報
                            var pCd = fxgApps[row.Index, (int)grid_col.ProductCd].ToString();
                            var fCd = fxgApps[row.Index, (int)grid_col.FeatureMap].ToString();
                            var apps_info = Classes.XmlDataStore.GetInstanse().all_data.Apps.Apps_Info.Find(obj => obj.ProductKbn == (int)pKbn);
                            if (apps_info != null)
                            {
                                prdKbn = apps_info.apps_detail.Find(obj => obj.ProductCd == pCd && obj.FeatureMap == fCd).ProductKbn2;
                            }
                        }

                        // The download target uses the same folder rule as the launch path below.
                        if (DLData == null)
                        {
                            frm.StartDownLoad(new Uri(appUrl), Path.GetTempPath() + appName, prdKbn);
                        }
                        else
                        {
                            frm.StartDownLoad(new Uri(appUrl), DLData.DownLoadPath + @"\" + appName, prdKbn);
                        }
                        // フォームの表示
                        frm.ShowDialog();

                        //実行ファイル起動
                        if (DLData == null)
                        {
                            proc.StartInfo.FileName = Path.GetTempPath() + @"\" + appName;
                        }
                        else
                        {
                            proc.StartInfo.FileName = DLData.DownLoadPath + @"\" + appName;
                        }

                        // The installer runs elevated, and the call waits for it to exit before
                        // the lists are refreshed.
                        proc.StartInfo.Verb = "RunAs";
                        proc.Start();
                        proc.WaitForExit();
                        proc.Close();
                        

                        // 利用登録済みライセンスを取得し、画面のライセンス認証済を更新
                        License.WizardSetting wiz = License.WizardSetting.GetInstance();
                        // After the install, licenses, install data, grid and buttons are all
                        // reloaded.
                        License.LicenseStore.GetInstanse().lstLicense = License.WibuWrapper.GetLicenseAll(wiz.CmActFirmCd);

                        // インストールアプリ情報取得
                        setInstallData();
                        setFlexGrid((int)pKbn, btnKbn);
                        setButton();
                        // Only the first selected row is installed.
                        break;
                    }
                }
            }
            catch
            {
                // Errors end the install without a refresh.
                if (proc != null)
                    proc.Close();
            }
        }
        private void pictAdvatise_Click_1(object sender, EventArgs e)
        {
 
        }

        /// <summary>
        /// The selected category link is HotPink and the other three are blue.
        /// </summary>
        private void lnkbtnColor(ProductKbn lnkKbn)
        {
            switch (lnkKbn)
            {
                case ProductKbn.EXCEED:
                    lnkExceed.LinkColor = System.Drawing.Color.HotPink;
                    lnkPrim.LinkColor = System.Drawing.Color.Blue;
                    lnkRental.LinkColor = System.Drawing.Color.Blue;
                    lnkEscon.LinkColor = System.Drawing.Color.Blue;
                    break;
                case ProductKbn.PRIME:
                    lnkExceed.LinkColor = System.Drawing.Color.Blue;
                    lnkPrim.LinkColor = System.Drawing.Color.HotPink;
                    lnkRental.LinkColor = System.Drawing.Color.Blue;
                    lnkEscon.LinkColor = System.Drawing.Color.Blue;
                    break;
                case ProductKbn.RENTAL:
                    lnkExceed.LinkColor = System.Drawing.Color.Blue;
                    lnkPrim.LinkColor = System.Drawing.Color.Blue;
                    lnkRental.LinkColor = System.Drawing.Color.HotPink;
                    lnkEscon.LinkColor = System.Drawing.Color.Blue;
                    break;
                case ProductKbn.ESCON:
                    lnkExceed.LinkColor = System.Drawing.Color.Blue;
                    lnkPrim.LinkColor = System.Drawing.Color.Blue;
                    lnkRental.LinkColor = System.Drawing.Color.Blue;
                    lnkEscon.LinkColor = System.Drawing.Color.HotPink;

                    break;
            }
        }

        /// <summary>
        /// Full refresh in dependency order: licenses, install data, catalog, version infos, grid,
        /// RunAs list, then display. Any error is ignored.
        /// </summary>
        private void lnkUpdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // ライセンスストア取得
            try
            {
                // 利用登録済みライセンスを取得し、画面のライセンス認証済を更新
                License.WizardSetting wiz = License.WizardSetting.GetInstance();
                License.LicenseStore.GetInstanse().lstLicense = License.WibuWrapper.GetLicenseAll(wiz.CmActFirmCd);

                // インストールアプリ情報取得
                setInstallData();
                // 起動APIを実行
                Classes.XmlDataStore.GetInstanse().loadData();
                loadInfoEX();
                loadInfoPM();
                loadInfoES();
                initFlexGrid();
                readRunAsXml();
                setDspData();
            }
            catch { }
        }

        #endregion

        /// <summary>
        /// Loading starts once the form has been shown.
        /// </summary>
        private void frmApps_Shown(object sender, EventArgs e)
        {
            //初期起動設定
            loadApps();
        }

        #region "有期ライセンス製品・インストール済みエクシード製品ダブルクリック時のイベント"

        /// <summary>
        /// 有期ライセンス有効期限リストダブルクリック時・インストール済みエクシードダブルクリック
        /// </summary>
        private void fxgApps_DoubleClick(object sender, EventArgs e)
        {
            // LicenseKbn 1 enables the expiry list, since labels then show counts instead of
            // dates.
            Classes.LicenseSetting setting = Classes.Serializer.DeSerialize<Classes.LicenseSetting>("LicenseSetting");
            int licenseKbn = 0;
            if (setting != null)
            {
                licenseKbn = setting.LicenseKbn;
            }

            // Installed EXCEED rows resolve the product through the hidden cells and installData
            // instead of the catalog.
            bool isMultiTicket = btnKbn == grid_btnkbn.INSTALLED_PRODUCT && pKbn == ProductKbn.EXCEED && licenseKbn == 1;

            string productNM = "";
            string ProductCd = "";
            string featureMap = "";
            // Only the rental category or installed EXCEED with LicenseKbn 1 reacts to a
            // double-click.
            if (pKbn == ProductKbn.RENTAL && licenseKbn == 1 || isMultiTicket)
            {
                // 選択行
                int selRow = fxgApps.Row;
                if (!isMultiTicket)
                {
                    // Rental rows are resolved through the catalog in ProductKbn2 order, matching
                    // the order owner-draw painted.
                    var data = Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppInfo((int)pKbn).apps_detail;
                    if (pKbn == ProductKbn.RENTAL)
                        data = data.OrderBy(x => x.ProductKbn2).ToList();
                    // 選択製品データ取得
                    XmlClasses.AppsItem appsItem = data[selRow];
                    productNM = appsItem.ProductName;
                    ProductCd = appsItem.ProductCd;
                    featureMap = appsItem.FeatureMap;
                }
                else
                {
                    ProductCd = fxgApps[selRow, (int)grid_col.ProductCd].ToString();
                    featureMap = fxgApps[selRow, (int)grid_col.FeatureMap].ToString();
                    // First install entry with these keys. Its name titles the expiry list.
                    var install = installData.Find(obj => obj.ProductCd == ProductCd && obj.FeatureMap == featureMap);
                    if (install != null)
                    {
                        productNM = install.ProductName;
                        ProductCd = install.ProductCd;
                        featureMap = install.FeatureMap;
                    }
                    else
                    {
                        // No install entry found: the keys are cleared.
                        ProductCd = "";
                        featureMap = "";
                    }
                }
                // Only licenses with an ExpiredDate count. The list opens only when one or more
                // exist.
                var datas = License.LicenseStore.GetInstanse().lstLicense.FindAll(obj => obj.ProductCd == ProductCd && obj.FeatureMap == UInt32.Parse(featureMap) && obj.ExpiredDate != "");
                if (datas.Count > 0)
                {
                    // 有期ライセンス有効期限画面を開く
                    frmTimeLimitList frmLimit = new frmTimeLimitList(productNM, ProductCd, UInt32.Parse(featureMap));
                    frmLimit.ShowDialog();
                }
            }
        }

        #endregion

        /// <summary>
        /// 広告表示/非表示制御リンク
        /// </summary>
        private void lnkOpenAd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link text tells whether the panel is currently shown. The click toggles it and
            // records the new state.
            bool bMode = false;
            if (lnkOpenAd.Text == "広告を表示する")
            {
                bMode = true;
                // Opening also changes the link text to the hide caption, so the next click closes
                // it.
                controlAdPanel(ad_ctrl.OPEN);
            }
            else
            {
                controlAdPanel(ad_ctrl.CLOSE);
            }

            // ローカルに記録された広告設定を取得
            Classes.LicenseSetting setting = Classes.Serializer.DeSerialize<Classes.LicenseSetting>("LicenseSetting");
            // 保存設定がないとき
            if (setting == null)
            {
                // 新規に設定作成
                setting = new Classes.LicenseSetting(bMode);
            }

            // 広告表示状態を設定
            setting.AdOpenStatus = bMode;

            // 保存する
            Classes.Serializer.serialize(setting, false);
        }

        /// <summary>
        /// Toggling the filter rebuilds the grid from the full or the filtered list.
        /// </summary>
        private void chkActivateProduct_Click(object sender, EventArgs e)
        {
            setFlexGrid((int)pKbn, btnKbn);
        }
        /// <summary>
        /// Values double as the product kind passed to GetAppInfo and GetAppsItem. Install data
        /// number ESCON as 2, hence the shift in getInstallApps.
        /// </summary>
        private enum ProductKbn
        {
            EXCEED = 0,
            PRIME = 1,
            RENTAL = 2,
            ESCON = 3
        }
        /// <summary>
        /// CLOSE and HIDDEN both collapse the ad pane; only CLOSE leaves the toggle link visible.
        /// </summary>
        private void controlAdPanel(ad_ctrl status)
        {
            switch (status)
            {
                // Collapsed, with the link offering to show the ad.
                case ad_ctrl.CLOSE:
                    spContainer.Panel1Collapsed = true;
                    lnkOpenAd.Visible = true;
                    lnkOpenAd.Text = "広告を表示する";
                    break;
                // Expanded, with the link offering to hide the ad.
                case ad_ctrl.OPEN:
                    spContainer.Panel1Collapsed = false;
                    lnkOpenAd.Visible = true;
                    lnkOpenAd.Text = "広告を表示しない";
                    break;
                // Collapsed with the link hidden, so the user cannot reopen a panel that cannot
                // load.
                case ad_ctrl.HIDDEN:
                    spContainer.Panel1Collapsed = true;
                    lnkOpenAd.Visible = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// グリッド上でマウスが動いた場合、フォーカスを設定する
        /// </summary>
        private void fxgApps_MouseMove(object sender, MouseEventArgs e)
        {
            // Gives the grid focus whenever the pointer moves over it.
            if (!fxgApps.Focused)
            {
                fxgApps.Focus();
            }
        }

        /// <summary>
        /// 広告(WebBrowser)の新規ウィンドウは既定のブラウザで開く
        /// </summary>
        private void web_ad_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // For the WebBrowser control, the status text is taken as the target of the new
            // window.
            string url = ((WebBrowser)sender).StatusText;
            if (!String.IsNullOrEmpty(url))
            {
                // Only absolute http or https targets go to the default browser. Other new windows
                // are cancelled without opening anything.
                if (IsWebUrl(url))
                {
                    Process.Start(url);
                }
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 広告(WebBrowser)の広告URL以外への遷移は既定のブラウザで開く
        /// </summary>
        private void web_ad_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Any navigation to a URL other than the ad URL is cancelled. http or https targets
            // are opened in the default browser.
            string url = e.Url.ToString();
            // With no ad URL configured, nothing is intercepted, so the local default ad page can
            // navigate freely.
            if (!String.IsNullOrEmpty(url) && Classes.XmlDataStore.GetInstanse().all_data.basic.adUrl != "" && Classes.XmlDataStore.GetInstanse().all_data.basic.adUrl != url)
            {
                if (IsWebUrl(url))
                {
                    Process.Start(url);
                }
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 広告(WebView2)の新規ウィンドウは既定のブラウザで開く
        /// </summary>
        private void webview_ad_NewWindow(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NewWindowRequestedEventArgs e)
        {
            // The WebView2 status bar text is taken as the target of the requested window.
            string url = ((Microsoft.Web.WebView2.Core.CoreWebView2)sender).StatusBarText;
            if (!String.IsNullOrEmpty(url))
            {
                if (IsWebUrl(url))
                {
                    Process.Start(url);
                }
                // Handled stops WebView2 from opening its own window. An empty status text leaves
                // the request unhandled.
                e.Handled = true;
            }
        }

        /// <summary>
        /// 広告(WebView2)の広告URL以外への遷移は既定のブラウザで開く
        /// </summary>
        private void webview_ad_Navigation(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs e)
        {
            // The initial Navigate to the ad URL passes because it equals adUrl exactly. Any other
            // URL is sent to the default browser and cancelled.
            string url = e.Uri.ToString();
            // An empty adUrl, as with the local default ad, lets every navigation stay inside the
            // view.
            if (Classes.XmlDataStore.GetInstanse().all_data.basic.adUrl != "" && Classes.XmlDataStore.GetInstanse().all_data.basic.adUrl != url)
            {
                if (IsWebUrl(url))
                {
                    Process.Start(url);
                }
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 既定のブラウザで開けるhttp/httpsのURLか判定
        /// </summary>
        private static bool IsWebUrl(string url)
        {
            // True only for absolute http or https URLs, so file, javascript and relative targets
            // are never passed to the shell.
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Display state of the ad pane, applied by controlAdPanel.
        /// </summary>
        private enum ad_ctrl
        {
            CLOSE = 0,
            OPEN = 1,
            HIDDEN = 2
        }
        /// <summary>
        /// Which list the grid shows. USABLE_PRODUCT is the catalog and INSTALLED_PRODUCT is the
        /// MenuLauncher.ini entries.
        /// </summary>
        private enum grid_btnkbn
        {
            /// <summary>
            /// 利用可能な製品
            /// </summary>
            USABLE_PRODUCT = 0,
            /// <summary>
            /// インストール済み製品
            /// </summary>
            INSTALLED_PRODUCT = 1
        }
        /// <summary>
        /// Grid column indices. 1 to 4 are painted, and 5 to 13 hold the per-row keys written by
        /// owner-draw. Column 0 is not named.
        /// </summary>
        private enum grid_col
        {
            /// <summary>
            /// 製品名
            /// </summary>
            ProductName = 1,
            /// <summary>
            /// 変更履歴
            /// </summary>
            HenkoRireki = 2,
            /// <summary>
            /// Q&A
            /// </summary>
            Faq = 3,
            /// <summary>
            /// マニュアル
            /// </summary>
            Manual = 4,
            /// <summary>
            /// 製品をマークカスタマイズ対応のキー
            /// </summary>
            ItemIdentification = 5,
            /// <summary>
            /// 製品ライセンスキー
            /// </summary>
            ProductCd = 6,
            /// <summary>
            /// ライセンスキー
            /// </summary>
            FeatureMap = 7,
            /// <summary>
            /// ライセンス認証場所
            /// </summary>
            ActivateFlg = 8,
            /// <summary>
            /// インストール先
            /// </summary>
            UpdatableFlg = 9,
            /// <summary>
            /// 新しいインストーラのURL
            /// </summary>
            NewInstallerUrl = 10,
            /// <summary>
            /// 購入者URL
            /// </summary>
            UpdatePurchaseUrl = 11,
            /// <summary>
            /// サブスクリプション期限切れフラグ
            /// </summary>
            SubscriptionExpiredFlg = 12,
            /// <summary>
            /// 実行ファイル番号
            /// </summary>
            EXE_NO = 13
        }

        /// <summary>
        /// kbn is the install entry's ProductKbn. 1 (PRIME) and 2 (kbn + 1 = 3, ESCON) can always
        /// be opened.
        /// </summary>
        private bool chkOpenProduct(int kbn, string productCd, string featureMap)
        {
            if ((kbn == (int)ProductKbn.PRIME) || (kbn + 1 == (int)ProductKbn.ESCON))
            {
                return true;
            }
            else
            {
                bool retAns = false;
                // FeatureMap 4 gives major version 2, which is matched against the version info
                // entries.
                int majerver = (int)(Math.Log(Double.Parse(featureMap), 2));
                var verInfo = Classes.XmlDataStore.GetInstanse().VerInfoXml.selectItemByProductCd(productCd);
                if (verInfo != null)
                {
                    // Codes and majors are compared as numbers. An entry with option 1 blocks
                    // opening.
                    var data = verInfo.magor_item.Find(obj => int.Parse(obj.productcd) == int.Parse(productCd) && int.Parse(obj.Major) == majerver);
                    if (data != null)
                    {
                        retAns = data.option != 1;
                    }
                }
                else
                {
                    // Without version info, only catalog items whose OptionalProduct is "0" can be
                    // opened.
                    var d = Classes.XmlDataStore.GetInstanse().all_data.Apps.GetAppsItem((int)pKbn, productCd, featureMap);
                    if (d != null)
                    {
                        retAns = d.OptionalProduct == "0";
                    }
                }
                // False when neither source has a match.
                return retAns;
            }
        }

        /// <summary>
        /// The local XML is updated first, so the RunAs list loaded after it is the latest.
        /// </summary>
        private void readRunAsXml()
        {
            //RunAs設定ファイルのパス
            var path = Classes.RegInfo.getInsatllPath() + "AppExeRunAsXml.xml";
            //ローカルに既にあったXMLを上書きする。そして、最新に保つ
            updAppRunAsXML();
            // If the file is missing, AppRunAsList keeps its previous value, null on first load.
            if (File.Exists(path))
            {
                AppRunAsList = new XmlClasses.AppExeRunAsXml();
                // Replaces the empty instance with one read from the XML in the install folder.
                AppRunAsList = AppRunAsList.generateClass<XmlClasses.AppExeRunAsXml>(Classes.RegInfo.getInsatllPath(), "AppExeRunAsXml.xml");
            }
        }

        /// <summary>
        /// RunAs設定XMLのアップデート
        /// </summary>
        private void updAppRunAsXML()
        {
            try
            {
                string localVmXmlPath = "AppExeRunAsXml.xml";
                // For a missing file, GetLastWriteTime returns a fixed earliest time instead of
                // throwing, so UpdateXml sees the file as old.
                DateTime dt = File.GetLastWriteTime(Classes.RegInfo.getInsatllPath() + localVmXmlPath);
                XmlClasses.AppExeRunAsXml checkObj = new XmlClasses.AppExeRunAsXml();
                // A non-null reader means newer content is available. It is written over the local
                // file in Shift_JIS.
                var reader = checkObj.UpdateXml(localVmXmlPath, dt);
                if (reader != null)
                {
                    string strMsg = "";
                    // A failed write is only logged. readRunAsXml then loads whatever file is on
                    // disk.
                    if (!checkObj.generateXml<XmlClasses.AppExeRunAsXml>(reader, Classes.RegInfo.getInsatllPath(), localVmXmlPath, System.Text.Encoding.GetEncoding("shift_jis"), out strMsg))
                    {
                        var str = new System.Text.StringBuilder();
                        str.Append("AppExeRunAsXMLの書き込み失敗");
                        str.Append("message：" + strMsg);
                        LogManager.Write(str.ToString(), "");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failed update never stops loading.
                var str = new System.Text.StringBuilder();
                str.Append("依存関係XMLの書き込み失敗");
                str.Append("message：" + ex.Message);
                LogManager.Write(str.ToString(), "");
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Opens the bulk release dialog, the same one as c1BtnAllDeActivate.
            frmAllDeActivate frm = new frmAllDeActivate();
            frm.ShowDialog();
        }

        private void btnActivateAll_Click(object sender, EventArgs e)
        {
            
            // Opens the bulk activation dialog, the same one as c1BtnAllActivate.
            frmAllActivate frm = new frmAllActivate();
            frm.ShowDialog();
            
        }

        private void c1BtnAllActivate_Click(object sender, EventArgs e)
        {
            // Modal bulk activation.
            frmAllActivate frm = new frmAllActivate();
            frm.ShowDialog();
        }

        private void c1BtnAllDeActivate_Click(object sender, EventArgs e)
        {
            // Modal bulk release.
            frmAllDeActivate frm = new frmAllDeActivate();
            frm.ShowDialog();
        }
    }
}
