/*
 * Checks a license from the command line and reports the result through the process exit code.
 * Main parses the product kind, product code, feature bitmap and check kind into CheckerSetting's
 * static properties. It then creates the internet and license-API singletons and checks
 * connectivity and a stored token. With a valid token, onLineLicenseCheck runs the selected online
 * check and exits with the product code plus 10, 20 or 99. For CHECK_LICENSE_USE, a login dialog
 * is shown again until login succeeds and the token checks out. A wrong argument count, no
 * connection, a cancelled login or a token failure for other check kinds exits with -1.
 */
using System;
using License;
using DorriLor.Classes;
using Internet;
using System.Windows.Forms;
using System.Web;


namespace DorriLor
{
    /// <summary>
    /// ライセンス認証チェック
    /// </summary>
    static class Program
    {
        /// <summary>
        /// STAThread is needed because the login path shows a Windows Forms dialog.
        /// GetCommandLineArgs puts the executable path at index 0, so five entries mean four
        /// parameters and six add a mode flag. With five entries, TEST_MODE keeps its default of
        /// false. With six, it is true only when the last parameter is exactly SOGOTEST, compared
        /// case-sensitively.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // パラメタ取得
            String[] arguments = Environment.GetCommandLineArgs();

            // パラメタチェック
            if ((arguments.Length == 6) || (arguments.Length == 5))
            {
                // テストモード設定
                if (arguments.Length == 6)
                {
                    // テストモードフラグ
                    CheckerSetting.TEST_MODE = (arguments[5] == CheckerSetting.modeKbn.SOGOTEST.ToString());
                }

                // arguments[1] must name a productKbn member, ignoring case, or be a number. For
                // example, "prime" gives PRIME, whose value 1 is later sent as the product kind in
                // each API request. Text that matches nothing makes Enum.Parse throw, and nothing
                // here catches it.
                CheckerSetting.PrductKbn = (CheckerSetting.productKbn)Enum.Parse(typeof(CheckerSetting.productKbn), arguments[1], true);
                // The product code stays a string. RetCodeGenerator later parses it as an int to
                // offset every result exit code: "500" with offset 10 exits with 510. If it is not
                // an integer, each of those exit codes becomes -1, the same as an argument or
                // connection failure.
                CheckerSetting.ProductCd = arguments[2];
                // This must be a non-negative decimal that fits in uint, or uint.Parse throws. The
                // value is passed unchanged into the license check request.
                CheckerSetting.FeatureMap = uint.Parse(arguments[3]);
                // chkKbn decides both the login-retry path in Main and the branch taken in
                // onLineLicenseCheck. Enum.Parse also accepts numbers outside 1–3. The switch
                // there then matches no case, and the process ends through Main's return instead
                // of a result code.
                CheckerSetting.chkKbn = (CheckerSetting.checkKbn)Enum.Parse(typeof(CheckerSetting.checkKbn), arguments[4],true);
            }
            else
            {
                // リターンコード
                Environment.Exit(-1);
            }

            // 認証モード設定
            CheckerSetting.Offline = false;

            // 初期設定ロード
            License.WizardSetting setting = License.WizardSetting.GenerateInstance("0", "0", "0", "", "1", "", (CheckerSetting.TEST_MODE ? "1" : "0"), false, false, false,false);

            // インターネットの設定
            Internet.InternetSetting internetSetting = null;

            // テストモード以外の場合
            if (!CheckerSetting.TEST_MODE)
            {
                // Both branches pass the checker URL and registry path from WizardSetting with a
                // 3000 value; the test-mode branch differs only in its last two strings. This
                // setting must exist before InternetManger.GenerateInstance. Both singletons must
                // be created before any GetInstance or GetEcCubeApi call below.
                internetSetting = new Internet.InternetSetting(setting.UrlCheck, 3000, "", "", setting.RegPath, "", "");
            }
            else
            {
                // プロキシ設定
                internetSetting = new Internet.InternetSetting(setting.UrlCheck, 3000, "", "", setting.RegPath, "dorbebex", "net" );
            }

            // インスタンスの生成
            Internet.InternetManger.GenerateInstance(internetSetting);

