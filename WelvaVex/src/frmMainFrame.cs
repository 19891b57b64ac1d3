/*
 * Runs a license activation wizard. The constructor parses the command line into a WizardSetting,
 * checks internet access, builds the container info and takes a snapshot of the installed licenses
 * into LicenseStore. The Load handler then confirms a login token, showing frmLogin again until it
 * succeeds or the user cancels, checks the subscription and dispatches on SOFT_KIND. The Exceed
 * methods filter the stored licenses by product, FeatureMap and ExpiredDate to decide what to
 * deactivate first and which ticket to expand, asking the user through selection dialogs when both
 * permanent and rental licenses qualify. Every activation flow ends the process with
 * Environment.Exit: code 0 on normal completion and other codes for each kind of error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using License;
using static License.TicketService;
using Internet;
using LicenseManager;
using LicenseManager.License;
using WibuLcGatewayApi = License.WibuLcGatewayApi;
namespace WelvaVex
{
    public partial class frmMainFrame : Form
    {
        public static frmLogin Login = null;
        /// <summary>
        /// Set only when the command line has 9 or 11 entries. doActivateProcess then takes rental
        /// tickets from the list instead of ordering on menu launches, and skips the repair-count
        /// selection, so its main loop makes a single pass.
        /// </summary>
        private bool LaunchcerRental = false;

        /// <summary>
        /// Must run before Load. It creates the WizardSetting, connectivity, EC API and container
        /// objects that later methods fetch back through accessors taking no arguments. An
        /// unsupported argument count ends the process here with exit code 9, before the window
        /// ever appears.
        /// </summary>
        public frmMainFrame()
        {
            // InitializeComponent wires the Load handler that carries on the flow once this
            // constructor has finished.
            InitializeComponent();
            //起動時引数を解析し、実行時パラメータを取得する
            //0:aw.exeのパス, 
            //1:会社コード, 
            //2:アクティベートID、
            //3:システムID（品目コード）,
            //4:システムID（ユーザ数）,
            //5:URL,
            //6:EccubeURL,

            WizardSetting wizardSetting = null;
            // GetCommandLineArgs puts the program path at index 0, so the wizard's own parameters
            // start at args[1]. A launch with six parameters therefore gives a length of 7.
            string[] args = System.Environment.GetCommandLineArgs();

            // The branches below map the entry count to a GenerateInstance overload, and every one
            // of them passes "0" as the fifth value. Counts 8, 9 and 11 add true as an extra
            // argument. Counts 9 and 11 also turn args[8], or args[8] to args[10], into flags by
            // comparing each with "1".
            if (args.Length == 0)
            {
                // With no arguments the user sees an error and the process exits with code 9, the
                // same code used for any unsupported count.
                MessageBox.Show(Properties.Resources.RES_NOTFOUND_ARGERR_ERR, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(9);
            }
            else if (args.Length == 7)
                wizardSetting = WizardSetting.GenerateInstance(args[1], args[2], args[3], args[4], "0", args[5], args[6]);
            else if (args.Length == 8)
                wizardSetting = WizardSetting.GenerateInstance(args[1], args[2], args[3], args[4], "0", args[5], args[6], true);
            else if (args.Length == 9)
            {
                // Only "1" in args[8] gives true; any other text, including "0" or an empty
                // string, gives false.
                LaunchcerRental = true;
                wizardSetting = WizardSetting.GenerateInstance(args[1], args[2], args[3], args[4], "0", args[5], args[6], true, args[8] == "1");
            }
            else if (args.Length == 11)
            {
                LaunchcerRental = true;
                // The 11-entry form adds two more flags read the same way, each true only for the
                // exact text "1".
                wizardSetting = WizardSetting.GenerateInstance(args[1], args[2], args[3], args[4], "0", args[5], args[6], true, args[8] == "1", args[9] == "1", args[10] == "1");
            }
            else
                Environment.Exit(9);

            // Demo mode passes two extra non-empty strings to InternetSetting where normal mode
            // passes empty ones. The URL, the 10000 value and the registry path come from the
            // wizard settings in both cases.
            InternetSetting belratiaSetting = null;
            if (!wizardSetting.DemoMode)
                belratiaSetting = new InternetSetting(wizardSetting.UrlCheck, 10000, "", "", wizardSetting.RegPath, "", "");
            else
                belratiaSetting = new InternetSetting(wizardSetting.UrlCheck, 10000, "", "", wizardSetting.RegPath, "dorbebex", "net");

            // When the connectivity check fails, the user is told and the process exits with code
            // 0, so no license step is attempted without a connection.
            InternetManger netMgr = InternetManger.GenerateInstance(belratiaSetting);
            if (!netMgr.IsInterNetConnection)
            {
                MessageBox.Show(Properties.Resources.RES_INTERNET_ERR_MSG, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(0);
            }
            // Load and the catch blocks later fetch this object through GetEcCubeApi, which takes
            // no arguments, so it has to be created here first.
            BelratiaEcCubeApi ecApi = BelratiaEcCubeApi.GenerateEcCubeApi(wizardSetting.UrlEcCubeServer);
            // Starts at 0, so an InstallKbn not listed below keeps the enum's zero value.
            // NOAUTH_REMOVE is the only kind that searches the dongle first; the three other
            // listed kinds search the CM container only.
            CmContainerInfo.SEARCH_KBN cm_search_kbn = 0;
            switch (wizardSetting.InstallKbn)
            {
                case OrderTicket.INSTALL_KBN.NEW_OR_REPAIR:
                    cm_search_kbn = CmContainerInfo.SEARCH_KBN.CM_ONLY;
                    break;
                case OrderTicket.INSTALL_KBN.NOAUTH_REMOVE:
                    cm_search_kbn = CmContainerInfo.SEARCH_KBN.DONGLE_FIRST;
                    break;
                case OrderTicket.INSTALL_KBN.REMOVE_SOFTEND: //ライセンス解除(ソフト終了時)
                    cm_search_kbn = CmContainerInfo.SEARCH_KBN.CM_ONLY;
                    break;
                case OrderTicket.INSTALL_KBN.NOAUTH_REMOVE_REGULAR: //ライセンス解除(定期)
                    cm_search_kbn = CmContainerInfo.SEARCH_KBN.CM_ONLY;
                    break;
                default:
                    break;
            }
            // The dongle activation id replaces the regular CmActId only when DongleFlg is exactly
            // "1". Firm code, product code and FeatureMap select the container entry to work with.
            CmContainerInfo contain_Info = CmContainerInfo.GenerateInstance(wizardSetting.CmActFirmCd, (wizardSetting.DongleFlg == "1") ? wizardSetting.CmDongleActId : wizardSetting.CmActId, wizardSetting.ProductCd, wizardSetting.FeatureMap, cm_search_kbn);
            // Takes a snapshot of every license under the firm code. The Exceed methods filter
            // this list, and doDeActivateProcessExceed reloads it after removing anything so that
            // later filters see the change.
            LicenseStore.GetInstanse().lstLicense = WibuWrapper.GetLicenseAll(wizardSetting.CmActFirmCd); ;

        }

        /// <summary>
        /// A valid token goes straight to the subscription check and launchActivate. Otherwise
        /// frmLogin is shown again and again until a login gives a valid token; Cancel exits with
        /// code 0 and any other dialog result exits with code 9.
        /// </summary>
        private void frmMainFrame_Load(object sender, EventArgs e)
        {
            // Both objects were created by the constructor; this handler only fetches them.
            BelratiaEcCubeApi ecApi = BelratiaEcCubeApi.GetEcCubeApi();
            WizardSetting wizardSetting = WizardSetting.GetInstance();

            // The token check passes "0" together with SOFT_KIND parsed with int.Parse, so
            // SOFT_KIND has to be integer text here.
            if (ecApi.chkToken(new BelratiaApiRequest.checkTokenParam("0", int.Parse(wizardSetting.SOFT_KIND))))
            {
                // Only soft kinds "0" and "1" need a paid subscription, and even they skip the
                // check for REMOVE_SOFTEND, so a release run goes ahead whatever the subscription
                // state.
                if (wizardSetting.SOFT_KIND == "0" || wizardSetting.SOFT_KIND == "1")
                {
                    BelratiaApiRequest.checkSubScriptionParam checkScreq = new BelratiaApiRequest.checkSubScriptionParam();
                    checkScreq.ProductKbn = wizardSetting.SOFT_KIND;
                    checkScreq.ProductCd = wizardSetting.ProductCd;
                    if ((wizardSetting.InstallKbn != OrderTicket.INSTALL_KBN.REMOVE_SOFTEND)
                            && (!ecApi.checkSubScription(checkScreq)))
                    {
                        MessageBox.Show(Properties.Resources.RES_SUBSCRIPTION_ERR, Properties.Resources.RES_SUBSCRIPTION_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // A failed subscription check ends the process with exit code 0, not an
                        // error code.
                        Environment.Exit(0);
                    }
                }

                // Hands over to the activation flow, which itself ends the process; the form is
                // not closed here.
                launchActivate(wizardSetting.SOFT_KIND);
            }
            else
            {
                // login_chk stays false when the token is still invalid after an OK, so the loop
                // builds and shows a fresh frmLogin. Only a valid token or an unexpected dialog
                // result leaves the loop.
                bool login_chk = false;
                do
                {
                    frmLogin logForm = new frmLogin();
                    // The login form receives the soft kind as an integer, parsed again from the
                    // same text.
                    logForm.ProduckKbn = int.Parse(wizardSetting.SOFT_KIND);
                    DialogResult result = logForm.ShowDialog();
                    // The result is compared by its enum name, so "OK" and "Cancel" match
                    // DialogResult.OK and DialogResult.Cancel.
                    switch (Enum.GetName(typeof(DialogResult), result))
                    {
                        case "OK":
                            // The token is checked again after the login form closes. If it is
                            // valid, the same subscription rule as the direct path applies before
                            // launchActivate.
                            if (BelratiaEcCubeApi.GetEcCubeApi().chkToken(new BelratiaApiRequest.checkTokenParam("0", int.Parse(wizardSetting.SOFT_KIND))))
                            {
                                login_chk = true;
                                if (wizardSetting.SOFT_KIND == "0" || wizardSetting.SOFT_KIND == "1")
                                {
                                    //支払済みかのチェック
                                    BelratiaApiRequest.checkSubScriptionParam checkScreq = new BelratiaApiRequest.checkSubScriptionParam();
                                    checkScreq.ProductKbn = wizardSetting.SOFT_KIND;
                                    checkScreq.ProductCd = wizardSetting.ProductCd;
                                    ;
                                    if ((wizardSetting.InstallKbn != OrderTicket.INSTALL_KBN.REMOVE_SOFTEND)
                                        && (!ecApi.checkSubScription(checkScreq)))
                                    {
                                        MessageBox.Show(Properties.Resources.RES_SUBSCRIPTION_ERR, Properties.Resources.RES_SUBSCRIPTION_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        Environment.Exit(0);
                                    }
                                }
                                launchActivate(wizardSetting.SOFT_KIND);

                            }
                            break;
                        case "Cancel":
                            // Cancelling the login ends the whole wizard with exit code 0.
                            Environment.Exit(0);
                            break;
                        default:
                            // Any other result ends the process with exit code 9. The assignment
                            // to login_chk has no effect, because Exit does not return.
                            login_chk = true;
                            Environment.Exit(9);
                            break;
                    }
                } while (login_chk == false);
            }
        }

        /// <summary>
        /// ソフトの種類に応じたメソッドを実行する
        /// </summary>
        /// <param name="soft_kind"></param>
        private void launchActivate(string soft_kind)
        {
            // Soft kind "2" passes true, which makes doActivateProcessExceed skip deactivating
            // existing licenses. "0" and "1" pass false, so those licenses are deactivated first.
            // Any other value returns without action and leaves the form open.
            switch (soft_kind)
            {
                case "2":
                    doActivateProcessExceed(true);
                    break;
                case "0":
                case "1":
                    doActivateProcessExceed(false);
                    break;

                default:
                    break;
            }
        }


        /// <summary>
        /// アクティベートの処理
        /// </summary>
        public void doActivateProcess()
        {

            // repair is passed to TicketInfomation to choose which ticket of the order result to
            // use, and to doActivation. It rises after every activation, so its value also shows
            // how far the loop has got.
            int repair = 0; //リペアの回数
            // The main loop ends once this is true. It is set by the branch that decides this pass
            // is the last one for the run.
            bool doDeActivate = false; //アンインストールを行ったかどうか
            // The wait cursor and Update repaint the form before the blocking server calls below.
            this.Cursor = Cursors.WaitCursor;
            this.Update();


            // Declared outside the try so the catch blocks can read order to report failures.
            OrderTicket order = null;
            try
            {
                WizardSetting ws = WizardSetting.GetInstance();


                // A missing CmActId, or a missing dongle id when DongleFlg is "1", is reported as
                // ticket-not-found, which ends with exit code 8 in the catch below.
                if (ws.CmActId == null) { throw new TicketNotFoundException(); }
                if (ws.DongleFlg == "1")
                {
                    if (ws.CmDongleActId == null) { throw new TicketNotFoundException(); }
                }
                order = new OrderTicket();

                BelratiaApiResult.ticketIdResult orderResult = null;
                // Applies to plain installs only, with neither a rental update nor a menu launch.
                // When the container is neither an upgrade nor a new install and the kind is
                // NEW_OR_REPAIR, the ticket is ordered once, and the process exits with code 0
                // unless its ActivateKind is REPAIR.
                if ((!ws.UpdateRental) && (!ws.MenuLauncher))
                {
                    if ((!order.ContainerInfo.IsUpgrade) && (!order.ContainerInfo.IsNewInstall))
                    {
                        if (ws.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR)
                        {
                            orderResult = order.doOrder();
                            order.Ticket = new TicketInfomation(order, orderResult);
                            if (order.Ticket.ActivateKind != "REPAIR")
                            {
                                //チケットを展開する必要がなければ処理を抜ける
                                Environment.Exit(0);
                            }
                        }
                    }
                }


                // Regular unauthorised removal is accepted only for a container marked as repair
                // or uninstall; any other container is treated as ticket-not-found.
                if ((!order.ContainerInfo.IsRepairOrUnInstall) && (ws.InstallKbn == OrderTicket.INSTALL_KBN.NOAUTH_REMOVE_REGULAR))
                {
                    throw new TicketNotFoundException();
                }

                // Menu launches with rental arguments take their ticket from the current rental
                // list instead of placing an order, except for REMOVE_SOFTEND. UpdateRental
                // selects the ProcessLicDll ticket kind, otherwise the Add kind is used. A null or
                // empty list, or no matching ticket, is ticket-not-found.
                if ((ws.MenuLauncher) && (this.LaunchcerRental) && (ws.InstallKbn != OrderTicket.INSTALL_KBN.REMOVE_SOFTEND))
                {
                    order.getRental();
                    if (order.LstRentalTicket != null)
                    {
                        if (order.LstRentalTicket.Count() > 0)
                        {
                            RentalTicket rt = order.getRentalTicket(ws.UpdateRental ? LicenseManager.License.RentalTicket.ticketKbn.ProcessLicDll : LicenseManager.License.RentalTicket.ticketKbn.Add);
                            if (rt == null) { throw new TicketNotFoundException(); }
                            // The rental ticket is converted into the same result shape that
                            // doOrder returns, so the checks below treat both sources the same
                            // way.
                            orderResult = rt.ConvertTicketIdResult();

                        }
                        else { throw new TicketNotFoundException(); }
                    }
                    else { throw new TicketNotFoundException(); }
                }
                else
                {
                    // Every other run places an order. For soft kind "0" new installs outside the
                    // menu, the rental list is also loaded here, before the pre-purchase choice
                    // below asks IsAvailableRental and getRentalTicket.
                    orderResult = order.doOrder();

                    if ((ws.SOFT_KIND == "0") && (!ws.MenuLauncher) && (ws.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR)) { order.getRental(); }
                }

                // A null result and a status of 1 both count as ticket-not-found.
                if (orderResult == null) { throw new TicketNotFoundException(); }

                if (orderResult.status == 1) { throw new TicketNotFoundException(); }

                //チケットIDが1つもなければ抜ける
                bool go_loop = false;
                // Each entry is expected as "n:id", where n is its 1-based position; removing that
                // prefix and any "0:" leaves the id. For example, ["1:", "2:AB12"] gives "" for
                // the first entry and "AB12" for the second, so the run goes on. If every entry
                // comes out empty, the run fails as ticket-not-found.
                for (int ticket_cnt = 0; ticket_cnt < orderResult.ticketId.Length; ticket_cnt++)
                {
                    if (orderResult.ticketId[ticket_cnt].Replace(string.Format("{0}:", (ticket_cnt + 1)), "").Replace("0:", "") != "")
                    {
                        go_loop = true;
                        break;
                    }
                }
                if (!go_loop) { throw new TicketNotFoundException(); }


                //CMに格納されているチケット情報で最初にチケットの展開を試行する

                int same_prdoct = 0;
                // Each pass rebuilds the ticket from orderResult and may activate it, and passes
                // go on until doDeActivate is true. Once ten passes have run, ActivateErrException
                // is thrown before the loop condition is tested.
                do
                {
                    // Without a repair index, this is the default choice. The branches below may
                    // replace it with a repair-indexed or rental ticket before activation.
                    order.Ticket = new TicketInfomation(order, orderResult);

                    if (!LaunchcerRental)
                    {
                        // ご購入前のチケット選択＆切り替え
                        bool choice_kounyumae = false;
                        // Ticket selection applies only to soft kind "0" without rental arguments.
                        // Every other run sets doDeActivate at once, so the loop makes a single
                        // pass.
                        if (ws.SOFT_KIND == "0")
                        {
                            // ご購入前のチケットを提示して選択させる
                            if ((ws.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR) &&
                                !ws.MenuLauncher && !order.ContainerInfo.IsUpgrade && (same_prdoct == 0))
                            {
                                // Offered only on the first pass of a non-menu, non-upgrade
                                // NEW_OR_REPAIR run. If the ticket can be swapped for a rental and
                                // the user confirms in frmSwitchRental, the rental ticket replaces
                                // it and this pass becomes the last.
                                if (order.IsAvailableRental(order.Ticket.TicketId))
                                {
                                    // 現在の貸出チケット情報取得
                                    RentalTicket rentalTicket = order.getRentalTicket(RentalTicket.ticketKbn.Add);
                                    // 現在の貸し出し
                                    if (rentalTicket != null)
                                    {
                                        // ライセンス切り替えフォーム表示
                                        frmSwitchRental frmRental = new frmSwitchRental(rentalTicket.ExpiredDate);
                                        DialogResult ret = frmRental.ShowDialog();
                                        if (Enum.GetName(typeof(DialogResult), ret) == "OK")
                                        {
                                            if (frmRental.bRental == true)
                                            {
                                                choice_kounyumae = frmRental.bRental;
                                                order.Ticket = new TicketInfomation(order, rentalTicket.ConvertTicketIdResult());
                                                //チケットが見つかったあとにご購入前のチケットを利用するとチェックした場合、貸出チケットの展開を終了する
                                                doDeActivate = true;
                                            }
                                        }
                                    }
                                }
                            }

                            // Without that choice, the repair counter drives selection. Example
                            // for a new install: pass 1 finds no ticket with repair 0, so repair
                            // becomes 2 and that ticket is activated, which raises repair to 3.
                            // Pass 2 rebuilds the default ticket; if it is empty, repair becomes
                            // 1, the ticket is activated and the loop ends; if it exists, repair
                            // resets to 0 and the loop ends.
                            if (!choice_kounyumae)
                            {
                                if (order.ContainerInfo.IsUpgrade)
                                {
                                    // Upgrade case: try repair 1 first, fall back to 0, and exit
                                    // with code 8 when neither yields a ticket id; this pass is
                                    // always the last.
                                    repair = 1;
                                    order.Ticket = new TicketInfomation(order, orderResult, repair);
                                    if (order.Ticket.TicketId == "")
                                    {
                                        order.Ticket = new TicketInfomation(order, orderResult, 0);
                                        if (order.Ticket.TicketId == "")
                                        {
                                            // A Yes answer opens the support page in the default
                                            // browser; the process then exits with code 8 either
                                            // way.
                                            if (MessageBox.Show(Properties.Resources.RES_NOT_FOUND_LICENCE_ERR_MSG, Properties.Resources.RES_SERVER_ERR_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                                                System.Diagnostics.Process.Start("https://support.example/faq/faq/detail/2550");
                                            Environment.Exit(8);
                                        }
                                    }
                                    doDeActivate = true;
                                }
                                else if (order.ContainerInfo.IsNewInstall)
                                {
                                    //チケットがない場合
                                    if (order.Ticket.TicketId == "")
                                    {
                                        if (repair == 0)
                                        {
                                            // First miss on a new install: retry with repair 2 and
                                            // exit with code 8 if that is empty as well.
                                            // doDeActivate stays false, so another pass follows.
                                            repair = 2;
                                            order.Ticket = new TicketInfomation(order, orderResult, repair);
                                            if (order.Ticket.TicketId == "")
                                            {
                                                if (MessageBox.Show(Properties.Resources.RES_NOT_FOUND_LICENCE_ERR_MSG, Properties.Resources.RES_SERVER_ERR_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                                                    System.Diagnostics.Process.Start("https://support.example/faq/faq/detail/2550");
                                                Environment.Exit(8);
                                            }
                                        }
                                        else if (repair == 3)
                                        {
                                            // Second pass after the repair-2 activation: switch to
                                            // repair 1 and make this the final pass.
                                            repair = 1;
                                            order.Ticket = new TicketInfomation(order, orderResult, repair);
                                            doDeActivate = true;
                                        }
                                    }
                                    else
                                    {
                                        // A default ticket exists, so it is activated with repair
                                        // 0 and the loop ends.
                                        repair = 0;
                                        doDeActivate = true;
                                    }
                                }
                                else if ((ws.InstallKbn == OrderTicket.INSTALL_KBN.REMOVE_SOFTEND)
                                        && (order.Ticket.TicketId == ""))
                                {
                                    // A release run with no ticket has nothing to deactivate and
                                    // exits with code 0. When a ticket exists, the REMOVE_SOFTEND
                                    // check after activation ends the loop.
                                    Environment.Exit(0);
                                }
                            }
                        }
                        else
                        {
                            doDeActivate = true;
                        }
                    }
                    else
                    {
                        doDeActivate = true;
                    }

                    if (order.Ticket != null)
                    {

                        // An invalid ticket throws ActivateErrException. A valid REPAIR ticket for
                        // REMOVE_SOFTEND or NEW_OR_REPAIR is first activated with the final flag
                        // set to true. A NEW_OR_REPAIR run on a container that is neither new nor
                        // upgraded then exits with code 0.
                        if (order.Ticket.TicketValidate == TicketInfomation.TICKET_VALIDATE.VALID)
                        {
                            TicketActivate tk_activ = new TicketActivate();
                            if (order.Ticket.ActivateKind == "REPAIR")
                            {
                                TicketActivate.Operation opertion = TicketActivate.Operation.DoActivate;
                                if ((ws.InstallKbn == OrderTicket.INSTALL_KBN.REMOVE_SOFTEND)
                                        || (ws.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR))
                                {
                                    opertion = TicketActivate.Operation.DoActivate;
                                    tk_activ.doActivation(order, repair, true, opertion, true);
                                    if ((!order.ContainerInfo.IsNewInstall) && (!order.ContainerInfo.IsUpgrade))
                                    {
                                        if (ws.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR)
                                        {
                                            Environment.Exit(0);
                                        }
                                    }
                                }
                            }

                            bool unInstall = false;

                            TicketActivate.Operation opertion2 = TicketActivate.Operation.DoActivate;
                            // Maps the install kind to the main operation. REMOVE_SOFTEND
                            // deactivates and the others activate; NOAUTH_REMOVE_REGULAR also
                            // passes unInstall as true. An unlisted kind keeps DoActivate with
                            // unInstall false.
                            switch (ws.InstallKbn)
                            {
                                case OrderTicket.INSTALL_KBN.NEW_OR_REPAIR:
                                    opertion2 = TicketActivate.Operation.DoActivate;
                                    break;
                                case OrderTicket.INSTALL_KBN.NOAUTH_REMOVE:
                                    opertion2 = TicketActivate.Operation.DoActivate;
                                    break;
                                case OrderTicket.INSTALL_KBN.REMOVE_SOFTEND:
                                    opertion2 = TicketActivate.Operation.DoapDeactivate;
                                    break;
                                case OrderTicket.INSTALL_KBN.NOAUTH_REMOVE_REGULAR:
                                    opertion2 = TicketActivate.Operation.DoActivate;
                                    unInstall = true;
                                    break;
                                default:
                                    break;
                            }

                            tk_activ.doActivation(order, repair, true, opertion2, unInstall);

                            // When ExportExchangeFiles is set, a LicenseManageSkip for the
                            // ticket's EC id is serialised after each activation.
                            if (ws.ExportExchangeFiles)
                                Serializer.serialize(new LicenseManageSkip(order.Ticket.EcCubeID), true);

                            // For soft kind "0", a release pass is always the last one, whatever
                            // the repair branch decided.
                            if ((ws.SOFT_KIND == "0") && (ws.InstallKbn == OrderTicket.INSTALL_KBN.REMOVE_SOFTEND))
                            {
                                doDeActivate = true;
                            }
                            // This increment is what moves a new install from 2 to 3 between
                            // passes, which the next pass then checks.
                            repair++;
                            // 同一製品のアクティべート
                        }
                        else
                        {
                            throw new ActivateErrException(order.Ticket);
                        }
                    }
                    // Counts passes even when order.Ticket is null, so the limit of ten still
                    // holds.
                    same_prdoct++;
                    if (same_prdoct >= 10) { throw new ActivateErrException(order.Ticket); }
                } while (doDeActivate == false);

            }
            catch (ServerErrException seex)
            {
                // Server errors show the not-found message, with the server's detail text added
                // only for ServerResultError1. The error is logged and the process exits with code
                // 999.
                string errMsg = Properties.Resources.RES_NOT_FOUND_LICENCE_ERR_MSG;
                if (seex.ErrType == WibuLcGatewayApi.JsonReturnType.ServerResultError1)
                {
                    errMsg += "：詳細 " + seex.ErrMessage;
                }
                if (MessageBox.Show(errMsg, Properties.Resources.RES_SERVER_ERR_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                    System.Diagnostics.Process.Start("https://support.example/faq/faq/detail/2550");

                StringBuilder sb = new StringBuilder();
                sb.Append("fn:doActivateProcess ");
                sb.Append("status:チケットの展開に失敗");
                sb.Append(string.Format("message：Exception={0}", errMsg));

                LicenseManager.LogManager.Write(sb.ToString());
                Environment.Exit(999);
            }
            catch (ActivateErrException aaex)
            {
                // The failure is sent to the server with kind "3" for NEW_OR_REPAIR orders and "4"
                // for all others, then logged, and the process exits with code 3.
                MessageBox.Show(aaex.ErrMsg, Properties.Resources.RES_SERVER_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                string kbn = "999";
                if (order.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR) { kbn = "3"; }
                else { kbn = "4"; }
                BelratiaApiRequest.sendActivateInfoParam req = new BelratiaApiRequest.sendActivateInfoParam(order.ContainerInfo, order.Ticket, kbn, order.ProductKbn);
                BelratiaEcCubeApi ecApi = BelratiaEcCubeApi.GetEcCubeApi();
                ecApi.sendActivateInfo(req);

                StringBuilder sb = new StringBuilder();
                sb.Append("fn:doActivateProcess ");
                sb.Append("status:チケットの展開に失敗");
                sb.Append(string.Format("message：Exception={0}", aaex.ErrMsg));

                LicenseManager.LogManager.Write(sb.ToString());

                Environment.Exit(3);

            }
            catch (TicketNotFoundException tnf)
            {
                // Ticket-not-found offers the support page, writes a log entry marked as having no
                // ticket, and exits with code 8.
                string errMsg = Properties.Resources.RES_NOT_FOUND_LICENCE_ERR_MSG;
                if (MessageBox.Show(errMsg, Properties.Resources.RES_SERVER_ERR_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                    System.Diagnostics.Process.Start("https://support.example/faq/faq/detail/2550");

                StringBuilder sb = new StringBuilder();
                sb.Append("fn:doActivateProcess ");
                sb.Append("status:チケットの展開に失敗（チケットなし）");
                sb.Append(string.Format("message：Exception={0}", errMsg));

                LicenseManager.LogManager.Write(sb.ToString());

                Environment.Exit(8);
            }
            catch (Exception ex)
            {
                // Any other exception is logged with its message and also exits with code 8, the
                // same code as ticket-not-found.
                MessageBox.Show(Properties.Resources.RES_SERVER_ERR_MSG, Properties.Resources.RES_ACTIVATE_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                StringBuilder sb = new StringBuilder();
                sb.Append("fn:doActivateProcess 想定外のエラー ");
                sb.Append("status:致命的");
                sb.Append(string.Format("message：{0}", ex.Message));

                LicenseManager.LogManager.Write(sb.ToString());

                Environment.Exit(8);
            }
            // Normal completion also ends the process, with exit code 0, so this method never
            // returns to its caller.
            Environment.Exit(0);
        }


        /// <summary>
        /// ライセンスを超えた時のDeActiveの処理
        /// </summary>
        public void doDeActivateProcessExceed(bool pRental = false, List<string> plRentalFlt = null)
        {
            // Deactivates licenses of this product chosen from the LicenseStore snapshot and,
            // unlike the activation methods, returns normally when it succeeds. pRental false
            // selects permanent licenses; true selects rental ones, optionally narrowed to the EC
            // ids in plRentalFlt.
            WizardSetting ws = WizardSetting.GetInstance();
            this.Cursor = Cursors.WaitCursor;
            this.Update();

            BelratiaApiResult.ticketIdResult orderResult = null;
            OrderTicket order = null;
            TicketActivate tk_activ = new TicketActivate();
            LicenseStore LstLiceses = LicenseStore.GetInstanse();
            try
            {
                List<LicenseData> LstFilteringLicense = null;
                // Permanent licenses are those with an empty ExpiredDate. Floating mode removes
                // only lower feature maps, while other runs also remove an equal one. Example with
                // FeatureMap 4: floating mode picks a license with map 3 but not 4, and
                // non-floating mode picks both.
                if (!pRental)
                {
                    if (ws.FltingMode)
                    {
                        LstFilteringLicense = LstLiceses.lstLicense.FindAll(obj => (obj.ProductCd == ws.ProductCd) && (obj.FeatureMap < ws.FeatureMap) && (obj.ExpiredDate == ""));
                    }
                    else
                    {
                        LstFilteringLicense = LstLiceses.lstLicense.FindAll(obj => (obj.ProductCd == ws.ProductCd) && (obj.FeatureMap <= ws.FeatureMap) && (obj.ExpiredDate == ""));
                    }
                }
                else
                {
                    if (plRentalFlt != null)
                    {
                        LstFilteringLicense = new List<LicenseData>();
                        foreach (string wEcId in plRentalFlt)
                        {
                            // Explicit EC ids take one license each through Find, in the order
                            // given.
                            LstFilteringLicense.Add(LstLiceses.lstLicense.Find(obj => (obj.EccubeId == wEcId)));
                        }
                    }
                    else
                    {
                        // Without ids, every rental license of the product (non-empty ExpiredDate)
                        // is selected, whatever its feature map.
                        LstFilteringLicense = LstLiceses.lstLicense.FindAll(obj => (obj.ProductCd == ws.ProductCd) && (obj.ExpiredDate != ""));
                    }
                }

                // InstallKbn and EccubeId are switched for each license's order and restored at
                // the end of each pass, so the wizard's own values hold again when the loop
                // finishes. An exception in between ends the process through the catch blocks.
                OrderTicket.INSTALL_KBN keepKbn = ws.InstallKbn;
                string keepEccubeId = ws.EccubeId;
                bool unAct = false;
                foreach (LicenseData license in LstFilteringLicense)
                {
                    ws.InstallKbn = OrderTicket.INSTALL_KBN.REMOVE_SOFTEND;
                    // Points the container at this license's activation id and feature map before
                    // the order is built, so the order and ticket refer to the license being
                    // removed.
                    CmContainerInfo.RefreshInstance(ws.CmActFirmCd, license.CmActId, ws.ProductCd, license.FeatureMap);
                    order = new OrderTicket();
                    ws.EccubeId = license.EccubeId;

                    // EccubeId is switched to this license's id before the order is placed.
                    orderResult = order.doOrder();

                    order.Ticket = new TicketInfomation(order, orderResult);
                    // The ticket's extra container information is filled in before it is validated
                    // and used.
                    order.Ticket.setWibuInfo();

                    // A license with no ticket stops the whole run as ticket-not-found, exiting
                    // with code 8. An invalid ticket is passed over without action, and the loop
                    // moves on.
                    if (order.Ticket.TicketId != "")
                    {
                        if (order.Ticket.TicketValidate == TicketInfomation.TICKET_VALIDATE.VALID)
                        {
                            if (order.Ticket.ActivateKind == "REPAIR")
                            {
                                TicketActivate.Operation opertion = TicketActivate.Operation.DoActivate;
                                // InstallKbn was set to REMOVE_SOFTEND at the top of this pass, so
                                // a REPAIR ticket is always activated before it is deactivated.
                                if ((ws.InstallKbn == OrderTicket.INSTALL_KBN.REMOVE_SOFTEND)
                                        || (ws.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR))
                                {
                                    opertion = TicketActivate.Operation.DoActivate;
                                    tk_activ.doActivation(order, 0, true, opertion, true);
                                }
                            }

                                // Every valid ticket ends in DoapDeactivate with repair 0, and
                                // unAct records that the license snapshot is now out of date.
                                tk_activ.doActivation(order, 0, true, TicketActivate.Operation.DoapDeactivate);
                            unAct = true;
                        }
                    }
                    else
                    {
                        throw new TicketNotFoundException();
                    }
                    ws.InstallKbn = keepKbn;
                    ws.EccubeId = keepEccubeId;
                }
                // Points the container back at the wizard's own activation id and feature map
                // before the caller places its next order.
                CmContainerInfo.RefreshInstance(ws.CmActFirmCd, ws.CmActId, ws.ProductCd, ws.FeatureMap);
                order = new OrderTicket();
                // Reloads the snapshot only when something was deactivated, so the caller's later
                // filters see the removal.
                if (unAct == true) { LstLiceses.lstLicense = WibuWrapper.GetLicenseAll(ws.CmActFirmCd); }
            }
            catch (ServerErrException seex)
            {
                // Same server-error handling as doActivateProcess but without a log entry; exits
                // with code 999.
                string errMsg = Properties.Resources.RES_NOT_FOUND_LICENCE_ERR_MSG;
                if (seex.ErrType == WibuLcGatewayApi.JsonReturnType.ServerResultError1)
                {
                    errMsg += "：詳細 " + seex.ErrMessage;
                }
                if (MessageBox.Show(errMsg, Properties.Resources.RES_SERVER_ERR_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                    System.Diagnostics.Process.Start("https://support.example/faq/faq/detail/2550");

                Environment.Exit(999);
            }
            catch (ActivateErrException aaex)
            {
                // Reports the failure with kind "3" or "4", following the same rule as
                // doActivateProcess, and exits with code 3.
                MessageBox.Show(aaex.ErrMsg, Properties.Resources.RES_SERVER_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                string kbn = "999";
                if (order.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR) { kbn = "3"; }
                else { kbn = "4"; }
                BelratiaApiRequest.sendActivateInfoParam req = new BelratiaApiRequest.sendActivateInfoParam(order.ContainerInfo, order.Ticket, kbn, order.ProductKbn);
                BelratiaEcCubeApi ecApi = BelratiaEcCubeApi.GetEcCubeApi();
                ecApi.sendActivateInfo(req);
                Environment.Exit(3);

            }
            catch (TicketNotFoundException tnf)
            {
                // A missing ticket offers the support page and exits with code 8, which also ends
                // the caller.
                if (MessageBox.Show(Properties.Resources.RES_NOT_FOUND_LICENCE_ERR_MSG, Properties.Resources.RES_SERVER_ERR_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                    System.Diagnostics.Process.Start("https://support.example/faq/faq/detail/2550");
                Environment.Exit(8);
            }
            catch (Exception ex)
            {
                // Unexpected errors are logged with their message and exit with code 8.
                MessageBox.Show(Properties.Resources.RES_SERVER_ERR_MSG, Properties.Resources.RES_ACTIVATE_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                StringBuilder sb = new StringBuilder();
                sb.Append("fn:doActivateProcess 想定外のエラー ");
                sb.Append("status:致命的");
                sb.Append(string.Format("message：{0}", ex.Message));

                LicenseManager.LogManager.Write(sb.ToString());

                Environment.Exit(8);

            }
        }


        /// <summary>
        /// ライセンスを超えた時のActiveの処理
        /// </summary>
        public void doActivateProcessExceed(bool notDeActivate = false)
        {
            // Chooses the ticket to expand when the product may already hold permanent or rental
            // licenses, and deactivates what the new one replaces. It splits first on menu launch,
            // then on REMOVE_SOFTEND or UpdateRental. Most branches end in exceedActivate, or in
            // doActivateRental followed by exit code 0.
            this.Cursor = Cursors.WaitCursor;
            this.Update();

            OrderTicket order = null;

            try
            {
                WizardSetting ws = WizardSetting.GetInstance();
                LicenseStore LstLiceses = LicenseStore.GetInstanse();

                List<LicenseData> LstLicnesesSort;
                // LstLicnesesSort holds the product's permanent licenses normally and its rental
                // ones for UpdateRental; only the launcher's rental-update branch reads it.
                if (!ws.UpdateRental)
                {
                    LstLicnesesSort = LstLiceses.lstLicense.FindAll(obj => (obj.ProductCd == ws.ProductCd) && (obj.ExpiredDate == ""));
                }
                else
                {
                    LstLicnesesSort = LstLiceses.lstLicense.FindAll(obj => (obj.ProductCd == ws.ProductCd) && (obj.ExpiredDate != ""));
                }

                TicketInfomation decisioTk = null;

                // Same preconditions as doActivateProcess: missing activation ids count as
                // ticket-not-found.
                if (ws.CmActId == null) { throw new TicketNotFoundException(); }
                if (ws.DongleFlg == "1")
                {
                    if (ws.CmDongleActId == null) { throw new TicketNotFoundException(); }
                }
                //ランチャーからの呼び出しでは無い
                if (!ws.MenuLauncher)
                {
                    //ライセンス解除では無い
                    if (ws.InstallKbn != OrderTicket.INSTALL_KBN.REMOVE_SOFTEND)
                    {
                        // A license with exactly the requested FeatureMap is already present, so
                        // there is nothing to do and the process exits with code 0.
                        if (LstLiceses.lstLicense.FindAll(obj => (obj.ProductCd == ws.ProductCd) && (obj.FeatureMap == ws.FeatureMap)).Count > 0)
                        {
                            Environment.Exit(0);
                        }

                        // When both permanent and rental licenses with a lower FeatureMap exist,
                        // frmSwitchEikyuRental decides: No removes the rental licenses, and any
                        // other answer removes the permanent ones. With only rental ones present,
                        // exists is true and every rental license of the product is removed.
                        // Otherwise exists is false and the permanent ones below this map are
                        // removed.
                        if (!notDeActivate)
                        {
                            //アンインストールしていないライセンスがあるかのチェック
                            bool exists = LstLiceses.lstLicense.Exists(obj => (obj.ProductCd == ws.ProductCd) && (obj.FeatureMap < ws.FeatureMap) && (obj.ExpiredDate != ""));
                            //満了日付きのチケットがある場合
                            if ((LstLiceses.lstLicense.Exists(obj => (obj.ProductCd == ws.ProductCd) && (obj.FeatureMap < ws.FeatureMap) && (obj.ExpiredDate == ""))) && (exists))
                            {
                                frmSwitchEikyuRental frmSelectRental = new frmSwitchEikyuRental();
                                DialogResult ret = frmSelectRental.ShowDialog();
                                exists = (Enum.GetName(typeof(DialogResult), ret) == "No");
                            }
                            this.doDeActivateProcessExceed(exists);
                        }
                        order = new OrderTicket();

                        BelratiaApiResult.ticketIdResult notManOrderResutl = null;
                        //機能マップ起動だった場合はチケットを見つける順序を変える

                        notManOrderResutl = order.doOrder();
                        // Two candidates are built from one order, with index 0 and index 1. Index
                        // 1 wins when its TicketId is non-empty, then index 0; if both are empty,
                        // setTk stays null.
                        List<TicketInfomation> tkinfos = new List<TicketInfomation>();
                        tkinfos.Add(new TicketInfomation(order, notManOrderResutl, 0));
                        tkinfos.Add(new TicketInfomation(order, notManOrderResutl, 1));
                        TicketInfomation setTk = null;
                        if (tkinfos[1].TicketId != "") { setTk = tkinfos[1]; }
                        if ((setTk == null) && (tkinfos[0].TicketId != "")) { setTk = tkinfos[0]; }

                        // When rentals are available, the user may take one instead. If
                        // selectYukiEiku returns anything other than setTk, the matching rental is
                        // activated through doActivateRental and the process exits with code 0.
                        // Returning setTk itself falls through to exceedActivate below.
                        order.getRental();

                        if (order.LstRentalTicket.Count > 0)
                        {
                            decisioTk = selectYukiEiku(order, order.LstRentalTicket, setTk);
                            if (decisioTk != setTk)
                            {
                                RentalTicket rt = order.LstRentalTicket.Find(obj => (obj.EccubeId == decisioTk.EcCubeID));
                                if (rt != null) { doActivateRental(order, decisioTk, rt); }
                                else { throw new TicketNotFoundException(); }
                                Environment.Exit(0);
                            }
                        }
                        else
                        {
                            // Without rentals, the ordered ticket is the only option, and its
                            // absence is ticket-not-found.
                            if (setTk == null)
                            {
                                throw new TicketNotFoundException();
                            }
                            decisioTk = setTk;
                        }
                    }
                    else
                    {
                        //ライセンス解除の場合
                        //インストールのみしか入っていないライセンス
                        List<LicenseData> LstInstalled = LstLiceses.lstLicense.FindAll(obj => (obj.ProductCd == ws.ProductCd) && (obj.FeatureMap == ws.FeatureMap) && (obj.ExpiredDate == ""));
                        // For release, installed licenses with exactly this FeatureMap are split
                        // into permanent and rental ones.
                        List<LicenseData> LstRentalInstalled = LstLiceses.lstLicense.FindAll(obj => (obj.ProductCd == ws.ProductCd) && (obj.FeatureMap == ws.FeatureMap) && (obj.ExpiredDate != ""));

                        if (LstRentalInstalled.Count > 0)
                        {
                            // The default "No" means the rental licenses are released when no
                            // permanent license is installed. The dialog appears only when both
                            // kinds are installed.
                            string ret = "No";
                            if (LstInstalled.Count > 0)
                            {
                                frmSwitchEikyuRental frmSelectRental = new frmSwitchEikyuRental();
                                DialogResult dlr = frmSelectRental.ShowDialog();
                                ret = Enum.GetName(typeof(DialogResult), dlr);
                            }

                            order = new OrderTicket();
                            BelratiaApiResult.ticketIdResult notManOrderResutl = null;
                            switch (ret)
                            {
                                case "OK": //インストールされている買取チケットを展開する場合
                                    // EccubeId is pointed at the first matching permanent license
                                    // before the order is placed, as in each release branch below.
                                    ws.EccubeId = LstInstalled[0].EccubeId;
                                    notManOrderResutl = order.doOrder();
                                    decisioTk = new TicketInfomation(order, notManOrderResutl, 0);
                                    break;
                                case "No": //インストールされているチケット以外の貸出チケットを展開する場合
                                    //インストールされているチケット以外の貸出チケット数
                                    if (LstRentalInstalled.Count == 1)
                                    {
                                        // A single rental is released through exceedActivate
                                        // below, where REMOVE_SOFTEND selects DoapDeactivate.
                                        ws.EccubeId = LstRentalInstalled[0].EccubeId;
                                        notManOrderResutl = order.doOrder();
                                        decisioTk = new TicketInfomation(order, notManOrderResutl, 0);
                                    }
                                    else if (LstRentalInstalled.Count > 1)
                                    {
                                        // With several rentals, the user picks one in
                                        // frmSelectRentalUpd; it is deactivated directly and the
                                        // process exits with code 0. A result other than OK, or an
                                        // empty selection, is ticket-not-found.
                                        frmSelectRentalUpd frmUpd = new frmSelectRentalUpd(LstRentalInstalled, true);
                                        DialogResult dlr = frmUpd.ShowDialog();
                                        if (Enum.GetName(typeof(DialogResult), dlr) != "OK") { throw new TicketNotFoundException(); }
                                        if (frmUpd.CheckEcId == "") { throw new TicketNotFoundException(); }

                                        List<string> lstId = new List<string>();
                                        lstId.Add(frmUpd.CheckEcId);

                                        this.doDeActivateProcessExceed(true, lstId);
                                        Environment.Exit(0);
                                    }
                                    break;
                                default:
                                    // Cancel or any other dialog result ends the run with exit
                                    // code 0.
                                    Environment.Exit(0);
                                    break;
                            }
                        }
                        else
                        {
                            // With no rentals and no permanent license installed there is nothing
                            // to release, so the process exits with code 0.
                            if (LstInstalled.Count == 0) { Environment.Exit(0); }
                            order = new OrderTicket();
                            BelratiaApiResult.ticketIdResult notManOrderResutl = null;
                            ws.EccubeId = LstInstalled[0].EccubeId;
                            notManOrderResutl = order.doOrder();
                            decisioTk = new TicketInfomation(order, notManOrderResutl, 0);
                        }
                    }
                }
                else
                {
                    //ランチャーからの呼び出し
                    //ライセンス更新・再発行から呼ばれた場合の貸出更新用
                    if (ws.UpdateRental)
                    {
                        // Rental update from the launcher while releasing: one matching rental is
                        // released through exceedActivate, several are narrowed with
                        // frmSelectRentalUpd and deactivated directly, and none ends with exit
                        // code 0.
                        if (ws.InstallKbn == OrderTicket.INSTALL_KBN.REMOVE_SOFTEND)
                        {
                            order = new OrderTicket();
                            BelratiaApiResult.ticketIdResult notManOrderResutl = null;

                            List<LicenseData> LstInstalled = LstLiceses.lstLicense.FindAll(obj => (obj.ProductCd == ws.ProductCd) && (obj.FeatureMap == ws.FeatureMap) && (obj.ExpiredDate != ""));
                            if (LstInstalled.Count == 1)
                            {
                                ws.EccubeId = LstInstalled[0].EccubeId;
                                notManOrderResutl = order.doOrder();
                                decisioTk = new TicketInfomation(order, notManOrderResutl, 0);
                            }
                            else if (LstInstalled.Count > 1)
                            {
                                frmSelectRentalUpd frmUpd = new frmSelectRentalUpd(LstInstalled, true);
                                DialogResult dlr = frmUpd.ShowDialog();
                                if (Enum.GetName(typeof(DialogResult), dlr) != "OK") { throw new TicketNotFoundException(); }
                                if (frmUpd.CheckEcId == "") { throw new TicketNotFoundException(); }

                                List<string> lstId = new List<string>();
                                lstId.Add(frmUpd.CheckEcId);

                                this.doDeActivateProcessExceed(true, lstId);

                                Environment.Exit(0);
                            }
                            else
                            {
                                Environment.Exit(0);
                            }
                        }
                        else
                        {
                            // UpdateRental is set here, so LstLicnesesSort holds rentals and this
                            // finds the rentals with exactly this FeatureMap.
                            List<LicenseData> LstInstalled = LstLicnesesSort.FindAll(obj => (obj.ProductCd == ws.ProductCd) && (obj.FeatureMap == ws.FeatureMap));

                            if (LstInstalled.Count > 0)
                            {
                                bool r_lic = false;
                                // Floating mode lets the user choose: OK adds another rental next
                                // to the existing one and No replaces it. Non-floating mode always
                                // replaces, and any other answer is ticket-not-found.
                                if (ws.FltingMode)
                                {
                                    frmSelectAddUpd frmUpd = new frmSelectAddUpd();
                                    DialogResult ret = frmUpd.ShowDialog();
                                    string retstr = Enum.GetName(typeof(DialogResult), ret);
                                    if ((retstr != "OK") && (retstr != "No")) { throw new TicketNotFoundException(); }
                                    r_lic = (retstr == "OK");
                                }

                                if (r_lic)
                                {
                                    // Adding a rental: fetch the rental list, let selectYukiEiku
                                    // pick one with no permanent option, activate it and exit with
                                    // code 0.
                                    order = new OrderTicket();

                                    order.getRental();
                                    List<RentalTicket> lstRentalTk = new List<RentalTicket>();
                                    if (order.LstRentalTicket != null)
                                    {

                                        decisioTk = selectYukiEiku(order, order.LstRentalTicket);

                                        RentalTicket rt = order.LstRentalTicket.Find(obj => (obj.EccubeId == decisioTk.EcCubeID));
                                        if (rt != null) { doActivateRental(order, decisioTk, rt); }
                                        else { throw new TicketNotFoundException(); }
                                        Environment.Exit(0);
                                    }
                                }
                                else
                                {
                                    // Replacing: deactivate the picked rental, or every rental
                                    // license of the product when only one matches. Then order
                                    // again and activate a rental chosen from the refreshed list.
                                    if (LstInstalled.Count > 1)
                                    {
                                        frmSelectRentalUpd frmUpd = new frmSelectRentalUpd(LstInstalled, false);
                                        DialogResult dlr = frmUpd.ShowDialog();
                                        if (Enum.GetName(typeof(DialogResult), dlr) != "OK") { throw new TicketNotFoundException(); }
                                        if (frmUpd.CheckEcId == "") { throw new TicketNotFoundException(); }

                                        List<string> lstId = new List<string>();
                                        lstId.Add(frmUpd.CheckEcId);

                                        this.doDeActivateProcessExceed(true, lstId);

                                    }
                                    else
                                    {
                                        this.doDeActivateProcessExceed(true);
                                    }

                                    order = new OrderTicket();
                                    order.getRental();
                                    decisioTk = selectYukiEiku(order, order.LstRentalTicket);
                                    RentalTicket rt = order.LstRentalTicket.Find(obj => (obj.EccubeId == decisioTk.EcCubeID));
                                    if (rt != null) { doActivateRental(order, decisioTk, rt); }
                                    else { throw new TicketNotFoundException(); }
                                    Environment.Exit(0);

                                }
                            }
                            else
                            {
                                // No matching rental is installed, but every rental license of the
                                // product is still deactivated before a new rental is chosen. An
                                // empty rental list is ticket-not-found.
                                this.doDeActivateProcessExceed(true);
                                order = new OrderTicket();
                                order.getRental();
                                if (order.LstRentalTicket.Count > 0)
                                {
                                    decisioTk = selectYukiEiku(order, order.LstRentalTicket);
                                    RentalTicket rt = order.LstRentalTicket.Find(obj => (obj.EccubeId == decisioTk.EcCubeID));
                                    if (rt != null) { doActivateRental(order, decisioTk, rt); }
                                    else { throw new TicketNotFoundException(); }
                                    Environment.Exit(0);

                                }
                                else
                                {
                                    throw new TicketNotFoundException();
                                }
                            }
                        }
                    }
                    else if (ws.InstallKbn == OrderTicket.INSTALL_KBN.REMOVE_SOFTEND)
                    {
                        // A launcher release without a rental update uses the first permanent
                        // license with this FeatureMap, or exits with code 0 when there is none.
                        List<LicenseData> LstInstalled = LstLiceses.lstLicense.FindAll(obj => (obj.ProductCd == ws.ProductCd) && (obj.FeatureMap == ws.FeatureMap) && (obj.ExpiredDate == ""));
                        order = new OrderTicket();

                        BelratiaApiResult.ticketIdResult notManOrderResutl = null;
                        if (LstInstalled.Count > 0)
                        {
                            ws.EccubeId = LstInstalled[0].EccubeId;
                            notManOrderResutl = order.doOrder();
                            decisioTk = new TicketInfomation(order, notManOrderResutl, 0);
                        }
                        else
                        {
                            Environment.Exit(0);
                        }
                    }
                    else
                    {
                        // Floating mode may activate a FeatureMap that is already present; in any
                        // other mode an existing one ends the run with exit code 0.
                        if ((!ws.FltingMode) && (LstLiceses.lstLicense.FindAll(obj => (obj.ProductCd == ws.ProductCd) && (obj.FeatureMap == ws.FeatureMap)).Count > 0))
                        {
                            Environment.Exit(0);
                        }

                        if (!notDeActivate)
                        {
                            // The default arguments deactivate permanent licenses below this
                            // FeatureMap, or at it outside floating mode.
                            doDeActivateProcessExceed();
                        }
                        order = new OrderTicket();

                        BelratiaApiResult.ticketIdResult notManOrderResutl = null;
                        //機能マップ起動だった場合はチケットを見つける順序を変える

                        notManOrderResutl = order.doOrder();

                        // Uses the same order of preference, index 1 before index 0, as the
                        // non-launcher path, but rentals are not offered here.
                        List<TicketInfomation> tkinfos = new List<TicketInfomation>();
                        tkinfos.Add(new TicketInfomation(order, notManOrderResutl, 0));
                        tkinfos.Add(new TicketInfomation(order, notManOrderResutl, 1));

                        TicketInfomation setTk = null;
                        if (tkinfos[1].TicketId != "") { setTk = tkinfos[1]; }
                        if ((setTk == null) && (tkinfos[0].TicketId != "")) { setTk = tkinfos[0]; }
                        decisioTk = setTk;



                        if (decisioTk == null) { throw new TicketNotFoundException(); }
                    }
                }

                //最初に復元したチケット情報で認証を行う
                exceedActivate(order, decisioTk);

            }
            catch (ServerErrException seex)
            {
                // These catch blocks work like those of doActivateProcess but are tagged with this
                // method's name: exit code 999 for server errors, 3 after reporting an invalid
                // ticket, and 8 for missing tickets and unexpected errors.
                string errMsg = Properties.Resources.RES_NOT_FOUND_LICENCE_ERR_MSG;
                if (seex.ErrType == WibuLcGatewayApi.JsonReturnType.ServerResultError1)
                {
                    errMsg += "：詳細 " + seex.ErrMessage;
                }
                if (MessageBox.Show(errMsg, Properties.Resources.RES_SERVER_ERR_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                    System.Diagnostics.Process.Start("https://support.example/faq/faq/detail/2550");

                StringBuilder sb = new StringBuilder();
                sb.Append("fn:doActivateProcessExceed ");
                sb.Append("status:チケットの展開に失敗");
                sb.Append(string.Format("message：Exception={0}", errMsg));

                LicenseManager.LogManager.Write(sb.ToString());

                Environment.Exit(999);
            }
            catch (ActivateErrException aaex)
            {
                MessageBox.Show(aaex.ErrMsg, Properties.Resources.RES_SERVER_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                string kbn = "999";
                if (order.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR) { kbn = "3"; }
                else { kbn = "4"; }
                BelratiaApiRequest.sendActivateInfoParam req = new BelratiaApiRequest.sendActivateInfoParam(order.ContainerInfo, order.Ticket, kbn, order.ProductKbn);
                BelratiaEcCubeApi ecApi = BelratiaEcCubeApi.GetEcCubeApi();
                ecApi.sendActivateInfo(req);

                StringBuilder sb = new StringBuilder();
                sb.Append("fn:doActivateProcessExceed ");
                sb.Append("status:チケットの展開に失敗");
                sb.Append(string.Format("message：Exception={0}", aaex.ErrMsg));

                LicenseManager.LogManager.Write(sb.ToString());

                Environment.Exit(3);

            }
            catch (TicketNotFoundException tnf)
            {

                string errMsg = Properties.Resources.RES_NOT_FOUND_LICENCE_ERR_MSG;
                if (MessageBox.Show(errMsg, Properties.Resources.RES_SERVER_ERR_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                    System.Diagnostics.Process.Start("https://support.example/faq/faq/detail/2550");

                StringBuilder sb = new StringBuilder();
                sb.Append("fn:doActivateProcessExceed ");
                sb.Append("status:チケットの展開に失敗（チケットなし）");
                sb.Append(string.Format("message：Exception={0}", errMsg));

                LicenseManager.LogManager.Write(sb.ToString());

                Environment.Exit(8);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Properties.Resources.RES_SERVER_ERR_MSG, Properties.Resources.RES_ACTIVATE_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                StringBuilder sb = new StringBuilder();
                sb.Append("fn:doActivateProcessExceed 想定外のエラー ");
                sb.Append("status:致命的");
                sb.Append(string.Format("message：{0}", ex.Message));

                LicenseManager.LogManager.Write(sb.ToString());

                Environment.Exit(8);
            }
            // Reached after exceedActivate returns; branches that handled a rental have already
            // exited.
            Environment.Exit(0);
        }

        /// <summary>
        /// Activates a rental ticket and retries while exceedRentalActivate returns a value other
        /// than -1. Each such value comes with an EC id whose license is deactivated; the ticket is
        /// then rebuilt from the same rental, with that value as the fourth argument. Example: a
        /// first attempt returning 2 with id X deactivates X and rebuilds with 2, and a second
        /// attempt returning -1 ends the loop.
        /// </summary>
        private void doActivateRental(OrderTicket order, TicketInfomation pTkInfo, RentalTicket pRTk)
        {
            int eReturn = -1;
            // dLoopCount starts at 1 and the check throws once it passes 10, so at most ten
            // attempts are made before ticket-not-found.
            int dLoopCount = 1; //一応

            TicketInfomation dtkInfo = pTkInfo;

            do
            {
                string oECSID = "";

                //試行回数チェック
                if (dLoopCount > 10)
                {
                    throw new TicketNotFoundException();
                }
                // setWibuInfo runs on every ticket before its attempt, including the rebuilt ones.
                dtkInfo.setWibuInfo();
                eReturn = exceedRentalActivate(order, dtkInfo, pRTk.ExpiredDate, out oECSID);
                if (eReturn != -1)
                {
                    List<string> lstId = new List<string>();
                    lstId.Add(oECSID);

                    // Only the license named by the returned EC id is deactivated, through the
                    // rental path with an explicit id list.
                    this.doDeActivateProcessExceed(true, lstId);
                    dtkInfo = new TicketInfomation(order, pRTk.ConvertTicketIdResult(), 0, eReturn);
                }
                dLoopCount++;
            } while (eReturn != -1);
        }

        /// <summary>
        /// 優先順位付きアクティベートの処理
        /// </summary>
        private void exceedActivate(OrderTicket order, TicketInfomation ptkInfo)
        {
            // Activates one chosen ticket with repair fixed at 0, using the same REPAIR
            // pre-activation and install-kind mapping as doActivateProcess. An invalid ticket
            // throws ActivateErrException, which the caller's catch handles.
            WizardSetting ws = WizardSetting.GetInstance();

            // setWibuInfo is called on ptkInfo before it is stored, so ptkInfo must not be null
            // here.
            ptkInfo.setWibuInfo();
            order.Ticket = ptkInfo;
            if (order.Ticket != null)
            {
                if (order.Ticket.TicketValidate == TicketInfomation.TICKET_VALIDATE.VALID)
                {
                    TicketActivate tk_activ = new TicketActivate();
                    if (order.Ticket.ActivateKind == "REPAIR")
                    {
                        TicketActivate.Operation opertion = TicketActivate.Operation.DoActivate;
                        if ((ws.InstallKbn == OrderTicket.INSTALL_KBN.REMOVE_SOFTEND)
                                || (ws.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR))
                        {
                            opertion = TicketActivate.Operation.DoActivate;
                            tk_activ.doActivation(order, 0, true, opertion, true);
                            if ((!order.ContainerInfo.IsNewInstall) && (!order.ContainerInfo.IsUpgrade))
                            {
                                if (ws.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR)
                                {
                                    // A NEW_OR_REPAIR run on a container that is neither new nor
                                    // an upgrade stops after the REPAIR activation with exit code
                                    // 0.
                                    Environment.Exit(0);
                                }
                            }
                        }
                    }
                    bool unInstall = false;
                    TicketActivate.Operation opertion2 = TicketActivate.Operation.DoActivate;
                    // REMOVE_SOFTEND deactivates and NOAUTH_REMOVE_REGULAR activates with
                    // unInstall set to true; the other kinds activate.
                    switch (ws.InstallKbn)
                    {
                        case OrderTicket.INSTALL_KBN.NEW_OR_REPAIR:
                            opertion2 = TicketActivate.Operation.DoActivate;
                            break;
                        case OrderTicket.INSTALL_KBN.NOAUTH_REMOVE:
                            opertion2 = TicketActivate.Operation.DoActivate;
                            break;
                        case OrderTicket.INSTALL_KBN.REMOVE_SOFTEND:
                            opertion2 = TicketActivate.Operation.DoapDeactivate;
                            break;
                        case OrderTicket.INSTALL_KBN.NOAUTH_REMOVE_REGULAR:
                            opertion2 = TicketActivate.Operation.DoActivate;
                            unInstall = true;
                            break;
                        default:
                            break;
                    }
                    tk_activ.doActivation(order, 0, true, opertion2, unInstall);

                    if (ws.ExportExchangeFiles)
                        Serializer.serialize(new LicenseManageSkip(order.Ticket.EcCubeID), true);
                }
                else
                {
                    throw new ActivateErrException(order.Ticket);
                }
            }
        }

        /// <summary>
        /// 優先順位付きアクティベートの処理
        /// </summary>
        private int exceedRentalActivate(OrderTicket order, TicketInfomation ptkInfo, string endExpired, out string oEcCubeId)
        {
            // Rental counterpart of exceedActivate. Both calls go through doActivationRental with
            // the rental's expiry, and the second call's return value and EC id are passed back.
            // -1 is returned when order.Ticket is null.
            WizardSetting ws = WizardSetting.GetInstance();

            order.Ticket = ptkInfo;
            int exReturn = -1;
            // As an out parameter, oEcCubeId must be assigned on every path; it stays empty when
            // no ticket is given, and each doActivationRental call overwrites it.
            oEcCubeId = "";

            if (order.Ticket != null)
            {
                if (order.Ticket.TicketValidate == TicketInfomation.TICKET_VALIDATE.VALID)
                {
                    TicketActivate tk_activ = new TicketActivate();
                    if (order.Ticket.ActivateKind == "REPAIR")
                    {
                        TicketActivate.Operation opertion = TicketActivate.Operation.DoActivate;
                        if ((ws.InstallKbn == OrderTicket.INSTALL_KBN.REMOVE_SOFTEND)
                                || (ws.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR))
                        {
                            opertion = TicketActivate.Operation.DoActivate;
                            tk_activ.doActivationRental(order, 0, true, opertion, true, endExpired, out oEcCubeId);
                            if ((!order.ContainerInfo.IsNewInstall) && (!order.ContainerInfo.IsUpgrade))
                            {
                                if (ws.InstallKbn == OrderTicket.INSTALL_KBN.NEW_OR_REPAIR)
                                {
                                    Environment.Exit(0);
                                }
                            }
                        }
                    }
                    bool unInstall = false;
                    TicketActivate.Operation opertion2 = TicketActivate.Operation.DoActivate;
                    switch (ws.InstallKbn)
                    {
                        case OrderTicket.INSTALL_KBN.NEW_OR_REPAIR:
                            opertion2 = TicketActivate.Operation.DoActivate;
                            break;
                        case OrderTicket.INSTALL_KBN.NOAUTH_REMOVE:
                            opertion2 = TicketActivate.Operation.DoActivate;
                            break;
                        case OrderTicket.INSTALL_KBN.REMOVE_SOFTEND:
                            opertion2 = TicketActivate.Operation.DoapDeactivate;
                            break;
                        case OrderTicket.INSTALL_KBN.NOAUTH_REMOVE_REGULAR:
                            opertion2 = TicketActivate.Operation.DoActivate;
                            unInstall = true;
                            break;
                        default:
                            break;
                    }
                    // Only this call's result is returned. doActivateRental takes -1 as finished
                    // and any other value as a signal to deactivate oEcCubeId and retry.
                    exReturn = tk_activ.doActivationRental(order, 0, true, opertion2, unInstall, endExpired, out oEcCubeId);
                    if (ws.ExportExchangeFiles)
                        Serializer.serialize(new LicenseManageSkip(order.Ticket.EcCubeID), true);
                }
                else
                {
                    throw new ActivateErrException(order.Ticket);
                }
            }
            return exReturn;
        }

        /// <summary>
        /// 有貸・永久ライセンス選択
        /// </summary>
        private TicketInfomation selectYukiEiku(OrderTicket pOrder, List<RentalTicket> plstR, TicketInfomation pEikyuTk = null)
        {
            // Chooses between a permanent ticket and the rentals in plstR. Returns null when plstR
            // is empty, and throws ticket-not-found when a dialog is not confirmed.
            TicketInfomation retTkInfo = null;
            DialogResult dlret;
            string sRet;

            if (plstR.Count > 0)
            {

                // With a permanent candidate, frmSwitchEikyuRental asks first. OK returns pEikyuTk
                // itself, so callers detect that choice by comparing references; No moves on to
                // the rentals.
                if (pEikyuTk != null)
                {
                    frmSwitchEikyuRental frmSelectRental = new frmSwitchEikyuRental();
                    dlret = frmSelectRental.ShowDialog();
                    sRet = Enum.GetName(typeof(DialogResult), dlret);

                    if (sRet == "OK")
                    {
                        retTkInfo = pEikyuTk;
                    }
                    else if (sRet == "No")
                    {
                        // Several rentals are narrowed with frmSelectRentalLicnese to the one
                        // whose EccubeId matches CheckEcId; a single rental is used without
                        // asking.
                        if (plstR.Count > 1)
                        {
                            frmSelectRentalLicnese frmSelectRental2 = new frmSelectRentalLicnese(plstR);
                            dlret = frmSelectRental2.ShowDialog();

                            if (Enum.GetName(typeof(DialogResult), dlret) == "OK")
                            {
                                string retEcId = frmSelectRental2.CheckEcId;
                                RentalTicket rt = plstR.Find(obj => (obj.EccubeId == retEcId));
                                retTkInfo = new TicketInfomation(pOrder, rt.ConvertTicketIdResult());
                            }
                            else
                            {
                                throw new TicketNotFoundException();
                            }
                        }
                        else
                        {
                            RentalTicket rt2 = plstR[0];
                            retTkInfo = new TicketInfomation(pOrder, rt2.ConvertTicketIdResult());
                        }
                    }
                    else
                    {
                        throw new TicketNotFoundException();
                    }
                }
                else
                {
                    // Without a permanent candidate, the rental choice follows the same rule
                    // directly: a dialog for several rentals, and the only one otherwise.
                    if (plstR.Count > 1)
                    {
                        frmSelectRentalLicnese frmSelectRental2 = new frmSelectRentalLicnese(plstR);
                        dlret = frmSelectRental2.ShowDialog();

                        if (Enum.GetName(typeof(DialogResult), dlret) == "OK")
                        {
                            string retEcId = frmSelectRental2.CheckEcId;
                            RentalTicket rt = plstR.Find(obj => (obj.EccubeId == retEcId));
                            retTkInfo = new TicketInfomation(pOrder, rt.ConvertTicketIdResult());
                        }
                        else
                        {
                            throw new TicketNotFoundException();
                        }
                    }
                    else
                    {
                        RentalTicket rt2 = plstR[0];
                        retTkInfo = new TicketInfomation(pOrder, rt2.ConvertTicketIdResult());
                    }
                }
            }

            // Stays null only when plstR was empty, since every other path either assigns a ticket
            // or throws.
            return retTkInfo;
        }

    }
}
