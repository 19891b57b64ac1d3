/*
 * Runs batch license activation and removal over a list of Ticket rows and writes a verdict into
 * each row. ActivateAll works in repeated passes. Each pass asks BelratiaEcCubeApi for new and
 * upgrade ticket ids, expands them into per-license entries with getTicketDetail, calls
 * ActivateProcess once per TicketId and Serial group, and reports every added license back.
 * deActivateAll does the same for removal in a single pass. Both share the _tickets list and the
 * LicenseStore singleton, report through the Progress and ProgText delegates, and end with exactly
 * one Callback call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using License.WibuLcGatewayApi;
using System.IO;
using System.Text;
using LicenseManager;
using static License.TicketService;
using Properties = LicenseManager.Properties;

namespace License
{

    /// <summary>
    /// Holds one ticket list for its whole life; both public batch methods work on that same list
    /// and neither resets the flags a previous run left on it.
    /// </summary>
    public class TicketBroker
    {

        /// <summary>
        /// The list given to the constructor, kept by reference and not copied. Both batch methods
        /// change its entries in place (ActivationKbn, ErrMsg, ActivateCnt, and in deActivateAll
        /// also TicketId and ItemId), and the callback and Tickets hand back this same object.
        /// </summary>
        private List<Ticket> _tickets;
        public bool Cancel { get; set; }
        public List<Ticket> Tickets
        {
            get { return _tickets; }
        }

        #region "定数"
        /// <summary>
        /// Once the error count reaches this value, both the activation loop and the release loop
        /// stop, and the callback reports failure.
        /// </summary>
        private readonly int MaxErrCount = 10;
        /// <summary>
        /// Caps the outer passes of ActivateAll. mugenCnt rises by one per pass and drops back to
        /// zero after each successful ActivateProcess call, so the cap counts passes in a row with
        /// no successful activation rather than passes in total; deActivateAll does not use it.
        /// </summary>
        private readonly int MugenLoopMax = 100;
        /// <summary>
        /// ActivationKbn values. ACTIVATION appears only on the working copies and marks a ticket
        /// id still to process; NOT-FOUND-TICKET, NG and OK on a shared entry are final, and later
        /// passes of ActivateAll skip any ticket holding one of them.
        /// </summary>
        public static readonly string KBN_ACTIVATION = "ACTIVATION";
        public static readonly string KBN_NOT_FOUND_TICKET = "NOT-FOUND-TICKET";
        public static readonly string KBN_OK = "OK";
        public static readonly string KBN_NG = "NG";
        /// <summary>
        /// getTicketDetail sets NEW on licenses ready to activate and UNINSTALL on licenses ready
        /// to remove; only entries with these flags are grouped and handed to ActivateProcess.
        /// </summary>
        public static readonly string KBN_NEW = "NEW";
        public static readonly string KBN_UNINSTALL = "UNINSTALL";
        /// <summary>
        /// Kinds recorded in each ActivateErrException that ActivateProcess throws: UNINSTALL for
        /// removal and REPAIR for activation.
        /// </summary>
        private readonly string KIND_UNINSTALL = "UNINSTALL";
        private readonly string KIND_NEW_OR_UPGRADE = "NEW_OR_UPGRADE";
        private readonly string KIND_REPAIR = "REPAIR";
        /// <summary>
        /// Log targets of the two batch methods; some writes below pass an empty path instead of
        /// these.
        /// </summary>
        private readonly string LOG_PATH_ACTIVATE = "log/AllActivateLog";
        private readonly string LOG_PATH_DEACTIVATE = "log/AllDeActivateLog";
        #endregion

        /// <summary>
        /// Keeps the list by reference. An empty list makes ActivateAll stop after one pass and
        /// deActivateAll do nothing, both reporting success; a null list makes the first access
        /// throw inside the outer try, so the callback reports failure and passes null back.
        /// </summary>
        public TicketBroker(List<Ticket> lstTickets)
        {
            this._tickets = lstTickets;
        }

        /// <summary>
        /// ret is the overall success flag, cancel echoes the cancellation token, and retTickets is
        /// the shared _tickets list in both batch methods.
        /// </summary>
        public delegate void Callback(bool ret, bool cancel, List<Ticket> retTickets);
        public delegate void ProgText(string value);
        /// <summary>
        /// Receives a running count of finished tickets or licenses, not a percentage.
        /// </summary>
        public delegate void Progress(int value);

        #region "パブリック メソッド"
        /// <summary>
        /// 全チケット全アクティベート処理
        /// </summary>
        /// <remarks></remarks>
        public void ActivateAll(bool bSingleActivate, Callback callBack, Progress prg, ProgText prgText, CancellationToken ct, bool dongle = false)
        {

            // ActivateAll loops until a pass finds no ticket id left to activate. Both flags start
            // true so the first pass always runs, and each pass then recomputes them from its own
            // working lists.
            bool newExist = true, upgradeExist = true;

            var setting = WizardSetting.GetInstance();

            // errCnt adds up failures over all passes and groups; mugenCnt counts passes since the
            // last successful activation.
            var errCnt = 0;
            var mugenCnt = 0;

            // Set only when an exception escapes to the outer catch; together with the two limits
            // it decides the callback's success flag.
            var proErr = false;

            try
            {

                // Each pass re-collects ticket ids only for tickets not yet settled and activates
                // what it finds. The loop ends when no ACTIVATION entry is found, when
                // cancellation is seen at the top, or when either limit is reached.
                while (newExist | upgradeExist)
                {

                    if (ct.IsCancellationRequested)
                    {
                        LogManager.Write("中止が押されました。", LOG_PATH_ACTIVATE);
                        break;
                    }

                    // When both limits are reached in the same pass, the MugenLoopMax message is
                    // the one shown; the log line records both counters either way.
                    if (errCnt >= MaxErrCount || mugenCnt >= MugenLoopMax)
                    {
                        if (mugenCnt >= MugenLoopMax)
                        {
                            prgText("処理数が最大に達したため、強制終了しました。");
                        }
                        else
                        {
                            prgText("エラー発生件数が最大に達したため、強制終了しました。");
                        }

                        LogManager.Write("最大に達しました。強制終了します。ErrCnt:" + errCnt.ToString() + "　MugenLoopCnt:" + mugenCnt.ToString(),LOG_PATH_ACTIVATE);
                        break;
                    }


                    prgText("ライセンスを取得中");
                    // Counted before any work, so a pass that throws or activates nothing still
                    // uses up one of the MugenLoopMax passes.
                    mugenCnt++;


                    // Two shallow copies made for each pass and aligned by index with _tickets, so
                    // position i in every list is the same ticket and the loop below can write
                    // results by i. The copies are made before this pass's changes, so a skipped
                    // ticket keeps its old flag in them, which is never ACTIVATION.
                    List<Ticket> newTicketIdList = _tickets.Select(item => item.Clone()).ToList();
                    List<Ticket> upgradeTicketIdList = _tickets.Select(item => item.Clone()).ToList();

                    LogManager.Write("チケット情報を収集",LOG_PATH_ACTIVATE);
                    // One collect call per ticket, one second apart and with no delay before the
                    // first, so n tickets add n−1 seconds to each pass.
                    for (var i = 0; i < _tickets.Count; i++)
                    {

                        if (i > 0)
                        {
                            System.Threading.Thread.Sleep(1000);
                        }

                        // tk is the same object as _tickets[i], so writes through either name land
                        // in the shared list. Under single activation a ticket whose ActivateCnt
                        // is exactly 1 counts as done and skips both the subscription check and
                        // the collect call; a count of 2 or more does not match this test.
                        var tk = _tickets[i];

                        //#82504【Activator】単一認証有効なライセンスを、認証済みのライセンスを
                        if (bSingleActivate && tk.ActivateCnt == 1)
                        {

                            // Only an empty flag becomes OK; a ticket already flagged NG or
                            // NOT-FOUND-TICKET keeps that flag.
                            if (string.IsNullOrEmpty(tk.ActivationKbn))
                            {
                                tk.ActivationKbn = KBN_OK;
                            }
                            continue;
                        }

                        //製品区分が０または１（うまくいけばスキップ)
                        if (tk.ProductKbn <= (int)CmCast.PRODUCT_KBN.PRODUCT_KBN_LS && !_tickets[i].SubScComp)
                        {
                            // Runs only for product kinds at or below PRODUCT_KBN_LS whose check
                            // has not yet run.
                            LogManager.Write("サブスクチェックを開始",LOG_PATH_ACTIVATE);
                            // A false result marks the ticket NG in the shared list and in both
                            // working copies, so the settled-ticket test below skips it and
                            // neither working list offers it for activation.
                            if (!chkSubSc(tk.ProductKbn, tk.ProductCd))
                            {
                                LogManager.Write("サブスクチェック未加入：製品区分:" + tk.ProductKbn.ToString() + "：プロダクトコード:" + tk.ProductCd.ToString(), LOG_PATH_ACTIVATE);
                                _tickets[i].ErrMsg  = "サブスクリプションの加入状況をご確認ください。";
                                _tickets[i].ActivationKbn = KBN_NG;
                                newTicketIdList[i].ActivationKbn = KBN_NG;
                                upgradeTicketIdList[i].ActivationKbn = KBN_NG;
                            }
                            LogManager.Write("サブスクチェックを終了", LOG_PATH_ACTIVATE);
                        }
                        // Set whether the check passed, failed or was not needed, so the
                        // subscription check runs at most once per ticket over all passes.
                        _tickets[i].SubScComp = true;


                        //すでにチェックが実施されていれば処理しない
                        if (tk.ActivationKbn == KBN_NOT_FOUND_TICKET || tk.ActivationKbn == KBN_NG || tk.ActivationKbn == KBN_OK)
                        {
                            // Settled tickets make no collect call, and their copies keep a flag
                            // other than ACTIVATION, so they take no further part in this pass.
                            continue;
                        }

                        // Passed as logout; neither collect call reads the value passed in.
                        var logout = false;
                        // Collect request keyed by product code, feature map and product kind.
                        // ActivateAll passes 1 with an empty first value, where deActivateAll
                        // passes 3 with the ticket's own EcCubId.
                        var collectInfo = new CollectInfo(
                            "",
                            tk.ProductCd.ToString(),
                            tk.FeatureMap,
                            1,
                            tk.ProductKbn
                        );

                        //収集API
                        var prm = new BelratiaApiRequest.getTicketIdParamForCollect(collectInfo);
                        // A rental ticket gets only a new-ticket id; its upgrade copy keeps
                        // whatever TicketId it was cloned with.
                        if (tk.Rental)
                        {
                            BelratiaApiResult.RentalTicketResult rtn = BelratiaEcCubeApi.GetEcCubeApi().getRentalTicketForCollect(prm, logout);
                            // Replace strips the returned prefixes: "1:T100" becomes "T100", while
                            // "0:" alone becomes an empty string, which the tests below read as no
                            // ticket. Replace removes the pattern anywhere in the string, not only
                            // at the start.
                            newTicketIdList[i].TicketId = rtn.ticketId[0].Replace("1:", "").Replace("0:", "");
                            newTicketIdList[i].ItemId = rtn.itemIdentification[0].Replace("1:", "").Replace("0:", ""); 
                        }
                        else
                        {
                            // Index 0 of the result feeds the new list and index 1 the upgrade
                            // list, which strips "2:" instead of "1:"; for example ["1:A","2:B"]
                            // gives new id A and upgrade id B, and ["0:","2:B"] gives upgrade id B
                            // only.
                            BelratiaApiResult.ticketIdResult rtn = BelratiaEcCubeApi.GetEcCubeApi().getTicketIdForCollect(prm, "1", logout);
                            newTicketIdList[i].TicketId = rtn.ticketId[0].Replace("1:", "").Replace("0:", "");
                            newTicketIdList[i].ItemId = rtn.itemIdentification[0].Replace("1:", "").Replace("0:", "");
                            upgradeTicketIdList[i].TicketId = rtn.ticketId[1].Replace("2:", "").Replace("0:", "");
                            upgradeTicketIdList[i].ItemId = rtn.itemIdentification[1].Replace("2:", "").Replace("0:", ""); ;
                        }


                        //すべてのリストにチケットがなければチケットなしフラグ
                        if (string.IsNullOrEmpty(newTicketIdList[i].TicketId)
                            & string.IsNullOrEmpty(upgradeTicketIdList[i].TicketId))
                        {
                            // Set on the shared entry, so the ticket is settled and later passes
                            // skip it.
                            _tickets[i].ActivationKbn = KBN_NOT_FOUND_TICKET;
                        }


                        //新規チケットなし
                        if (string.IsNullOrEmpty(newTicketIdList[i].TicketId))
                        {
                            // Each working list gets its own verdict for this ticket; only
                            // ACTIVATION entries count toward newExist and upgradeExist below.
                            newTicketIdList[i].ActivationKbn = KBN_NOT_FOUND_TICKET;
                        }
                        else
                        {
                            newTicketIdList[i].ActivationKbn = KBN_ACTIVATION;
                        }


                        //アップグレードチケットなし
                        if (string.IsNullOrEmpty(upgradeTicketIdList[i].TicketId))
                        {
                            upgradeTicketIdList[i].ActivationKbn = KBN_NOT_FOUND_TICKET;
                        }
                        else
                        {
                            upgradeTicketIdList[i].ActivationKbn = KBN_ACTIVATION;
                        }
                    }


                    LogManager.Write("チケット情報を収集が完了",LOG_PATH_ACTIVATE);
                    prgText("ライセンスの取得が完了しました。");

                    // cnt is the number of settled shared tickets and is sent to the Progress
                    // delegate; under single activation it is raised further as each license is
                    // added.
                    var cnt = _tickets.FindAll(obj => obj.ActivationKbn == KBN_NOT_FOUND_TICKET
                                                || obj.ActivationKbn == KBN_NG
                                                || obj.ActivationKbn == KBN_OK).Count();
                    prg(cnt);


                    // Computed from this pass's lists alone, so a pass that finds no ticket id
                    // ends the outer loop.
                    newExist = newTicketIdList.Exists(obj => obj.ActivationKbn == KBN_ACTIVATION);
                    upgradeExist = upgradeTicketIdList.Exists(obj => obj.ActivationKbn == KBN_ACTIVATION);

                    if (newExist | upgradeExist)
                    {
                        LogManager.Write(string.Format("ライセンスあり。新規チケット存在：{0}、更新チケット存在：{1}", newExist, upgradeExist), LOG_PATH_ACTIVATE);
                        prgText("ライセンス認証を開始します。");
                        //アップグレードチケットがあるもの > 新規チケットがあるものの順に実施
                        var count = 0;
                        // count 0 handles the upgrade list and count 1 the new list, skipping a
                        // list with no ACTIVATION entry. count is read again further down to pick
                        // the list that receives the OK flag.
                        while (count < 2)
                        {

                            if (count == 0 && !upgradeExist)
                            {
                                count++;
                                continue;
                            }
                            if (count == 1 && !newExist)
                            {
                                count++;
                                continue;
                            }
                            List<Ticket> tickets;
                            if (count == 0)
                                tickets = upgradeTicketIdList;
                            else
                                tickets = newTicketIdList;

                            LogManager.Write("チケットの詳細を取得します。",LOG_PATH_ACTIVATE);
                            // The working list is replaced by getTicketDetail's result, a new list
                            // with one entry per matched license, so its positions no longer line
                            // up with _tickets. From here results are matched back by ProductCd
                            // and FeatureMap, and the OK flag further down goes into the original
                            // working list, not into this result.
                            tickets = getTicketDetail(1, tickets, dongle);

                            List<Ticket> NGLst = tickets.FindAll(obj => obj.ActivationKbn == KBN_NG);
                            if (NGLst.Count > 0)
                            {
                                LogManager.Write("チケットの詳細により認証不可なチケットがありました。",LOG_PATH_ACTIVATE);
                                int i = 0;
                                foreach (Ticket NgItem in NGLst)
                                {
                                    // FindIndex returns the first match, so when two shared
                                    // tickets have the same ProductCd and FeatureMap only the
                                    // first one is flagged NG; a result with no match only adds to
                                    // errCnt.
                                    int iTargetNgIndex = _tickets.FindIndex(obj => (obj.ProductCd == NgItem.ProductCd && obj.FeatureMap == NgItem.FeatureMap));

                                    if (iTargetNgIndex == -1)
                                    {

                                        LogManager.Write(string.Format("{0}件目認証不可チケット　チケットID：不明 プロダクトコード:{1}フィーチャー：{2}", i, NgItem.ProductCd, NgItem.FeatureMap.ToString()), LOG_PATH_ACTIVATE);
                                        errCnt++;
                                        continue;
                                    }
                                    else
                                    {
                                        _tickets[iTargetNgIndex].ActivationKbn = KBN_NG;
                                        i++;
                                        LogManager.Write(string.Format("{0}件目認証不可チケット　チケットID：{1}　プロダクトコード:{2}フィーチャー：{3}", i, _tickets[iTargetNgIndex].TicketId, NgItem.ProductCd, NgItem.FeatureMap.ToString()), LOG_PATH_ACTIVATE);
                                    }
                                }
                            }
                            LogManager.Write("チケットの詳細の取得処理が完了しました。",LOG_PATH_ACTIVATE);

                            // One activation call per TicketId and Serial pair. For example, three
                            // NEW licenses on ticket T1 that share one serial form one group and
                            // go out in a single ActivateProcess call carrying all three license
                            // ids.
                            foreach (var item in tickets.FindAll(obj => obj.ActivationKbn == KBN_NEW).GroupBy(obj => new { obj.TicketId, obj.Serial }))
                            {

                                // Cancellation is checked between groups, so a call that has
                                // already started runs to its end.
                                if (ct.IsCancellationRequested)
                                {
                                    break;
                                }

                                LogManager.Write("チケットID：" + item.Key.TicketId + "の認証処理開始", LOG_PATH_ACTIVATE);

                                // ticketLicenseId and wkFT grow in step: every item after the
                                // first adds ';' to both, so slot j in each describes the same
                                // item. A skipped item still leaves its separator, giving an empty
                                // slot as in "101;;103", which the split loops below pass over.
                                string ticketLicenseId = "";
                                JsonCmContainerType container = null;
                                var cnt2 = 0;
                                string wkFT = "";

                                // wkProcess records the last step reached; only the
                                // unexpected-error log below reads it.
                                string wkProcess = "START";
                                wkProcess = "COLLECT_LICENSEID_START";

                                foreach (Ticket iItem in item)
                                {
                                    if (cnt2 > 0)
                                    {
                                        ticketLicenseId += ";";
                                        wkFT += ";";
                                    }

                                    //すでに認証されていたらスキップ
                                    if (bSingleActivate)
                                    {
                                        LogManager.Write("単一認証有効のため、現在の認証状況を確認します。", LOG_PATH_ACTIVATE);
                                        // Sums ActivateCnt over every shared ticket with this
                                        // ProductCd and FeatureMap. Any total above zero means the
                                        // license already counts as activated, so it is flagged OK
                                        // and left out of the call.
                                        var chkActiveCnt = (from ticket in _tickets
                                                            where (ticket.ProductCd == iItem.ProductCd && ticket.FeatureMap == iItem.FeatureMap)
                                                            group ticket by new { ticket.ProductCd, ticket.FeatureMap } into g
                                                            select new { ActivateCnt = g.Sum(s => s.ActivateCnt) }).ToList();

                                        if (chkActiveCnt.Count() > 0 && chkActiveCnt[0].ActivateCnt > 0)
                                        {
                                            LogManager.Write("単一認証有効ですでに認証されています。", LOG_PATH_ACTIVATE);
                                            int iTargetlestIndexSingle = _tickets.FindIndex(obj => (obj.ProductCd == iItem.ProductCd && obj.FeatureMap == iItem.FeatureMap));
                                            if (iTargetlestIndexSingle == -1)
                                            {
                                                LogManager.Write("単一認証有効ですでに認証済みですが該当データがみつからない。　チケットID：不明 プロダクトコード:" + iItem.ProductCd.ToString() + "フィーチャー：" + iItem.FeatureMap.ToString(), LOG_PATH_ACTIVATE);
                                                errCnt++;
                                                continue;
                                            }
                                            _tickets[iTargetlestIndexSingle].ActivationKbn = KBN_OK;
                                            continue;
                                        }
                                        LogManager.Write("単一認証有効のため、現在の認証状況の確認が完了しました。", LOG_PATH_ACTIVATE);
                                    }

                                    prgText(iItem.Productname + "の認証準備中。");
                                    LogManager.Write(string.Format("認証対象製品：{0} ライセンスID:{1}", iItem.Productname, iItem.LicenseId),"");

                                    // The group uses the container of its last collected item;
                                    // every license of the group goes to ActivateProcess with that
                                    // one container.
                                    container = iItem.ContainerType;

                                    ticketLicenseId += iItem.LicenseId.ToString();

                                    wkFT += string.Concat(iItem.ProductCd.ToString(), "-", iItem.FeatureMap.ToString());
                                    cnt2++;
                                }

                                wkProcess = "COLLECT_LICENSEID_END";

                                // An empty id string means every item of the group was skipped, so
                                // the group makes no call and is not counted as an error.
                                if (!string.IsNullOrEmpty(ticketLicenseId))
                                {

                                    List<LicenseData> lstLicense = null;
                                    bool actErrFlg = false;

                                    try
                                    {

                                        wkProcess = "ACTIVATION_START";
                                        var store = LicenseStore.GetInstanse();

                                        try
                                        {
                                            // This break leaves the loop over groups, which ends
                                            // work on the current list.
                                            if (ct.IsCancellationRequested)
                                            {
                                                break;
                                            }


                                            LogManager.Write("ライセンス認証を開始　チケットID：" + item.Key.TicketId + " ライセンスID:" + ticketLicenseId, LOG_PATH_ACTIVATE);
                                            prgText("ライセンスを認証中");
                                            // Activation passes an empty serial, so
                                            // ActivateProcess picks a listed container or
                                            // registers one itself. Every failure it detects comes
                                            // back as ActivateErrException, and anything else it
                                            // throws goes to the general catch below.
                                            ActivateProcess("",
                                                    container,
                                                    item.Key.TicketId,
                                                    ticketLicenseId,
                                                    TicketActivate.Operation.Activate
                                                    );

                                            // Resetting here makes MugenLoopMax a limit on passes
                                            // without a successful activation.
                                            mugenCnt = 0;

                                            wkProcess = "ACTIVATION_END";
                                            LogManager.Write("ライセンス認証が完了　チケットID：" + item.Key.TicketId + " ライセンスID:" + ticketLicenseId, LOG_PATH_ACTIVATE);
                                        }
                                        catch (ActivateErrException ex)
                                        {

                                            LogManager.Write("ライセンス認証でエラー　チケットID：" + item.Key.TicketId + " ライセンスID:" + ticketLicenseId + "　メッセージ ex:" + ex.CodeMeterInfo_ErrMsg, LOG_PATH_ACTIVATE);

                                            wkProcess = "ACTIVATE_ERR_STRAT";

                                            // The license list is read right after the failure and
                                            // checkChange2 is run on it; the code then treats
                                            // store.LstAddLicense as the licenses that were added
                                            // despite the error.
                                            lstLicense = WibuWrapper.GetLicenseAll(setting.CmActFirmCd);
                                            store.checkChange2(lstLicense);
                                            actErrFlg = true;

                                            // ldWork starts as the ids that were sent, for example
                                            // ["101","102"]. Ids found among the added licenses
                                            // are blanked, and whatever stays non-empty is treated
                                            // as failed.
                                            var ldWork = ticketLicenseId.Split(';');

                                            wkProcess = "ACTIVATE_ERR_CHECK_ADD_LICENSE_START";

                                            //一部認証されていた場合
                                            if (store.LstAddLicense.Count() > 0)
                                            {
                                                LogManager.Write("ライセンス認証でエラー　一部認証されています。失敗しているライセンスを調査します。", LOG_PATH_ACTIVATE);
                                                foreach (var ld in store.LstAddLicense)
                                                {
                                                    LogManager.Write("ライセンス認証でエラー　認証済み　プロダクトコード：" + ld.ProductCd.ToString() + "、フィーチャー：" + ld.FeatureMap.ToString(), LOG_PATH_ACTIVATE);
                                                    // int.Parse turns the store's string ProductCd into
                                                    // the ticket's int form. Only the first matching
                                                    // item's LicenseId is compared, so an added license
                                                    // matching the item with id 101 blanks the "101"
                                                    // slot and leaves "102" in place.
                                                    var lstAddedId = (from ticket in item where ((ticket.ProductCd == int.Parse(ld.ProductCd)) & (ticket.FeatureMap == ld.FeatureMap)) select new { ticket.LicenseId }).ToList();
                                                    if (lstAddedId.Count > 0)
                                                    {
                                                        for (var i = 0; i < ldWork.Length; i++)
                                                        {
                                                            LogManager.Write(string.Format("ライセンス認証でエラー　認証済みライセンスID：{0}", lstAddedId[0].LicenseId), LOG_PATH_ACTIVATE);
                                                            if (!string.IsNullOrEmpty(ldWork[i]) && uint.Parse(ldWork[i]) == lstAddedId[0].LicenseId)

                                                            {
                                                                ldWork[i] = "";
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            wkProcess = "ACTIVATE_ERR_CHECK_ADD_LICENSE_END";
                                            wkProcess = "ACTIVATE_ERR_CHECK_ERR_LICENSE_START";

                                            //認証されていないライセンスを元にチケットID取得
                                            for (var k = 0; k < ldWork.Length; k++)
                                            {
                                                if (!string.IsNullOrEmpty(ldWork[k]))
                                                {
                                                    LogManager.Write("ライセンス認証でエラー　認証されていないライセンスID：" + ldWork[k], LOG_PATH_ACTIVATE);

                                                    // Each id still left is traced to its group item and
                                                    // then to the shared ticket by ProductCd and
                                                    // FeatureMap, which is given NG and a retry message;
                                                    // no match adds to errCnt instead.
                                                    var hit = (from ticket in item where ((ticket.LicenseId == uint.Parse(ldWork[k]))) select new { ticket.TicketId, ticket.ProductCd, ticket.FeatureMap }).ToList();
                                                    if (hit.Count > 0)
                                                    {
                                                        int iTargetlestIndex2 = _tickets.FindIndex(obj => (obj.ProductCd == hit[0].ProductCd && obj.FeatureMap == hit[0].FeatureMap));
                                                        if (iTargetlestIndex2 == -1)
                                                        {
                                                            LogManager.Write("ライセンス認証でエラー　該当データがみつからない。　チケットID：不明 プロダクトコード:" + hit[0].ProductCd.ToString() + "フィーチャー：" + hit[0].FeatureMap.ToString(), LOG_PATH_ACTIVATE);
                                                            errCnt++;
                                                        }
                                                        else
                                                        {

                                                            LogManager.Write("ライセンス認証でエラー　認証失敗のIDを特定しました。フラグをたてます。チケットID：" + hit[0].TicketId + " プロダクトコード:" + hit[0].ProductCd.ToString() + " フィーチャー：" + hit[0].FeatureMap.ToString() + " LicenseId:" + ldWork[k], LOG_PATH_ACTIVATE);
                                                            _tickets[iTargetlestIndex2].ActivationKbn = KBN_NG;
                                                            _tickets[iTargetlestIndex2].ErrMsg = "認証に失敗したライセンスがあります。再度認証することで正常に認証できる場合もあります。";
                                                        }
                                                    }
                                                }
                                            }

                                            wkProcess = "ACTIVATE_ERR_CHECK_ERR_LICENSE_END";
                                            // Counts one error per failed call, however many of
                                            // its licenses failed.
                                            errCnt++;
                                            LogManager.Write("ライセンス認証でエラー　処理終了",LOG_PATH_ACTIVATE);
                                        }

                                        wkProcess = "ACTIVATE_CHECK_ADD_LICENSE_START";
                                        LogManager.Write("ライセンス認証で結果送信　処理開始", LOG_PATH_ACTIVATE);
                                        // The license list is read again in both cases, but
                                        // checkChange2 runs here only when the error path has not
                                        // already run it, so LstAddLicense is worked out once per
                                        // group.
                                        lstLicense = WibuWrapper.GetLicenseAll(setting.CmActFirmCd);
                                        if (!actErrFlg)
                                        {
                                            store.checkChange2(lstLicense);
                                        }

                                        //新しく認証されたライセンスがある場合は、ECCUBEに認証完了通知を送る
                                        if (store.LstAddLicense.Count() > 0)
                                        {
                                            prgText("ライセンス認証結果を送信中");
                                            // Each added license is matched to an item of this
                                            // group by ProductCd and FeatureMap and reported with
                                            // activationKbn 1; an added license that matches no
                                            // item in the group is only logged.
                                            foreach (var data in store.LstAddLicense)
                                            {
                                                LogManager.Write("ライセンス認証で結果送信　プロダクトコード：" + data.ProductCd.ToString() +  "　フィーチャ：" + data.FeatureMap.ToString(), LOG_PATH_ACTIVATE);
                                                wkProcess = "ACTIVATE_SEND_RESULT_TO_ECCUBE_START";

                                                var logout = false;
                                                // hit takes its fields from the group item,
                                                // including the cmactid of that item's own
                                                // container.
                                                var hit = (from ticket in item where ((ticket.ProductCd == int.Parse(data.ProductCd)) & (ticket.FeatureMap == data.FeatureMap)) select new { ticket.ProductKbn, ticket.ItemId, ticket.ContainerType.cmactid, ticket.LicenseId, ticket.TicketId, ProductName = ticket.Productname }).ToList();

                                                if (hit.Count() > 0)
                                                {
                                                    LogManager.Write("ライセンス認証で結果送信開始　チケットID：" + hit[0].TicketId + "　プロダクトコード：" + data.ProductCd.ToString() + "　フィーチャ：" + data.FeatureMap.ToString(), LOG_PATH_ACTIVATE);
                                                    var colect = new CollectInfo();
                                                    colect.ProductKbn = hit[0].ProductKbn;
                                                    colect.ProductCd = data.ProductCd;
                                                    colect.FeatureMap = data.FeatureMap;
                                                    colect.EccubeID = data.EccubeId;
                                                    colect.ticketId = hit[0].TicketId;
                                                    colect.ItemIdentifiation = hit[0].ItemId;
                                                    colect.LicenseTicketId = hit[0].LicenseId.ToString();
                                                    colect.CmActId = hit[0].cmactid;
                                                    colect.activateTool = "1";
                                                    colect.activationKbn = 1;
                                                    // Local clock formatted as twelve digits, from year
                                                    // down to minute.
                                                    colect.ActivateDateTime = System.DateTime.Now.ToString("yyyyMMddHHmm");
                                                    colect.CmBoxSerial = data.Serial;
                                                    // The dongle flag comes from the group's shared
                                                    // container, not from the matched item's container.
                                                    colect.DongleFlg = ((container.isDongle()) ? 1 : 0);

                                                    var sendPrm = new BelratiaApiRequest.sendActivateInfoParamForCollect(colect);
                                                    // An exception from this report goes to the general
                                                    // catch below, which flags every item of the group
                                                    // NG.
                                                    BelratiaEcCubeApi.GetEcCubeApi().sendActivateInfoCollect(sendPrm, logout);

                                                    LogManager.Write("ライセンス認証で結果送信終了　チケットID：" + hit[0].TicketId + "　プロダクトコード：" + data.ProductCd.ToString() + "　フィーチャ：" + data.FeatureMap.ToString(), LOG_PATH_ACTIVATE);

                                                    List<Ticket> tmpItem = null;
                                                    // count tells which working list this group came
                                                    // from, so the OK flag is written into that original
                                                    // list rather than into getTicketDetail's result.
                                                    if (count == 0)
                                                    {
                                                        tmpItem = upgradeTicketIdList;
                                                    }
                                                    else
                                                    {
                                                        tmpItem = newTicketIdList;
                                                    }

                                                    //ここはビジネスロジックとして、それぞれのスレッドのObjectを調べて再格納する
                                                    int iTargetAddIndex = tmpItem.FindIndex(obj => (obj.TicketId == colect.ticketId && obj.ProductCd == int.Parse(colect.ProductCd) && obj.FeatureMap == colect.FeatureMap));

                                                    // A license reported as sent but not found in the
                                                    // working list adds to errCnt and does not touch the
                                                    // shared ticket.
                                                    if (iTargetAddIndex == -1)
                                                    {
                                                        LogManager.Write("ライセンス認証で結果送信　リストで該当データがみつからない。　チケットID：" + colect.ticketId + " プロダクトコード:" + colect.ProductCd.ToString() + "　フィーチャ：" + colect.FeatureMap.ToString(), LOG_PATH_ACTIVATE);
                                                        errCnt++;
                                                    }
                                                    else
                                                    {
                                                        // Only the working-list entry becomes OK. The shared
                                                        // entry instead has its ActivateCnt raised, which
                                                        // the single-activation tests of later passes read.
                                                        tmpItem[iTargetAddIndex].ActivationKbn = KBN_OK;

                                                        iTargetAddIndex = _tickets.FindIndex(obj => (obj.ProductCd == int.Parse(colect.ProductCd) && obj.FeatureMap == colect.FeatureMap));

                                                        if (iTargetAddIndex == -1)
                                                        {
                                                            LogManager.Write("ライセンス認証で結果送信　元データにおいて該当データがみつからない。　チケットID：" + colect.ticketId + " プロダクトコード:" + colect.ProductCd.ToString() + "　フィーチャ：" + colect.FeatureMap.ToString(), LOG_PATH_ACTIVATE);
                                                            errCnt++;
                                                        }
                                                        else
                                                        {
                                                            var targetObj = _tickets[iTargetAddIndex];
                                                            targetObj.ActivateCnt = targetObj.ActivateCnt + 1;

                                                            // Under single activation each added license moves
                                                            // the progress count up by one from the settled
                                                            // count.
                                                            if (bSingleActivate)
                                                            {
                                                                cnt++;
                                                                prg(cnt);
                                                            }

                                                            prgText(hit[0].ProductName + "のライセンスが追加されました。");
                                                            LogManager.Write("ライセンス認証で結果送信が完了　製品名：" + hit[0].ProductName, LOG_PATH_ACTIVATE);

                                                            wkProcess = "ACTIVATE_SEND_RESULT_TO_ECCUBE_END";
                                                        }
                                                    }
                                                }
                                                else
                                                {

                                                    // A license added by the call but matching no item
                                                    // of this group is only logged; no flag or count
                                                    // changes.
                                                    wkProcess = "ACTIVATE_SEND_RESULT_TO_ECCUBE_NOTFOUND_LICENSE_START";
                                                    LogManager.Write("まとめて認証：以前に認証に失敗したものも含めて追加されました。", LOG_PATH_ACTIVATE);
                                                    var sb = new StringBuilder();
                                                    sb.Append("EccubeId:" + data.EccubeId + ",");
                                                    sb.Append("ProductCd:" + data.ProductCd + ",");
                                                    sb.Append("FeatureMap:" + data.FeatureMap.ToString() + ",");
                                                    LogManager.Write("修復により追加されたライセンス情報：" + sb.ToString(), LOG_PATH_ACTIVATE);
                                                    LogManager.Write("まとめて認証：以前に認証に失敗したものも含めて追加されました 終わり", LOG_PATH_ACTIVATE);

                                                    wkProcess = "ACTIVATE_SEND_RESULT TO_ECCUBE_NOTFOUND_LICENSE_END";
                                                }
                                            }
                                        }

                                        wkProcess = "ACTIVATE_CHECK_ADD_LICENSE_END";
                                        // Leaves the latest license list in the LicenseStore
                                        // singleton, which every group and both batch methods use.
                                        store.lstLicense = lstLicense;
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any other exception in the group's work counts once.
                                        // Each non-empty slot of ticketLicenseId is then paired
                                        // with the same slot of wkFT, where "5-2" splits into
                                        // ProductCd 5 and FeatureMap 2, and the first shared
                                        // ticket with that pair is flagged NG.
                                        errCnt++;
                                        prgText("エラーが発生しました。詳細をログに記録します。");
                                        var errLicenseIds = ticketLicenseId.Split(';');
                                        var errFTs = wkFT.Split(';');
                                        for (var j = 0; j < errLicenseIds.Length; j++)
                                        {
                                            if (!string.IsNullOrEmpty(errLicenseIds[j]))
                                            {
                                                var cds = errFTs[j].Split('-');
                                                int iTargetErrIndex = _tickets.FindIndex(obj => (obj.ProductCd == int.Parse(cds[0]) && obj.FeatureMap == uint.Parse(cds[1])));
                                                if (iTargetErrIndex == -1)
                                                {
                                                    LogManager.Write("不明なエラー エラーデータ特定できませんでした。", LOG_PATH_ACTIVATE);
                                                    errCnt++;
                                                }
                                                else
                                                {
                                                    _tickets[iTargetErrIndex].ActivationKbn = KBN_NG;
                                                    _tickets[iTargetErrIndex].ErrMsg = "不明なエラーにより、認証が正常に完了できませんでした。";
                                                    var sb = new StringBuilder();
                                                    sb.Append("TicketId:" + item.Key.TicketId + ",");
                                                    sb.Append("LicenseId:" + errLicenseIds[j] + ",");
                                                    sb.Append("ProductCd:" + cds[0] + ",");
                                                    sb.Append("FeatureMap:" + cds[1] + ",");
                                                    sb.Append("ErrMsg:" + ex.Message);
                                                    LogManager.Write("まとめて認証：不明なエラー：" + sb.ToString(), LOG_PATH_ACTIVATE);
                                                }
                                            }
                                        }
                                        LogManager.Write("まとめて認証：不明なエラー：PROCESS:" + wkProcess + ",TicketID:" + item.Key.TicketId + ":ErrMsg:" + ex.Message, LOG_PATH_ACTIVATE);
                                    }

                                    // Checked after every group, so a limit or cancellation stops
                                    // the current list at once; the same test after the list ends
                                    // the inner loop, and the check at the top of the next pass
                                    // ends the outer loop.
                                    if (errCnt >= MaxErrCount || mugenCnt >= MugenLoopMax || ct.IsCancellationRequested)
                                    {
                                        break;
                                    }
                                }
                            }

                            count++;
                            // Uses the non-short-circuit |, so all three conditions are evaluated
                            // each time.
                            if (ct.IsCancellationRequested | errCnt >= MaxErrCount | mugenCnt >= MugenLoopMax)
                            {
                                break;
                            }
                        }

                    }
                }

                // Also reached after cancellation or a limit, because those exits only break out
                // of the loops.
                prgText("ライセンス認証が完了しました。");
                LogManager.Write("まとめて認証が正常に完了しました。", LOG_PATH_ACTIVATE);

            }
            catch (Exception ex)
            {
                // Any exception outside the per-group handling, such as from a collect call, a
                // subscription check or getTicketDetail, ends the whole batch and makes the
                // callback report failure.
                prgText("予期せぬエラーが発生しました。認証を中止します。");
                var sb = new StringBuilder();
                sb.Append("ErrMsg:" + ex.Message);
                proErr = true;
                LogManager.Write("まとめて認証：不明なエラー：" + sb.ToString(), LOG_PATH_ACTIVATE);
            }

            // The result counts as failed when a limit was reached, or when an unexpected error
            // escaped. Cancellation is passed along separately.
            callBack((((errCnt >= MaxErrCount || mugenCnt >= MugenLoopMax || proErr) ? 0 : 1)) != 0, ct.IsCancellationRequested, _tickets);

        }

        /// <summary>
        /// Sends the product kind and code as strings and returns the API's answer; ActivateAll
        /// flags the ticket NG when it is false.
        /// </summary>
        private bool chkSubSc(int pKbn, int productCd)
        {
            var cs = new BelratiaApiRequest.checkSubScriptionParam();
            cs.ProductKbn = pKbn.ToString();
            cs.ProductCd = productCd.ToString();
            return BelratiaEcCubeApi.GetEcCubeApi().checkSubScription(cs);
        }


        /// <summary>
        /// 全チケット全ディアクトベート処理
        /// </summary>
        /// <remarks></remarks>
        public void deActivateAll(Callback callBack, Progress prg, ProgText prgText, CancellationToken ct, bool dongle = false)
        {
            // deActivateAll makes a single pass: collect removal ticket ids, expand them with
            // getTicketDetail in mode 2, and call ActivateProcess once per TicketId and Serial
            // group. errCnt adds up failures over all groups.
            var errCnt = 0;

            bool proErr = false;

            // Counts licenses confirmed removed; each new value goes to the Progress delegate.
            int okCnt = 0;

            try
            {
                LogManager.Write("チケット情報を収集開始",LOG_PATH_DEACTIVATE);
                prgText("ライセンスを取得中");
                // Unlike ActivateAll, this writes TicketId and ItemId directly into the shared
                // entries, which getTicketDetail then reads; there are no working copies and no
                // retry pass. Calls are spaced one second apart, as in activation.
                for (var i = 0; i < _tickets.Count; i++)
                {
                    if (i > 0)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                    int productKbn = _tickets[i].ProductKbn;
                    // Keyed by the ticket's EcCubId, with mode 3 both here and in the collect
                    // call.
                    var collectInfo = new CollectInfo(
                        _tickets[i].EcCubId,
                        _tickets[i].ProductCd.ToString(),
                        _tickets[i].FeatureMap,
                        3,
                        productKbn
                    );

                    //収集API
                    var prm_delM = new BelratiaApiRequest.getTicketIdParamForCollect(collectInfo);
                    var logout = false;
                    BelratiaApiResult.ticketIdResult rtn = BelratiaEcCubeApi.GetEcCubeApi().getTicketIdForCollect(prm_delM, "3", logout);
                    // Only index 0 of the result is used, with the same prefix stripping as
                    // activation: "1:T100" gives "T100" and "0:" gives an empty string.
                    _tickets[i].TicketId = rtn.ticketId[0].Replace("1:", "").Replace("0:", ""); ;
                    _tickets[i].ItemId = rtn.itemIdentification[0].Replace("1:", "").Replace("0:", "");

                    //チケットなし
                    if (string.IsNullOrEmpty(_tickets[i].TicketId))
                    {
                        _tickets[i].ErrMsg = "解除に必要な情報を取得できません。このライセンスを認証したログインIDでログインしているかをご確認ください。";
                        _tickets[i].ActivationKbn = KBN_NOT_FOUND_TICKET;
                    }
                }

                // Mode 2 makes getTicketDetail choose containers by each item's CmActId and flag
                // removable licenses UNINSTALL; shared entries already flagged NOT-FOUND-TICKET or
                // NG are left out there.
                var tickets = getTicketDetail(2, _tickets, dongle);
                LogManager.Write("チケット情報を収集完了",LOG_PATH_DEACTIVATE);

                List<Ticket> NGLst = tickets.FindAll(obj => obj.ActivationKbn == KBN_NG);
                if (NGLst.Count > 0)
                {

                    int i = 0;
                    foreach (Ticket NgItem in NGLst)
                    {
                        // NG results are matched back by ProductCd and FeatureMap and only the
                        // first match is flagged, while the later removal steps match by EcCubId.
                        int iTargetNgIndex = _tickets.FindIndex(obj => (obj.ProductCd == NgItem.ProductCd && obj.FeatureMap == NgItem.FeatureMap));

                        if (iTargetNgIndex == -1)
                        {

                            LogManager.Write(string.Format("{0}件目解除不可チケット　チケットID：不明 プロダクトコード:{1}フィーチャー：{2}", i, NgItem.ProductCd, NgItem.FeatureMap.ToString()), LOG_PATH_DEACTIVATE);
                            errCnt++;

                        }
                        else
                        {
                            _tickets[iTargetNgIndex].ActivationKbn = KBN_NG;
                            i++;
                            LogManager.Write(string.Format("{0}件目解除不可チケット　チケットID：{1} プロダクトコード:{2}フィーチャー：{3}", i, _tickets[iTargetNgIndex].TicketId, NgItem.ProductCd, NgItem.FeatureMap.ToString()), LOG_PATH_DEACTIVATE);
                        }

                    }
                }

                var setting = WizardSetting.GetInstance();
                // Grouped by TicketId and Serial as in activation, but here the group's Serial is
                // passed to ActivateProcess, so the removal targets that container.
                foreach (var item in tickets.FindAll(tk => tk.ActivationKbn == KBN_UNINSTALL).GroupBy(tk => new { tk.TicketId, tk.Serial }))
                {
                    LogManager.Write("チケットID：" + item.Key.TicketId + "の解除処理開始", LOG_PATH_DEACTIVATE);
                    // The three strings grow in step with one slot per item; every item adds an
                    // entry, so items with ids 201 and 202 give "201;202", "5-1;5-2" and their two
                    // EcCubIds.
                    string ticketLicenseId = "";
                    string wkFT = "";
                    string wkECCUBEID = "";
                    string wkProcess = "START";

                    wkProcess = "COLLECT_LICENSEID_START";
                    JsonCmContainerType container = null;

                    int cnt = 0;
                    foreach (var iItem in item)
                    {

                        if (cnt > 0)
                        {
                            ticketLicenseId += ";";
                            wkFT += ";";
                            wkECCUBEID += ";";
                        }

                        container = iItem.ContainerType;
                        ticketLicenseId += iItem.LicenseId.ToString();
                        wkFT += string.Concat(iItem.ProductCd, "-", iItem.FeatureMap.ToString());
                        wkECCUBEID += iItem.EcCubId.ToString();

                        cnt++;
                    }


                    var actErrFlg = false;

                    try
                    {
                        wkProcess = "DEACTIVATION_START";
                        var store = LicenseStore.GetInstanse();
                        List<LicenseData> lstLicense = null;

                        try
                        {
                            // This break leaves the loop over groups, so no group after it is
                            // tried.
                            if (ct.IsCancellationRequested)
                            {
                                break;
                            }

                            LogManager.Write("ライセンス解除を開始　チケットID：" + item.Key.TicketId + " ライセンスID:" + ticketLicenseId, LOG_PATH_DEACTIVATE);
                            prgText("ライセンスを解除中");
                            ActivateProcess(item.Key.Serial,
                                    container,
                                    item.Key.TicketId,
                                    ticketLicenseId,
                                    TicketActivate.Operation.Deactivate
                                    );
                            wkProcess = "DEACTIVATION_END";
                            LogManager.Write("ライセンス解除が完了　チケットID：" + item.Key.TicketId + " ライセンスID:" + ticketLicenseId, LOG_PATH_DEACTIVATE);
                        }
                        catch (ActivateErrException ex)
                        {
                            LogManager.Write("ライセンス解除でエラー　チケットID：" + item.Key.TicketId + " ライセンスID:" + ticketLicenseId + "　メッセージ ex:" + ex.CodeMeterInfo_ErrMsg, LOG_PATH_DEACTIVATE);

                            //一部解除されていた場合、解除対象IDを作成

                            wkProcess = "DEACTIVATE_ERR_STRAT";

                            // Handled as in activation, but removed licenses come from
                            // store.LstDelLicense and are matched by EcCubId instead of by product
                            // and feature.
                            lstLicense = WibuWrapper.GetLicenseAll(setting.CmActFirmCd);
                            store.checkChange2(lstLicense);
                            actErrFlg = true;

                            var ldWork = ticketLicenseId.Split(';');

                            wkProcess = "DEACTIVATE_ERR_CHECK_DEL_LICENSE_START";

                            if (store.LstDelLicense.Count() > 0)
                            {
                                LogManager.Write("ライセンス解除でエラー　一部解除されています。失敗しているライセンスを調査します。", LOG_PATH_DEACTIVATE);
                                foreach (var ld in store.LstDelLicense)
                                {
                                    LogManager.Write("ライセンス解除でエラー　解除済み　プロダクトコード：" + ld.ProductCd.ToString() + "、フィーチャー：" + ld.FeatureMap.ToString() + "、ECCUBEID：" + ld.EccubeId, LOG_PATH_DEACTIVATE);

                                    // Only the first group item with that EcCubId is compared; its
                                    // id's slot is blanked, so the remaining ids are treated as
                                    // not removed.
                                    var lstAddedId = (from ticket in item where ((ticket.EcCubId == ld.EccubeId)) select new { ticket.LicenseId }).ToList();

                                    if (lstAddedId.Count > 0)
                                    {
                                        for (var i = 0; i < ldWork.Length; i++)
                                        {
                                            LogManager.Write(string.Format("ライセンス解除でエラー　解除済み　ライセンスID：{0}", lstAddedId[0].LicenseId), LOG_PATH_DEACTIVATE);
                                            if (!string.IsNullOrEmpty(ldWork[i]) && uint.Parse(ldWork[i]) == lstAddedId[0].LicenseId)

                                            {
                                                ldWork[i] = "";
                                            }

                                        }
                                    }
                                }
                            }

                            wkProcess = "DEACTIVATE_ERR_CHECK_DEL_LICENSE_END";

                            wkProcess = "DEACTIVATE_ERR_CHECK_ERR_LICENSE_START";
                            //認証されていないライセンスを元にチケットID取得
                            for (var j = 0; j < ldWork.Length; j++)
                            {
                                if (!string.IsNullOrEmpty(ldWork[j]))
                                {
                                    LogManager.Write("ライセンス解除でエラー　解除されていないライセンスID：" + ldWork[j], LOG_PATH_DEACTIVATE);

                                    var hit = (from ticket in item where ((ticket.LicenseId == uint.Parse(ldWork[j]))) select new { ticket.TicketId, ticket.ProductCd, ticket.FeatureMap, EcCubeId = ticket.EcCubId }).ToList();
                                    if (hit.Count() > 0)
                                    {
                                        // The shared ticket is found by EcCubId, and the message
                                        // set on it is the same text the activation path uses.
                                        int iTargetlestIndex2 = _tickets.FindIndex(obj => (obj.EcCubId == hit[0].EcCubeId));
                                        if (iTargetlestIndex2 == -1)
                                        {
                                            LogManager.Write("ライセンス解除でエラー　該当データがみつからない。　チケットID：不明 プロダクトコード:" + hit[0].ProductCd.ToString() + "　フィーチャー：" + hit[0].FeatureMap.ToString(), LOG_PATH_DEACTIVATE);
                                            errCnt++;
                                        }
                                        else
                                        {
                                            LogManager.Write("ライセンス解除でエラー　解除失敗のIDを特定しました。フラグをたてます。ECCUBEID:" + _tickets[iTargetlestIndex2].EcCubId, LOG_PATH_DEACTIVATE);
                                            _tickets[iTargetlestIndex2].ActivationKbn = KBN_NG;
                                            _tickets[iTargetlestIndex2].ErrMsg = "認証に失敗したライセンスがあります。再度認証することで正常に認証できる場合もあります。";
                                            LogManager.Write("ライセンス解除でエラー　処理終了", LOG_PATH_DEACTIVATE);
                                        }
                                    }
                                }
                            }
                            wkProcess = "DEACTIVATE_ERR_CHECK_ERR_LICENSE_END";
                            //ここでエラーとして出力しない（最大回数エラー出力制御を反映するため）
                            errCnt++;
                        }


                        wkProcess = "DEACTIVATE_CHECK_DEL_LICENSE_START";
                        LogManager.Write("ライセンス認証で結果送信　処理開始", LOG_PATH_DEACTIVATE);
                        // As in activation, checkChange2 runs here only when the error path has
                        // not already run it.
                        lstLicense = WibuWrapper.GetLicenseAll(setting.CmActFirmCd);
                        if (!actErrFlg)
                        {
                            store.checkChange2(lstLicense);
                        }

                        //新しく解除成立したライセンスがある場合は、ECCUBEに認証完了通知を送る
                        if (store.LstDelLicense.Count() > 0)
                        {
                            prgText("ライセンス解除結果を送信中");
                            foreach (var data in store.LstDelLicense)
                            {
                                LogManager.Write("ライセンス解除で結果送信　プロダクトコード：" + data.ProductCd.ToString() + "　フィーチャ：" + data.FeatureMap.ToString(),LOG_PATH_DEACTIVATE);
                                wkProcess = "DEACTIVATE_SEND_RESULT_TO_ECCUBE_START";

                                // The result entry is found by EcCubId in getTicketDetail's list;
                                // activationKbn 2 in the report below marks it as a removal, where
                                // activation sends 1.
                                var targetTicket = tickets.Find(ticketlog => ((data.EccubeId == ticketlog.EcCubId)));

                                if (targetTicket != null)
                                {
                                    var logout = false;

                                    LogManager.Write("ライセンス解除で結果送信開始　チケットID：" + targetTicket.TicketId + "　プロダクトコード：" + data.ProductCd.ToString() + "　フィーチャ：" + data.FeatureMap.ToString(),LOG_PATH_DEACTIVATE);
                                    var colect = new CollectInfo();
                                    colect.ProductKbn = targetTicket.ProductKbn;
                                    colect.ProductCd = data.ProductCd;
                                    colect.FeatureMap = data.FeatureMap;
                                    colect.EccubeID = data.EccubeId;
                                    colect.ticketId = targetTicket.TicketId;
                                    colect.ItemIdentifiation = targetTicket.ItemId;
                                    colect.LicenseTicketId = targetTicket.LicenseId.ToString();
                                    colect.CmActId = targetTicket.ContainerType.cmactid;
                                    colect.activateTool = "1";
                                    colect.activationKbn = 2;
                                    colect.ActivateDateTime = System.DateTime.Now.ToString("yyyyMMddHHmm");
                                    colect.CmBoxSerial = data.Serial;
                                    colect.DongleFlg = ((container.isDongle()) ? 1 : 0);

                                    var sendPrm = new BelratiaApiRequest.sendActivateInfoParamForCollect(colect);
                                    BelratiaEcCubeApi.GetEcCubeApi().sendActivateInfoCollect(sendPrm, logout);

                                    LogManager.Write("ライセンス認証で結果送信終了　チケットID：" + targetTicket.TicketId + "　プロダクトコード：" + data.ProductCd.ToString() + "　フィーチャ：" + data.FeatureMap.ToString(), LOG_PATH_DEACTIVATE);

                                    LogManager.Write("ライセンス解除完了のため、フラグをたてます。",LOG_PATH_DEACTIVATE);

                                    int iTargetDelIndex = _tickets.FindIndex(obj => (obj.EcCubId == data.EccubeId));
                                    if (iTargetDelIndex == -1)
                                    {
                                        LogManager.Write("ライセンス解除でエラー　該当データがみつからない。　チケットID：不明 プロダクトコード:" + data.ProductCd.ToString() + "　フィーチャー：" + data.FeatureMap.ToString() + "、ECCUBEID：" + data.EccubeId, LOG_PATH_DEACTIVATE);
                                        errCnt++;
                                    }
                                    else
                                    {
                                        LogManager.Write("ライセンス解除完了を特定、フラグをたてます。ECCUBEID:" + _tickets[iTargetDelIndex].EcCubId, LOG_PATH_DEACTIVATE);
                                        // OK is written only over an empty flag, so a ticket the
                                        // error path already flagged NG stays NG even though its
                                        // license is gone; okCnt and the progress still move up.
                                        if (string.IsNullOrEmpty(_tickets[iTargetDelIndex].ActivationKbn))
                                        {
                                            _tickets[iTargetDelIndex].ActivationKbn = KBN_OK;
                                        }

                                        okCnt++;
                                        prg(okCnt);
                                        prgText(targetTicket.Productname + "のライセンスが解除されました。");
                                        LogManager.Write("ライセンス解除処理終了",LOG_PATH_DEACTIVATE);
                                    }
                                }
                                else
                                {

                                    wkProcess = "DEACTIVATE_SEND_RESULT_TO_ECCUBE_NOTFOUND_LICENSE_START";
                                    LogManager.Write("まとめて解除：以前に解除に失敗したものも含めて解除されました。",LOG_PATH_DEACTIVATE);
                                    var sb = new StringBuilder();
                                    sb.Append("EccubeId:" + data.EccubeId + ",");
                                    sb.Append("ProductCd:" + data.ProductCd + ",");
                                    sb.Append("FeatureMap:" + data.FeatureMap.ToString() + ",");
                                    LogManager.Write("修復により解除されたライセンス情報：" + sb.ToString(), "");
                                    LogManager.Write("まとめて解除：以前に解除に失敗したものも含めて解除されました 終わり",LOG_PATH_DEACTIVATE);
                                    wkProcess = "DEACTIVATE_SEND_RESULT TO_ECCUBE_NOTFOUND_LICENSE_END";
                                }

                            }
                            wkProcess = "DEACTIVATE_SEND_RESULT_TO_ECCUBE_END";
                        }
                        wkProcess = "DEACTIVATE_CHECK_DEL_LICENSE_END";
                        store.lstLicense = lstLicense;
                    }
                    catch (Exception ex)
                    {
                        // Slot k of the three split strings describes the same item, for example
                        // "202", "5-2" and that item's EcCubId; the shared ticket is found by
                        // EcCubId.
                        errCnt++;
                        prgText("エラーが発生しました。詳細をログに記録します。");
                        var errLicenseIds = ticketLicenseId.Split(';');
                        var errFTs = wkFT.Split(';');
                        var ecId = wkECCUBEID.Split(';');
                        for (var k = 0; k < errLicenseIds.Length; k++)
                        {
                            if (!string.IsNullOrEmpty(errLicenseIds[k]))
                            {
                                var cds = errFTs[k].Split('-');
                                int iTargetErrIndex = _tickets.FindIndex(obj => (obj.EcCubId == ecId[k]));
                                _tickets[iTargetErrIndex].ActivationKbn = KBN_NG;
                                _tickets[iTargetErrIndex].ErrMsg = "不明なエラーにより、解除に失敗ました。";
                                var sb = new StringBuilder();
                                sb.Append("TicketId:" + item.Key.TicketId + ",");
                                sb.Append("ECCUBEID:" + ecId[k] + ",");
                                sb.Append("LicenseId:" + errLicenseIds[k] + ",");
                                sb.Append("ProductCd:" + cds[0] + ",");
                                sb.Append("FeatureMap:" + cds[1] + ",");
                                sb.Append("ErrMsg:" + ex.Message);
                                LogManager.Write("まとめて解除：不明なエラー：" + sb.ToString(), "");
                            }
                        }
                        LogManager.Write("まとめて解除：不明なエラー：PROCESS:" + wkProcess + ",TicketID:" + item.Key.TicketId + ":ErrMsg:" + ex.Message, "");
                    }

                    // There is no pass cap here; only the error limit and cancellation stop the
                    // groups early.
                    if (errCnt >= MaxErrCount || ct.IsCancellationRequested)
                    {
                        break;
                    }
                }
                // On cancellation every ticket still without a flag is marked NG with a
                // cancellation message, so the caller gets a verdict for each ticket.
                if (ct.IsCancellationRequested)
                {
                    for (var j = 0; j < _tickets.Count; j++)
                    {
                        if (string.IsNullOrEmpty(_tickets[j].ActivationKbn))
                        {
                            _tickets[j].ErrMsg = "中止により解除されませんでした。";
                            _tickets[j].ActivationKbn = KBN_NG;
                        }
                    }
                }



                // errCnt at or above MaxErrCount picks the forced-stop message; otherwise the
                // completion message is shown.
                if (errCnt >= MaxErrCount)
                {
                    prgText("エラーが複数回発生したため、強制終了しました。");

                }
                else
                {
                    prgText("ライセンス解除処理完了");
                }

                // A one-second pause after the final message and before the callback.
                System.Threading.Thread.Sleep(1000);
            }
            catch (Exception ex)
            {
                prgText("予期せぬエラーが発生しました。解除を中止します。");
                var sb = new StringBuilder();
                sb.Append("ErrMsg:" + ex.Message);
                proErr = true;
                LogManager.Write("まとめて解除：不明なエラー：" + sb.ToString(), LOG_PATH_DEACTIVATE);
            }

            // Only reaching the error limit, or an unexpected error, counts as failure.
            // There is no pass cap here.
            callBack((((errCnt >= MaxErrCount || proErr)) ? 0 : 1) != 0, ct.IsCancellationRequested,_tickets);

        }
        #endregion

        #region "プライベート メソッド"
        /// <summary>
        /// ITKxシステムからチケット情報の取得しライセンスのアクティベートが可能かどうかを取得
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private List<Ticket> getTicketDetail(int mode, List<Ticket> ptk, bool dongle)
        {

            //ターゲットチケットをチケットIDごとにまとめる
            var ticketGrps = ptk.FindAll(obj => obj.ActivationKbn != TicketBroker.KBN_NOT_FOUND_TICKET && obj.ActivationKbn != KBN_NG).GroupBy(obj => new { obj.TicketId });

            // getTicketDetail builds a new list and does not change ptk. Input entries already
            // flagged NOT-FOUND-TICKET or NG are left out, and the rest are grouped by TicketId so
            // that each ticket is fetched from the gateway only once.
            var tickets = new List<Ticket>();

            JsonTicketInformation st;
            
            var setting = WizardSetting.GetInstance();

            // Gateway client created from the server URL in the application settings.
            var apiRequest = new GatewayCall(Properties.Settings.Default.UrlServer);

            var cnt = 0;
            foreach (var tkGrp in ticketGrps)
            {
                Console.WriteLine(tkGrp.Key);
                var ticketId = tkGrp.Key.TicketId;

                // Groups after the first wait one second before their request.
                if (cnt > 0)
                {
                    System.Threading.Thread.Sleep(1000);  
                }

                // Up to three tries, retried only on ServerNotFound with a one-second pause:
                // NotFound, NotFound, OK succeeds on the third try, while three NotFound results
                // throw after the third. Any other non-OK result throws at once, with the server's
                // error text when st was returned.
                var maxCnt = 3;   
                var cntErr = 0;
                st = null;
                bool serverErr = false;

                try
                {
                    while (cntErr < maxCnt)
                    {
                        JsonReturnType ret = apiRequest.GetTicketInformation(ticketId, out st);
                        if(ret == JsonReturnType.OK)
                        {
                            break;
                        }
                        else if(ret == JsonReturnType.ServerNotFound)
                        {
                            cntErr++;
                            if (cntErr >= maxCnt)
                            {
                                throw new ServerErrException(ret, "");
                            }
                            System.Threading.Thread.Sleep(1000);
                        }
                        else
                        {
                            // st.returnmessage.errortext is read only when st is not null;
                            // otherwise the message is empty.
                            throw new ServerErrException(ret, (st != null) ? st.returnmessage.errortext : "");
                        } 
                    }
                }
                catch (ServerErrException ex)
                {
                    // The error is logged and every item of this group becomes an NG entry below;
                    // the remaining groups are still fetched.
                    var sb = new StringBuilder();
                    sb.Append("TicketId:" + tkGrp.Key.TicketId + ",");
                    sb.Append("ErrMsg:" + ex.Message);
                    LogManager.Write("チケット詳細取得：サーバーエラー：" + sb.ToString(), "");
                    serverErr = true;
                }

                foreach (var item in tkGrp)
                {
                    var ticket = new Ticket();

                    // The NG entry copies identity fields only; ContainerType, LicenseId and
                    // Productname keep their defaults.
                    if (serverErr)
                    {
                        ticket.TicketId = ticketId;
                        ticket.ItemId = item.ItemId;
                        ticket.Serial = item.Serial;
                        ticket.EcCubId = item.EcCubId;
                        ticket.ProductCd = item.ProductCd;
                        ticket.FeatureMap = item.FeatureMap;
                        ticket.ProductKbn = item.ProductKbn;
                        ticket.Rental = item.Rental;
                        ticket.ActivationKbn = KBN_NG;

                        tickets.Add(ticket);
                        continue;
                    }

                    JsonCmContainerType container = null;
                    JsonCmContainerType[] containerTypes = st.result.cmcontainertypes;

                    // With several container types the first is the default. Mode 1 then keeps the
                    // last type matching the configured firm code and act id (CmDongleActId when
                    // dongle is set, CmActId otherwise), while other modes take the first type
                    // whose cmactid equals the item's CmActId.
                    if (containerTypes.Count() > 1)
                    {
                        container = containerTypes[0];
                        foreach (var containerType in containerTypes)
                        {
                            if (mode != 1)
                            {

                                if (containerType.cmactid == item.CmActId)
                                {
                                    container = containerType;
                                    break;
                                }

                            }
                            else
                            {
                                if (dongle)
                                {
                                    if (containerType.firmcode == setting.CmActFirmCd &&
                                        containerType.cmactid == setting.CmDongleActId)
                                    {
                                        container = containerType;
                                    }
                                }
                                else
                                {
                                    if (containerType.firmcode == setting.CmActFirmCd &&
                                        containerType.cmactid == setting.CmActId)
                                    {
                                        container = containerType;
                                    }
                                }

                            }
                        }
                    }
                    else if (containerTypes.Count() == 0)
                    {
                        // With no container types this break leaves the loop over the group's
                        // items, so neither this item nor any later item of the group is returned.
                        break;
                    }
                    else
                    {
                        // A single type is always taken, but in modes other than 1 an item whose
                        // CmActId differs from it is dropped without an entry.
                        container = containerTypes[0];

                        if (mode != 1)
                        {
                            if (containerTypes[0].cmactid != item.CmActId)
                            {
                                continue;
                            }
                        }

                    }

                    // Only the first ticket in the server's answer is read. A tempblocked ticket
                    // turns the item into an NG entry that carries the chosen container.
                    if (!st.result.tickets[0].tempblocked && containerTypes.Count() != 0)
                    {
                        foreach (JsonLicense TicketLicense in st.result.tickets[0].licenses)
                        {
                            // A license is used only when its itemid equals the item's ItemId and
                            // its id is not already in the result from an earlier item or group,
                            // so one server license yields at most one entry.
                            if (item.ItemId == TicketLicense.itemid)
                            {
                                //既に拾ってみるライセンスはダブリを作らない
                                if (tickets.Count <= 0 ||
                                    (!tickets.Exists(obj => obj.LicenseId == TicketLicense.id)))
                                {

                                    ticket.TicketId = ticketId;
                                    ticket.ItemId = TicketLicense.itemid;
                                    ticket.Serial = item.Serial;
                                    ticket.ContainerType = container;
                                    ticket.EcCubId = item.EcCubId;
                                    ticket.ProductCd = item.ProductCd;
                                    ticket.FeatureMap = item.FeatureMap;
                                    ticket.ProductKbn = item.ProductKbn;
                                    ticket.Rental = item.Rental;

                                    //アクション判定 - 製造番号があり、アクションフラグがあるものの場合、対象とする
                                    if (TicketLicense.ActionConfirm == false)
                                    {
                                        // With ActionConfirm false, mode 2 needs ActionDeactivate
                                        // on this item's own container serial and other modes need
                                        // ActionActivate. A license that fails sets NG and the
                                        // scan goes on, so a later matching license can still
                                        // replace the flag.
                                        if (mode == 2)
                                        {
                                            if (TicketLicense.ActionDeactivate && item.Serial == TicketLicense.cmcontainer)
                                            {
                                                ticket.ActivationKbn = KBN_UNINSTALL;
                                                ticket.ActType = TicketActivate.Operation.Deactivate;
                                                ticket.Productname = TicketLicense.name;
                                                ticket.LicenseId = TicketLicense.id;
                                                break;
                                            }
                                            ticket.ActivationKbn = KBN_NG;
                                            
                                        }
                                        else
                                        {
                                            if (TicketLicense.ActionActivate)
                                            {
                                                ticket.ActivationKbn = KBN_NEW;
                                                ticket.ActType = TicketActivate.Operation.Activate;
                                                ticket.Productname = TicketLicense.name;
                                                ticket.LicenseId = TicketLicense.id;
                                                break;
                                            }
                                            ticket.ActivationKbn = KBN_NG;
                                        }
                                    }
                                    else if (TicketLicense.cmcontainer == item.Serial)
                                    {

                                        // A confirmed license already on this item's container
                                        // ends the scan with NG; a confirmed license on another
                                        // container leaves the flag unchanged.
                                        ticket.ActivationKbn = KBN_NG;
                                        ticket.Productname = TicketLicense.name;
                                        ticket.LicenseId = TicketLicense.id;
                                        break;
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        ticket.TicketId = ticketId;
                        ticket.ItemId = item.ItemId;
                        ticket.Serial = item.Serial;
                        ticket.ContainerType = container;
                        ticket.EcCubId = item.EcCubId;
                        ticket.ProductCd = item.ProductCd;
                        ticket.FeatureMap = item.FeatureMap;
                        ticket.ProductKbn = item.ProductKbn;
                        ticket.Rental = item.Rental;
                        ticket.ActivationKbn = KBN_NG;
                    }
                    // The entry is added even when no license matched; its ActivationKbn is then
                    // null, which none of the NG, NEW or UNINSTALL filters in the callers selects.
                    tickets.Add(ticket);

                }
                cnt++;
            }
            return tickets;
        }

        /// <summary>アクティベート処理</summary>
        /// <remarks>
        /// アクティベートに必要なチケット情報同士を複数連携すると
        /// 処理時間が掛かるため、シリアルごとにしてAPIを呼ぶ
        /// </remarks>
        private void ActivateProcess(string serial, JsonCmContainerType container, string ticket, string ticketLicenseId, TicketActivate.Operation actType, bool updateAgain = false)
        {
            // ActivateProcess runs one activation or removal for a group. It finds a container
            // serial, reads that container's context, gets update content from the gateway,
            // applies it, reads the context again as a receipt and confirms it. Each failing step
            // throws ActivateErrException carrying the first license id of the list, for example
            // 101 from "101;102".
            var firmCd = WizardSetting.GetInstance().CmActFirmCd;
            var actContainer = container.cmactid;
            var updateCnt = "0";

            var firstSwitch = true;

            var serial2 = serial;

            var setting = WizardSetting.GetInstance();

            var apiRequest = new GatewayCall(Properties.Settings.Default.UrlServer);

            var codemeter = new CodeMeterWrapper(container);

            bool ret;
            JsonReturnType jRet;

            string ctx;
            string update = "";
            // This kind is used only inside the exceptions below.
            var extractedKind = KIND_NEW_OR_UPGRADE;
            if (actType == TicketActivate.Operation.Deactivate)
            {
                extractedKind = KIND_UNINSTALL;
            }
            else
            {
                extractedKind = KIND_REPAIR;
            }

            if (!updateAgain)
            {
                JsonUpdate res2;

                if (!container.isDongle())
                {
                    var actContainerList = codemeter.GetCmContainerList();

                    // An activation on a non-dongle machine that lists no container registers one
                    // first. The gateway's license information file is tried first, then the file
                    // named by setting.LifFile beside the executable; the output value of the
                    // register call becomes the serial for the rest of the method.
                    if (firstSwitch && actType != TicketActivate.Operation.Deactivate && actContainerList.Count() == 0)
                    {
                        JsonUpdate resLif;
                        jRet = apiRequest.GetLicenseInformationFile(container.firmcode, container.cmactid, out resLif);
                        if (jRet != JsonReturnType.OK)
                        {
                            //ローカルファイル参照に変更#95699
                            try
                            {

                                byte[] buffer;
                                // The path is built as the executable's directory, a backslash,
                                // then setting.LifFile.
                                var exeFullPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                                
                                using (FileStream sr = new System.IO.FileStream(exeFullPath + @"\" + setting.LifFile, FileMode.Open, FileAccess.Read))
                                {
                                    buffer = new byte[sr.Length];
                                    int toRead = (int)sr.Length;

                                    int read = 0;
                                    while (toRead > 0)
                                    {

                                        int b = sr.Read(buffer, read, toRead);
                                        if (b == 0)
                                            break;

                                        read += b;
                                        toRead -= b;
                                    }

                                    ret = codemeter.RegisterCmActContainerBuffer2(exeFullPath + @"\" + setting.LifFile, firmCd, actContainer, out ctx);
                                }



                            }
                            catch
                            {
                                // Any exception while opening the file or registering, such as a
                                // missing file, becomes ActivateErrException with the
                                // license-information-file error message.
                                throw new ActivateErrException(ticket, extractedKind, serial, container.isDongle(), "", int.Parse(ticketLicenseId.Split(';')[0]), Properties.Resources.RES_ACTIVATE_LIF_ERR02_MSG,
                                    new List<string>() { firmCd.ToString(), actContainer, ticketLicenseId }
                                    );
                            }
                        }
                        else
                        {
                            ret = codemeter.RegisterCmActLicense(resLif.result.content, out ctx);
                        }

                        if (!ret)
                        {
                            throw new ActivateErrException(ticket, extractedKind, serial, container.isDongle(), "", int.Parse(ticketLicenseId.Split(';')[0]), Properties.Resources.RES_ACTIVATE_LIF_ERR02_MSG,
                                new List<string>() { firmCd.ToString(), actContainer, ticketLicenseId }
                                );
                        }
                        serial2 = ctx;
                    }
                    else if (string.IsNullOrEmpty(serial))
                    {
                        // With no serial given, the first listed container is used; removal passes
                        // the group's serial, which takes priority.
                        serial2 = actContainerList[0];
                    }
                    else
                    {
                        serial2 = serial;
                    }
                }
                else
                {
                    // A dongle must already be listed: an empty list throws, because no container
                    // is registered for a dongle here.
                    var actContainerList = codemeter.GetCmContainerList();
                    if (actContainerList.Count() >= 1)
                    {
                        if (string.IsNullOrEmpty(serial))
                        {
                            serial2 = actContainerList[0];
                        }
                        else
                        {
                            serial2 = serial;
                        }
                    }
                    else if (actContainerList.Count() == 1)
                    {
                        serial2 = serial;
                    }
                    else
                    {
                        //ドングルの場合は暫定IDを保持していないのでエラーにする
                        throw new ActivateErrException(ticket, extractedKind, serial, container.isDongle(), "", int.Parse(ticketLicenseId.Split(';')[0]), Properties.Resources.RES_ACTIVATE_NOT_FOUND_DONGLE_MSG,
                            new List<string>() { firmCd.ToString(), actContainer, ticketLicenseId });
                    }
                }


                // The context is read from the chosen serial and sent to the gateway, whose answer
                // carries the update content.
                ret = codemeter.GetRemoteContext(serial2, out ctx);

                if (!ret)
                {
                    throw new ActivateErrException(ticket, extractedKind, serial, container.isDongle(), "", int.Parse(ticketLicenseId.Split(';')[0]), Properties.Resources.RES_ACTIVATE_NOT_FOUND_CONTAINER_MSG,
                        new List<string>() { firmCd.ToString(), actContainer, serial2, ticketLicenseId }
                        );
                }

                if (actType == TicketActivate.Operation.Activate)
                {
                    // Removal also sends serial2; in both cases the update content comes back in
                    // res2.result.content.
                    jRet = apiRequest.DoActivation(ticket, firmCd, ctx, ticketLicenseId, actContainer, out res2);
                }
                else
                {
                    jRet = apiRequest.DoDeactivation(ticket, firmCd, ctx, ticketLicenseId, actContainer, serial2, out res2);
                }


                if (jRet != JsonReturnType.OK)
                {
                    if (res2 == null)
                    {
                        var e = new StringBuilder();
                        e.Append("fn:doActivation GetLicenseUpdate");
                        e.Append("status:");
                        e.Append("message：GetLicenses null");
                    }
                    // The detail list ends with the gateway's internalerrortext, or with the
                    // internet error text when no response object came back.
                    throw new ActivateErrException(ticket, extractedKind, serial, container.isDongle(), "", int.Parse(ticketLicenseId.Split(';')[0]), Properties.Resources.RES_ACTIVATE_UPDATE_ERR_MSG, new List<string>() { firmCd.ToString(), actContainer, serial2, ticketLicenseId, (res2 != null) ? res2.returnmessage.internalerrortext : Properties.Resources.RES_INTERNET_ERR_MSG });
                }
                else
                {
                    update = res2.result.content;
                }
            }
            else
            {
                JsonUpdate resAgain;
                jRet = apiRequest.DoLicenseUpdateAgain(ticket, serial2, out resAgain);

                if (jRet != JsonReturnType.OK)
                {
                    if (resAgain == null)
                    {
                        var e = new StringBuilder();
                        e.Append("fn:doActivation GetLicenseUpdateAgain");
                        e.Append("status:");
                        e.Append("message：GetLicenseUpdateAgain null");
                    }
                    throw new ActivateErrException(ticket, extractedKind, serial, container.isDongle(), "", int.Parse(ticketLicenseId.Split(';')[0]), Properties.Resources.RES_ACTIVATE_UPDATEAGAIN_ERR_MSG, new List<string>() { firmCd.ToString(), actContainer, serial2, updateCnt, (resAgain != null) ? resAgain.returnmessage.internalerrortext : Properties.Resources.RES_INTERNET_ERR_MSG });
                }
                update = resAgain.result.content;
            }


            // Applying the update yields updatedSerial. A failed apply throws unless updateAgain
            // is set, and with updateAgain an empty updatedSerial falls back to the given serial.
            ret = codemeter.SetRemoteUpdate(update, out var updatedSerial);

            if (!ret && !updateAgain )
            {
                throw new ActivateErrException(ticket, extractedKind, serial, container.isDongle(), "", int.Parse(ticketLicenseId.Split(';')[0]), Properties.Resources.RES_ACTIVATE_UPDATE_IMPORT_ERR_MSG,
                    new List<string>() { firmCd.ToString(), actContainer, serial2, ticketLicenseId }
                );
            }

            if (string.IsNullOrEmpty(updatedSerial) & updateAgain )
            {
                updatedSerial = serial;
            }

            // The context read after the update is the receipt that ConfirmLicenseUpdate sends.
            ret = codemeter.GetRemoteContext(updatedSerial, out ctx);

            if (!ret)
            {
                throw new ActivateErrException(ticket, extractedKind, serial, container.isDongle(), "", int.Parse(ticketLicenseId.Split(';')[0]), Properties.Resources.RES_ACTIVATE_OUT_RECIP_ERR_MSG,
                    new List<string>() { firmCd.ToString(), actContainer, updatedSerial, ticketLicenseId, updateCnt }
                );
            }

            JsonStatus updateStatus;
            // The confirmation sends serial2, the serial chosen before the update, together with
            // the receipt context.
            jRet = apiRequest.ConfirmLicenseUpdate(ctx, ticket, serial2, out updateStatus);
            if (jRet != JsonReturnType.OK)
            {
                if (updateStatus == null)
                {
                    var wk = new StringBuilder();
                    wk.Append("fn:doActivation ConfirmLicenseUpdate");
                    wk.Append("status:");
                    wk.Append("message：ConfirmLicenseUpdate null");
                }

                throw new ActivateErrException(ticket, extractedKind, serial, container.isDongle(), "", int.Parse(ticketLicenseId.Split(';')[0]), Properties.Resources.RES_ACTIVATE_IMP_RECIP_ERR_MSG,
                    new List<string>() { firmCd.ToString(), actContainer, updatedSerial, ticketLicenseId, updateCnt, (updateStatus != null) ? updateStatus.returnmessage.internalerrortext : Properties.Resources.RES_INTERNET_ERR_MSG }
                );
            }
        }

        #endregion

        #region "チケットクラス"
        /// <summary>
        /// One license row. The same type serves as the caller's input, the working copies in
        /// ActivateAll and getTicketDetail's output; ActivationKbn holds one of the KBN_ strings or
        /// null.
        /// </summary>
        public class Ticket
        {
            /// <summary>
            /// LicenseId, ActivateCnt, ActType, ContainerType and ActivationKbn are not set here
            /// and keep their defaults until getTicketDetail or the batch methods fill them.
            /// </summary>
            public Ticket(int productKbn, int productCd, uint featureMap, string productNm, string ticketId, string serial, string itemId, string eccubeId, string cmActId, bool rental = false)
            {
                ProductKbn = productKbn;
                ProductCd = productCd;
                FeatureMap = featureMap;
                Productname = productNm;
                TicketId = ticketId;
                Serial = serial;
                ItemId = itemId;
                EcCubId = eccubeId;
                CmActId = cmActId;
                Rental = rental;
            }
            public Ticket()
            {
            }
            public string TicketId { get; set; }
            public string Serial { get; set; }

            public int ProductKbn { get; set; }

            public int ProductCd { get; set; }

            public uint FeatureMap { get; set; }

            public string ItemId { get; set; }

            /// <summary>
            /// Filled by getTicketDetail from the server license id and stays 0 until then; the
            /// batch methods join these ids with ';' for ActivateProcess.
            /// </summary>
            public uint LicenseId { get; set; }

            public string EcCubId { get; set; }

            public string CmActId { get; set; }

            public string Productname { get; set; }

            /// <summary>
            /// Null on a fresh ticket. The batch methods treat NOT-FOUND-TICKET, NG and OK as final
            /// and write OK only over an empty value in the single-activation and removal paths.
            /// </summary>
            public string ActivationKbn { get; set; }

            public bool Rental { get; set; }

            /// <summary>
            /// Raised by one for each license reported as activated; single activation reads a
            /// value of 1, or a per-product total above 0, as already activated.
            /// </summary>
            public int ActivateCnt { get; set; }

            public string ErrMsg { get; set; }

            public TicketActivate.Operation ActType { get; set; }
            public JsonCmContainerType ContainerType { get; set; }
            /// <summary>
            /// Set on the first pass of ActivateAll, so the subscription check runs once per
            /// ticket.
            /// </summary>
            public bool SubScComp { get; set; }

            /// <summary>
            /// Shallow copy: reference members such as ContainerType are shared between the copy
            /// and the original.
            /// </summary>
            public Ticket Clone()
            {
                return (Ticket)this.MemberwiseClone();
            }
        }
        #endregion
    }
}