            // インスタンスの生成
            License.BelratiaEcCubeApi.GenerateEcCubeApi(setting.UrlEcCubeServer);

            // オンライン認証の場合
            if (!CheckerSetting.Offline)
            {
                // インターネットに接続されているか
                if (Internet.InternetManger.GetInstance().IsInterNetConnection)
                {
                    // リクエストトークン
                    License.BelratiaApiRequest.checkTokenParam reqToken = new License.BelratiaApiRequest.checkTokenParam("1", (int)CheckerSetting.PrductKbn);

                    // リクエスト
                    bool result = License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(reqToken);

                    // トークンが同じ場合
                    if (result)
                    {
                        // オンラインライセンスチェック
                        // オンライン認証処理
                        onLineLicenseCheck();

                        // リターンコード
                        return;
                    }
                    else
                    {
                        // ライセンスチェック
                        if (CheckerSetting.chkKbn == CheckerSetting.checkKbn.CHECK_LICENSE_USE)
                        {
                            // ログイン成功フラグ
                            bool isLogin = false;

                            // ログイン成功するまで繰り返す
                            do
                            {
                                // ダイアログ
                                License.frmLogin f = new License.frmLogin();

                                // ログイン
                                DialogResult res = f.ShowDialog();
              
                                // リターンコード                    
                                String dialogResultName = Enum.GetName(typeof(DialogResult), res);
              
                                // ログイン成功
                                if (dialogResultName.Equals("OK"))
                                {
                                    // リクエストトークン
                                    License.BelratiaApiRequest.checkTokenParam reqToken2 = new License.BelratiaApiRequest.checkTokenParam("1", (int)CheckerSetting.PrductKbn);

                                    // リクエスト
                                    bool tokenValid = License.BelratiaEcCubeApi.GetEcCubeApi().chkToken(reqToken2);

                                    // トークンが同じ場合
                                    if (tokenValid)
                                    {                               
                                        // ログイン成功フラグ
                                        isLogin = true;

                                        // オンライン認証処理
                                        onLineLicenseCheck();
                                    }
                                }
                                else if (dialogResultName.Equals("Cancel"))
                                {
                                    // リターンコード
                                    Environment.Exit(-1);
                                }
                                else
                                {
                                    // リターンコード
                                    Environment.Exit(-1);
                                }
                            } while (isLogin == false);
                        }
                        else
                        {
                            // リターンコード
                            Environment.Exit(-1);
                        }
                    }
                }
                else
                {
                    // リターンコード
                    Environment.Exit(-1);
                }
            }
        }

        /// <summary>
        /// オンラインライセンスチェック
        /// </summary>
        private static void onLineLicenseCheck()
        {
            // コントロールコードジェネレーター
            RetCodeGenerator retCodeGenrator = new RetCodeGenerator();

            // EcCubeApi
            License.BelratiaEcCubeApi ecApi = License.BelratiaEcCubeApi.GetEcCubeApi();

            // CheckBox
            bool logout = false;

            // Each case ends the process through Environment.Exit, so control only reaches a break
            // if Exit does not end the process. Any exception raised while building a request or
            // calling the API goes to the catch, which exits with the product code plus 99.
            try
            {
                // チェック区分
                switch (CheckerSetting.chkKbn)
                {
                    // ライセンスチェック
                    case CheckerSetting.checkKbn.CHECK_LICENSE:

                        // ライセンスチェックパラメタ
                        License.BelratiaApiRequest.checkLicenseParam licenseParam = new License.BelratiaApiRequest.checkLicenseParam(CheckerSetting.ProductCd, CheckerSetting.FeatureMap, (int)CheckerSetting.PrductKbn);

                        // ライセンスチェック
                        License.BelratiaApiResult.checkLicenseResult licenseResult = ecApi.checkLicnese(licenseParam, logout);

                        // レスポンスがnullでない場合
                        if (licenseResult != null)
                        {
                            // ライセンスあり
                            if (licenseResult.License == 1)
                            {
                                // リターンコード（ライセンスチェックOK）
                                Environment.Exit(retCodeGenrator.generateCode(CheckerSetting.ProductCd, 10));
                            }
                            // ライセンスなし
                            else
                            {
                                // リターンコード（ライセンスチェックNG）
                                Environment.Exit(retCodeGenrator.generateCode(CheckerSetting.ProductCd, 20));
                            }
                        }
                        else
                        {
                            // リターンコード（ライセンスチェックNG）
                            Environment.Exit(retCodeGenrator.generateCode(CheckerSetting.ProductCd, 20));
                        }       
                        // License == 1 gives the product code plus 10. Any other value, or a null
                        // result, gives plus 20: product code 500 exits with 510 or 520.
                        break;

                    // ライセンスチェック（利用停止チェック）
                    case CheckerSetting.checkKbn.CHECK_LICENSE_USE:

                        // ライセンスチェックパラメタ
                        License.BelratiaApiRequest.checkLicenseParam licenseUseParam = new License.BelratiaApiRequest.checkLicenseParam(CheckerSetting.ProductCd, CheckerSetting.FeatureMap, (int)CheckerSetting.PrductKbn);

                        // ライセンスチェック
                        License.BelratiaApiResult.checkLicenseResult licenseUseResult = ecApi.checkLicnese(licenseUseParam, logout);

                        // レスポンスがnullでない場合
                        if (licenseUseResult != null)
                        {
                            // ライセンスあり
                            if (licenseUseResult.NotUse == 0)
                            {
                                // リターンコード（ライセンスチェックOK）
                                Environment.Exit(retCodeGenrator.generateCode(CheckerSetting.ProductCd, 20));
                            }
                            // ライセンスなし
                            else
                            {
                                // リターンコード（ライセンスチェックNG）
                                Environment.Exit(retCodeGenrator.generateCode(CheckerSetting.ProductCd, 10));
                            }
                        }
                        else
                        {
                            // リターンコード（ライセンスチェックOK）
                            Environment.Exit(retCodeGenrator.generateCode(CheckerSetting.ProductCd, 20));
                        }
                        // This mapping is keyed on NotUse: 0 or a null result gives plus 20, and
                        // any nonzero value gives plus 10.
                        break;

                    // オプションサブスクリプションチェック
                    case CheckerSetting.checkKbn.OPT_SUBSCRIPTION:

                        // オプションチェックパラメタ
                        License.BelratiaApiRequest.checkOptSubscriptionParam optParam = new License.BelratiaApiRequest.checkOptSubscriptionParam((int)CheckerSetting.PrductKbn);

                        // オプションサブスクリプションチェック
                        License.BelratiaApiResult.checkOptSubscriptionResult optResult = ecApi.checkOptSubscription(optParam, logout);

                        // レスポンスがnullでない場合
                        if (optResult != null)
                        {
                            // 正常
                            if (optResult.status == 0)
                            {
                                // リターンコード（オプションサブスクリプションチェックOK）
                                Environment.Exit(retCodeGenrator.generateCode(CheckerSetting.ProductCd, 10));
                            }
                            // 異常
                            else
                            {
                                // リターンコード（オプションサブスクリプションチェックNG）
                                Environment.Exit(retCodeGenrator.generateCode(CheckerSetting.ProductCd, 20));
                            }
                        }
                        else
                        {
                            // リターンコード（オプションサブスクリプションチェックNG）
                            Environment.Exit(retCodeGenrator.generateCode(CheckerSetting.ProductCd, 20));
                        }

                        // status 0 gives plus 10. Any other status, or a null result, gives plus
                        // 20.
                        break;
                }
            }
            catch
            {
                // リターンコード
                Environment.Exit(retCodeGenrator.generateCode(CheckerSetting.ProductCd, 99));
            }
        }


        /// <summary>
        /// オンラインライセンスチェックテストモード
        /// </summary>
        private static void onLineLicenseCheckTestMode()
        {
            // コントロールコードジェネレーター
            RetCodeGenerator retCodeGenrator = new RetCodeGenerator();

            // リターンコード（ライセンスチェックOK）
            Environment.Exit(retCodeGenrator.generateCode(CheckerSetting.ProductCd, 10));
        }
    }
}
