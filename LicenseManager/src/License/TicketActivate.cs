/*
 * Carries out one license change end to end. It chooses or creates a local container, fetches
 * update content through GatewayCall, and applies it with CodeMeterWrapper. It then sends the
 * container's receipt back for confirmation, compares the container's licenses through
 * LicenseStore, and reports the result to BelratiaEcCubeApi. doActivation and doActivationRental
 * follow the same order of steps. An ActivateErrException becomes report code 3 or 4 and any other
 * exception becomes 999; the finally block posts whatever sendParam the path built.
 * sendUnexpectedLicenseInfo posts each further added or removed license as a separate record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using License.WibuLcGatewayApi;
using LicenseManager.License;
using LicenseManager;
using System.IO;
using LicenseManager.Properties;

namespace License
{
    /// <summary>
    /// チケット周り
    /// </summary>
    public partial class TicketService
    {
        /// <summary>
        /// チケット　発行/データベース登録
        /// </summary>
        public class TicketActivate
        {
            /// <summary>
            /// チケット　引き渡し情報
            /// </summary>
            /// <param name="orderT"></param>
            /// <param name="index"></param>
            /// <param name="getContainerAutomatically"></param>
            /// <param name="acttype"></param>
            /// <param name="updateAgain"></param>
            public void doActivation(OrderTicket orderT, int index, bool getContainerAutomatically, Operation acttype, bool updateAgain = false)
            {
                // The wizard singleton supplies the firm code, server URL, LIF file name, feature
                // map, EccubeId and InstallKbn that this method reads.
                WizardSetting ws = WizardSetting.GetInstance();

                //認証処理区分
                // 1:認証成功
                // 2:解除成功
                // 3:認証失敗
                // 4:解除失敗
                // 5:ライセンス更新失敗
                // 999:パッチ適用途中想定外エラー発生
                int activationKbn = 0;

                //チケットID
                string TicketId = orderT.Ticket.TicketId;

                //フームウェアコード
                uint FirmCd = ws.CmActFirmCd;

                //ボックスシリアル番号
                string strCmBoxSerial = orderT.ContainerInfo.CmBoxSerial;

                //チケット番号
                string TicketNo = orderT.Ticket.LicenseTicketId.ToString();

                //CmActId(無印：Rhinoceros、L：LUMBERJACK)
                string CmActId = orderT.ContainerInfo.CmActId;


                //アクティベーション識別子
                string ActivationId = orderT.Ticket.ActivationId.ToString();

                //CmContainerType

                JsonCmContainerType containerType = orderT.Ticket.ContainerType;

                //指定したコンテナ名
                string outRecip = strCmBoxSerial;

                //ライセンス更新キー
                string strUpdateContent = "";

                // アクティベート情報データ
                BelratiaApiRequest.sendActivateInfoParam sendParam = null;

                //通信結果
                JsonReturnType jrt;

                // gwc sends every gateway request to ws.UrlServer, and cmw is bound to the
                // ticket's container type for every local container operation below.
                GatewayCall gwc = new GatewayCall(ws.UrlServer);
                // The same wrapper instance both selects the container and applies the update, so
                // both steps work on the same container type.
                CodeMeterWrapper cmw = new CodeMeterWrapper(containerType);

                // All the steps that can fail run inside this try. The success path and each catch
                // set sendParam, and finally posts it, so every outcome is reported exactly once.
                try
                {

                    // On a first run the target container is chosen here and content is requested
                    // by ticket. With updateAgain this selection is skipped, so outRecip still
                    // holds the stored CmBoxSerial.
                    if (updateAgain == false)
                    {
                        //ライセンス更新キー取得
                        JsonUpdate ju = null;

                        //ドングルか
                        if (orderT.ContainerInfo.IsDongle == false)
                        {

                            //ローカルにあるCMコンテナID 
                            string[] CmCnt = cmw.GetCmContainerList();

                            // A new container is created only when automatic creation was
                            // requested, the operation is not Deactivate, and the machine has no
                            // local container. Otherwise an existing name is used.
                            if (getContainerAutomatically
                                && Operation.Deactivate != acttype
                                && CmCnt.Count() == 0)
                            {
                                //生成したコンテナ名
                                string newRecip;

                                //コンテナ生成結果
                                bool registered;

                                // The gateway's license information file content is tried first.
                                // If the reply is anything but Accepted, the LIF file beside the
                                // running assembly is registered instead.
                                jrt = gwc.GetLicenseInformationFile(containerType.firmcode, containerType.cmactid, out ju);

                                //LIFファイルを取得して、ローカルに保存します
                                if (jrt == JsonReturnType.Accepted)
                                {
                                    registered = cmw.RegisterCmActLicense(ju.result.content, out newRecip);
                                }
                                else
                                {
                                    //LIFファイルから、ローカルに保存します
                                    try
                                    {
                                        // The fallback file is located in the directory of the
                                        // executing assembly and joined with ws.LifFile.
                                        string curdir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);


                                        string lifFileName = curdir + "\\" + ws.LifFile;
                                        byte[] lifBytes;
                                        using (FileStream file = new FileStream(lifFileName, FileMode.Open, FileAccess.Read))
                                        {
                                            lifBytes = new byte[file.Length];
                                            int size = (int)file.Length;
                                            int offset = 0;
                                            // FileStream.Read may return fewer bytes than
                                            // requested, so the loop repeats until the whole
                                            // length has been read or Read returns 0 at the end of
                                            // the file.
                                            while (size > 0)
                                            {
                                                int read = file.Read(lifBytes, offset, size);
                                                if (read == 0)
                                                {
                                                    break;
                                                }
                                                offset += read;
                                                size -= read;
                                            }
                                            // Registration gets the file path, firm code and
                                            // CmActId. The surrounding catch turns any exception
                                            // here, such as a missing file, into the LIF error
                                            // below.
                                            registered = cmw.RegisterCmActContainerBuffer2(curdir + "\\" + ws.LifFile, FirmCd, CmActId, out newRecip);

                                        }

                                    }
                                    catch
                                    {
                                        //バッファ読込み時エラー
                                        // メッセージ 一時ファイル作成処理を行っています...
                                        // エラー内容 バッファファイルの作成に失敗しました
                                        // ファームウェアコード ファームウェアコード
                                        // チケットコード ライセンスチケットコード
                                        // アクティベーションID 
                                        throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_LIF_ERR02_MSG, new List<string>() { FirmCd.ToString(), CmActId, TicketNo });
                                    }
                                }

                                // Both sources report through registered. The name in newRecip
                                // becomes the target only when registration succeeded.
                                if (!registered)
                                {
                                    //container生成失敗
                                    // メッセージ 一時ファイル作成処理を行っています...
                                    // エラー内容 ライセンスファイルコンテナメーカーの生成に失敗しました
                                    // ファームウェアコード ファームウェアコード
                                    // チケットコード ライセンスチケットコード
                                    // アクティベーションID 
                                    throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_LIF_ERR02_MSG, new List<string>() { FirmCd.ToString(), CmActId, TicketNo });
                                }

                                // This new container is also the one sent with the request and,
                                // after an activation, the one saved as the ticket's serial.
                                outRecip = newRecip;
                            }
                            else if (string.IsNullOrEmpty(strCmBoxSerial))
                            {
                                // With no stored serial, the first container the wrapper lists is
                                // used.
                                outRecip = CmCnt[0];
                            }
                            else
                            {
                                // A stored serial takes priority over the containers found
                                // locally.
                                outRecip = strCmBoxSerial;
                            }
                        }
                        else
                        {
                            //ローカルにあるCMコンテナID 
                            string[] CmCnt = cmw.GetCmContainerList();
                            // A dongle container must exist. When at least one is listed, the
                            // stored serial wins and the first listed name is the fallback; when
                            // none is listed, a not-found-dongle error is raised.
                            if (CmCnt.Count() >= 1)
                            {
                                if (string.IsNullOrEmpty(strCmBoxSerial))
                                {
                                    outRecip = CmCnt[0];
                                }
                                else
                                {
                                    outRecip = strCmBoxSerial;
                                }
                            }
                            else if (CmCnt.Count() == 1)
                            {
                                outRecip = strCmBoxSerial;
                            }
                            else
                            {
                                // The error lists the firm code, CmActId and ticket number so that
                                // the report can name the request.
                                throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_NOT_FOUND_DONGLE_MSG, new List<string>() { FirmCd.ToString(), CmActId, TicketNo });
                            }
                        }

                        //添付ファイル名
                        string attachfile;

                        //指定したコンテナ情報を取得
                        if (!cmw.GetRemoteContext(outRecip, out attachfile))
                        {
                            // メッセージ 一時ファイル作成処理を行っています...
                            // エラー内容 指定したコンテナがローカルに存在しません。
                            // ファームウェアコード ファームウェアコード
                            // チケットコード ライセンスチケットコード
                            // アクティベーションID 
                            throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_NOT_FOUND_CONTAINER_MSG,
                                new List<string>() { FirmCd.ToString(), CmActId, outRecip, TicketNo });
                        }

                        //ライセンス情報を要求
                        if (acttype == Operation.Activate)
                        {
                            //アクティベートの場合
                            jrt = gwc.DoActivation(TicketId, FirmCd, attachfile, TicketNo, CmActId, out ju);

                        }
                        else
                        {
                            //ドングル解除の場合
                            jrt = gwc.DoDeactivation(TicketId, FirmCd, attachfile, TicketNo, CmActId, outRecip, out ju);
                        }

                        // A reply other than Accepted is logged and then thrown. ju may be null
                        // when nothing usable came back; the message then falls back to the
                        // internet error resource, and the log line gets empty text.
                        if (jrt != JsonReturnType.Accepted)
                        {
                            if (ju == null)
                            {
                                //通信情報
                                StringBuilder sb2 = new StringBuilder();
                                sb2.Append("fn:doActivation GetLicenseUpdate");
                                sb2.Append("status:");
                                sb2.Append("message：GetLicenses null");
                                // This extra line only marks the case where no response object was
                                // returned.
                                LogManager.Write(sb2.ToString(), "");

                            }

                            StringBuilder sb = new StringBuilder();
                            sb.Append("fn:doActivation GetLicenseUpdate");
                            sb.Append("status:");
                            // The server's internal error text, when there is any, goes into both
                            // the log and the exception.
                            sb.Append("message：" + (ju != null ? ju.returnmessage.internalerrortext : ""));
                            LogManager.Write(sb.ToString(), "");

                            // メッセージ ライセンスファイルの取得処理を行っています...
                            // エラー内容 指定したコンテナがローカルに存在しません。
                            // ファームウェアコード ファームウェアコード
                            // アクティベーションID アクティベーションID
                            // チケット番号 購入商品に付属のシリアルコード
                            // エラー記述 http通信トレースに記述
                            throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_UPDATE_ERR_MSG,
                                new List<string>() { FirmCd.ToString(), CmActId, outRecip, TicketNo,
                            ju != null?ju.returnmessage.internalerrortext:Resources.RES_INTERNET_ERR_MSG});
                        }

                        //ライセンス更新キーを取得
                        strUpdateContent = ju.result.content;

                    }
                    else
                    {
                        //新規アクティベーションのHTTP通信
                        JsonUpdate ju;
                        // The update-again request sends only the ticket ID and outRecip, which at
                        // this point is still the stored CmBoxSerial.
                        jrt = gwc.DoLicenseUpdateAgain(TicketId, outRecip, out ju);

                        // Failure handling matches the first-run path, but the error lists
                        // ActivationId instead of the ticket number.
                        if (jrt != JsonReturnType.Accepted)
                        {
                            if (ju == null)
                            {
                                //通信情報
                                StringBuilder sb2 = new StringBuilder();
                                sb2.Append("fn:doActivation GetLicenseUpdateAgain");
                                sb2.Append("status:");
                                sb2.Append("message：GetLicenseUpdateAgain null");
                                LogManager.Write(sb2.ToString(), "");

                            }
                            // メッセージ ライセンスファイルの取得処理を行っています...
                            // エラー内容 指定したコンテナがローカルに存在しません。
                            // ファームウェアコード ファームウェアコード
                            // アクティベーションID アクティベーションID
                            // チケット番号 購入商品に付属のシリアルコード
                            // エラー記述 http通信トレースに記述
                            throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_UPDATEAGAIN_ERR_MSG,
                                               new List<string>() { FirmCd.ToString(), CmActId, outRecip, ActivationId,
                                ju != null?ju.returnmessage.internalerrortext:Resources.RES_INTERNET_ERR_MSG});
                        }

                        // This line runs only after an Accepted reply. The content is then applied
                        // below in the same way as on a first run.
                        strUpdateContent = ju.result.content;
                    }


                    //添付ファイル名
                    string attachfile2;
                    //ライセンスの情報を、ドングルにライセンス更新キーを適用
                    if (!cmw.SetRemoteUpdate(strUpdateContent, out attachfile2))
                    {

                        // During an update again, a failed apply does not stop processing; the
                        // flow continues with whatever container name came back.
                        if (!updateAgain)
                        {
                            //認証：ライセンス更新失敗
                            // メッセージ ライセンスファイルの取得処理を行っています...
                            // エラー内容 ドングルへライセンスの情報を適用中にエラーが発生しました
                            // ファームウェアコード ファームウェアコード
                            // アクティベーションID アクティベーションID
                            // チケット番号 購入商品に付属のシリアルコード
                            // エラー記述 http通信トレースに記述
                            activationKbn = 5;
                            // Only on a first run does a failed apply end processing with the
                            // import error.
                            throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_UPDATE_IMPORT_ERR_MSG,
                                new List<string>() { FirmCd.ToString(), CmActId, outRecip, TicketNo });
                        }
                    }

                    // When an update again returns no container name, the stored serial is used so
                    // that a receipt can still be read from that container.
                    if (string.IsNullOrEmpty(attachfile2) == true && updateAgain == true)
                    {
                        attachfile2 = strCmBoxSerial;
                    }

                    //添付ファイル名
                    string attachfile3;


                    //コンテナ取得
                    if (cmw.GetRemoteContext(attachfile2, out attachfile3) == false)
                    {
                        //認証：ライセンス取得異常
                        // メッセージ ライセンスファイルの取得処理を行っています...
                        // エラー内容 適用したドングルのコンテナ情報が取得できませんでした
                        // ファームウェアコード
                        // アクティベーションID
                        // チケット番号 購入商品に付属のシリアルコード
                        // エラー記述 http通信トレースに記述
                        activationKbn = 5;
                        // Without a receipt from the updated container, nothing can be confirmed
                        // to the server, so the flow stops here.
                        throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_OUT_RECIP_ERR_MSG,
                            new List<string>() { FirmCd.ToString(), CmActId, attachfile2, TicketNo, ActivationId });
                    }


                    //ライセンス更新結果をサーバに送信
                    JsonStatus js;
                    // The receipt attachfile3 is sent back with the ticket ID and target container
                    // to finish the transaction. Only Accepted counts as success.
                    jrt = gwc.ConfirmLicenseUpdate(attachfile3, TicketId, outRecip, out js);
                    // As before, a null js means no response object came back; its error text is
                    // then replaced by the internet error resource.
                    if (jrt != JsonReturnType.Accepted)
                    {
                        if (js == null)
                        {
                            //通信情報
                            StringBuilder sb2 = new StringBuilder();
                            sb2.Append("fn:doActivation ConfirmLicenseUpdate");
                            sb2.Append("status:");
                            sb2.Append("message：ConfirmLicenseUpdate null");
                            LogManager.Write(sb2.ToString(), "");

                        }
                        //認証：更新確認情報失敗コード
                        // メッセージ ライセンスファイルの取得処理を行っています...
                        // エラー内容 ドングルのライセンス情報の更新終了時にエラーが発生しました
                        // ファームウェアコード ファームウェアコード
                        // アクティベーションID アクティベーションID
                        // チケット番号 購入商品に付属のシリアルコード
                        // エラー記述 http通信トレースに記述
                        throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_IMP_RECIP_ERR_MSG,
                                                             new List<string>() { FirmCd.ToString(), CmActId,
                            attachfile2, TicketNo, ActivationId,js != null?js.returnmessage.internalerrortext:Resources.RES_INTERNET_ERR_MSG});
                    }

                    //認証ケース
                    if (acttype == Operation.Deactivate)
                    {
                        //認証：ライセンス解除成功
                        activationKbn = 2;
                    }
                    else
                    {
                        //認証：ライセンス更新成功
                        activationKbn = 1;

                        // Activate selects DoActivation above, and every other value selects
                        // DoDeactivation. Here Deactivate alone counts as a release (2). Any other
                        // value counts as an activation (1) and saves the container that was
                        // updated as the ticket's serial.
                        orderT.ContainerInfo.CmBoxSerial = attachfile2;

                    }
                    // These are the wizard defaults; the license comparison below may replace both
                    // values.
                    orderT.Ticket.FeatureMap = ws.FeatureMap.ToString();
                    orderT.Ticket.EcCubeID = ws.EccubeId;

                    // ライセンス参照情報
                    // 確認情報クラスインスタンス化
                    //検知クラス初期化
                    LicenseStore licenseStorge = LicenseStore.GetInstanse();
                    // Reads the current licenses for the firm code. checkChange2 compares them
                    // against the store, and the store's LstAddLicense and LstDelLicense are read
                    // after that.
                    List<LicenseData> LicenseAll = WibuWrapper.GetLicenseAll(ws.CmActFirmCd);

                    //追加または、削除されたライセンスを比較
                    licenseStorge.checkChange2(LicenseAll);


                    //ユーザーが認証してもunexpectedだった時は表示する情報を正しくする	
                    if (ws.InstallKbn == OrderTicket.INSTALL_KBN.NEW_INSTALL)
                    {
                        // When exactly one license was added on a new install, its feature map and
                        // EccubeId replace the wizard values. When several were added, the ticket
                        // keeps the wizard values and both lists are only written to the log.
                        if (licenseStorge.LstAddLicense.Count == 1)
                        {

                            orderT.Ticket.FeatureMap = licenseStorge.LstAddLicense[0].FeatureMap.ToString();
                            orderT.Ticket.EcCubeID = licenseStorge.LstAddLicense[0].EccubeId.ToString();
                        }
                        else if (licenseStorge.LstAddLicense.Count > 1)
                        {
                            LogManager.Write("想定以上のライセンスが追加または解除されました。activationKbn:" + activationKbn.ToString(), "");
                            LogManager.Write("以前に認証に失敗したものも含めて追加されました 追加数合計：" + licenseStorge.LstAddLicense.Count.ToString(), "");
                            // Each added license is logged with its EccubeId, ProductCd and
                            // FeatureMap.
                            for (int j = 0; j < licenseStorge.LstAddLicense.Count; j++)
                            {
                                //ログ出力
                                StringBuilder sb = new StringBuilder();
                                sb.Append("EccubeId:" + licenseStorge.LstAddLicense[j].EccubeId + ",");
                                sb.Append("ProductCd:" + licenseStorge.LstAddLicense[j].ProductCd + ",");
                                sb.Append("FeatureMap:" + licenseStorge.LstAddLicense[j].FeatureMap.ToString() + ",");
                                LogManager.Write("修復により追加されたライセンス情報：" + sb.ToString(), "");
                            }
                            LogManager.Write("以前に認証に失敗したものも含めて追加されました 終わり", "");

                            // The removed list is logged as well, even though this branch was
                            // chosen by the number of added licenses.
                            LogManager.Write("以前に解除に失敗したものも含めて解除されました 解除数合計：" + licenseStorge.LstDelLicense.Count.ToString(), "");
                            for (int j = 0; j < licenseStorge.LstDelLicense.Count; j++)
                            {
                                //ログ出力
                                StringBuilder sb = new StringBuilder();
                                sb.Append("EccubeId:" + licenseStorge.LstDelLicense[j].EccubeId + ",");
                                sb.Append("ProductCd:" + licenseStorge.LstDelLicense[j].ProductCd + ",");
                                sb.Append("FeatureMap:" + licenseStorge.LstDelLicense[j].FeatureMap.ToString() + ",");
                                LogManager.Write("修復により解除されたライセンス情報：" + sb.ToString(), "");
                            }
                            LogManager.Write("以前に解除に失敗したものも含めて解除されました 終わり", "");
                        }
                    }
                    else if (ws.InstallKbn == OrderTicket.INSTALL_KBN.UNINSTALL)
                    {
                        // This mirrors the install case for UNINSTALL, driven by the removed list.
                        // Several removals are only logged, and the added list is logged too.
                        if (licenseStorge.LstDelLicense.Count == 1)
                        {

                            orderT.Ticket.FeatureMap = licenseStorge.LstDelLicense[0].FeatureMap.ToString();
                            orderT.Ticket.EcCubeID = licenseStorge.LstDelLicense[0].EccubeId.ToString();
                        }
                        else if (licenseStorge.LstDelLicense.Count > 1)
                        {

                            LogManager.Write("想定以上のライセンスが追加または解除されました。activationKbn:" + activationKbn.ToString(), "");
                            LogManager.Write("以前に認証に失敗したものも含めて追加されました 追加数合計：" + licenseStorge.LstAddLicense.Count.ToString(), "");
                            for (int j = 0; j < licenseStorge.LstAddLicense.Count; j++)
                            {
                                //ログ出力
                                StringBuilder sb = new StringBuilder();
                                sb.Append("EccubeId:" + licenseStorge.LstAddLicense[j].EccubeId + ",");
                                sb.Append("ProductCd:" + licenseStorge.LstAddLicense[j].ProductCd + ",");
                                sb.Append("FeatureMap:" + licenseStorge.LstAddLicense[j].FeatureMap.ToString() + ",");
                                LogManager.Write("修復により追加されたライセンス情報：" + sb.ToString(), "");
                            }
                            LogManager.Write("以前に認証に失敗したものも含めて追加されました 終わり", "");

                            LogManager.Write("以前に解除に失敗したものも含めて解除されました 解除数合計：" + licenseStorge.LstDelLicense.Count.ToString(), "");
                            for (int j = 0; j < licenseStorge.LstDelLicense.Count; j++)
                            {
                                //ログ出力
                                StringBuilder sb = new StringBuilder();
                                sb.Append("EccubeId:" + licenseStorge.LstDelLicense[j].EccubeId + ",");
                                sb.Append("ProductCd:" + licenseStorge.LstDelLicense[j].ProductCd + ",");
                                sb.Append("FeatureMap:" + licenseStorge.LstDelLicense[j].FeatureMap.ToString() + ",");
                                LogManager.Write("修復により解除されたライセンス情報：" + sb.ToString(), "");
                            }
                            LogManager.Write("以前に解除に失敗したものも含めて解除されました 終わり", "");
                        }
                    }

                    // The store's lstLicense is replaced with the list just read.
                    licenseStorge.lstLicense = LicenseAll;
                    //アクティベート情報送信用データインスタンス化
                    sendParam = new BelratiaApiRequest.sendActivateInfoParam(orderT.ContainerInfo, orderT.Ticket, activationKbn.ToString(), orderT.ProductKbn);
                }
                catch (ActivateErrException ae)
                {
                    // A known failure reports 3 for an activation or 4 for Deactivate, and passes
                    // ae so the report carries the exception's details.
                    activationKbn = 3;
                    if (acttype == Operation.Deactivate)
                    {
                        activationKbn = 4;
                    }
                    orderT.Ticket.FeatureMap = ws.FeatureMap.ToString();
                    // An empty target name is reported as the fixed value "0-0000000"; any other
                    // name is reported as it stands.
                    orderT.ContainerInfo.CmBoxSerial = outRecip == "" ? "0-0000000" : outRecip; ;
                    //アクティベート情報送信用データインスタンス化
                    sendParam = new BelratiaApiRequest.sendActivateInfoParam(orderT.ContainerInfo, orderT.Ticket, activationKbn.ToString(), ae, orderT.ProductKbn);
                }
                catch
                {
                    // Any other exception reports 999 without exception details, with the same
                    // feature map and serial handling as above.
                    activationKbn = 999;
                    orderT.Ticket.FeatureMap = ws.FeatureMap.ToString();
                    orderT.ContainerInfo.CmBoxSerial = outRecip == "" ? "0-0000000" : outRecip; ;
                    //アクティベート情報送信用データインスタンス化
                    sendParam = new BelratiaApiRequest.sendActivateInfoParam(orderT.ContainerInfo, orderT.Ticket, activationKbn.ToString(), orderT.ProductKbn);
                }
                finally
                {

                    // アクティベート情報　送信
                    BelratiaEcCubeApi.GetEcCubeApi().sendActivateInfo(sendParam, false);
                }



            }

            /// <summary>
            /// 以前に認証に失敗したものが追加または削除 送信開始
            /// </summary>
            public void sendUnexpectedLicenseInfo(int ActivateKbn, int productKbn, List<LicenseData> lstAddLicense, List<LicenseData> lstDelLicense)
            {
                LogManager.Write("以前に認証に失敗したものが追加または削除 送信開始：", "");
                // Each list starts at index 0, except the one matching ActivateKbn, which starts
                // at 1: kbn 1 skips lstAddLicense[0] and kbn 2 skips lstDelLicense[0]. Example:
                // ActivateKbn 1 with three added and two removed licenses posts added entries 1
                // and 2 and both removed entries. Any other kbn posts both lists in full.
                int i = ActivateKbn == 1 ? 1 : 0;
                int j = ActivateKbn == 2 ? 1 : 0;
                for (; i < lstAddLicense.Count; i++)
                {
                    StringBuilder sb = new StringBuilder();

                    // Kind 1 marks an addition in the CollectInfo record. Each entry is logged and
                    // then posted with its own API call.
                    CollectInfo Info = new CollectInfo(lstAddLicense[i].EccubeId, lstAddLicense[i].ProductCd, lstAddLicense[i].FeatureMap, 1, productKbn);
                    sb.Append("EccubeId:" + lstAddLicense[i].EccubeId + ",");
                    sb.Append("ProductCd:" + lstAddLicense[i].ProductCd + ",");
                    sb.Append("FeatureMap:" + lstAddLicense[i].FeatureMap.ToString() + ",");
                    sb.Append("activationKbn:1");
                    LogManager.Write("修復により追加されたライセンス情報：" + sb.ToString(), "");

                    // アクティベート情報　送信
                    BelratiaEcCubeApi.GetEcCubeApi()
                        .sendActivateInfoCollect(new BelratiaApiRequest.sendActivateInfoParamForCollect(Info), false);

                }

                for (; j < lstDelLicense.Count; j++)
                {
                    StringBuilder sb = new StringBuilder();

                    // Kind 2 marks a removal in the CollectInfo record; logging and posting work
                    // as in the loop above.
                    CollectInfo Info = new CollectInfo(lstDelLicense[j].EccubeId, lstDelLicense[j].ProductCd, lstDelLicense[j].FeatureMap, 2, productKbn);
                    sb.Append("EccubeId:" + lstDelLicense[j].EccubeId + ",");
                    sb.Append("ProductCd:" + lstDelLicense[j].ProductCd + ",");
                    sb.Append("FeatureMap:" + lstDelLicense[j].FeatureMap.ToString() + ",");
                    sb.Append("activationKbn:2");
                    LogManager.Write("修復により削除されたライセンス情報：" + sb.ToString(), "");

                    // アクティベート情報　送信
                    BelratiaEcCubeApi.GetEcCubeApi()
                        .sendActivateInfoCollect(new BelratiaApiRequest.sendActivateInfoParamForCollect(Info), false);

                }
                LogManager.Write("以前に認証に失敗したものが追加または削除 送信終了：", "");
            }

            /// <summary>
            /// チケット　引き渡し情報
            /// </summary>
            /// <param name="orderT"></param>
            /// <param name="index"></param>
            /// <param name="getContainerAutomatically"></param>
            /// <param name="acttype"></param>
            /// <param name="updateAgain"></param>
            public int doActivationRental(OrderTicket orderT, int index, bool getContainerAutomatically, Operation acttype, bool updateAgain, string endExpiredDate, out string oEcCubeId)
            {
                // Runs the same steps as doActivation with three differences: there is no local
                // LIF fallback, licenses are compared with checkChange, and it returns a ticket
                // number and an EccubeId.
                WizardSetting ws = WizardSetting.GetInstance();

                //認証処理区分
                // 1:認証成功
                // 2:解除成功
                // 3:認証失敗
                // 4:解除失敗
                // 5:ライセンス更新失敗
                // 999:パッチ適用途中想定外エラー発生
                int activationKbn = 0;

                //チケットID
                string TicketId = orderT.Ticket.TicketId;

                //フームウェアコード
                uint FirmCd = ws.CmActFirmCd;

                //ボックスシリアル番号
                string strCmBoxSerial = orderT.ContainerInfo.CmBoxSerial;

                //チケット番号
                string TicketNo = orderT.Ticket.LicenseTicketId.ToString();

                //CmActId(無印：Rhinoceros、L：LUMBERJACK)
                string CmActId = orderT.ContainerInfo.CmActId;


                //アクティベーション識別子
                string ActivationId = orderT.Ticket.ActivationId.ToString();

                //指定したコンテナ名
                string outRecip = strCmBoxSerial;

                //ライセンス更新キー
                string strUpdateContent = "";

                //CmContainerType
                JsonCmContainerType containerType = orderT.Ticket.ContainerType;

                //通信結果
                JsonReturnType jrt;

                // アクティベート情報データ
                BelratiaApiRequest.sendActivateInfoParam sendParam = null;

                // The return value stays -1 unless a new install adds exactly one license whose
                // ExpiredDate differs from endExpiredDate. Every failure path returns -1.
                int ticketId = -1;
                // oEcCubeId is set only in that same one-added case; otherwise the caller gets an
                // empty string.
                oEcCubeId = "";

                GatewayCall gwc = new GatewayCall(ws.UrlServer);
                // As in doActivation, one wrapper bound to the ticket's container type does both
                // the selection and the apply.
                CodeMeterWrapper cmw = new CodeMeterWrapper(containerType);

                // The outcome is always reported from finally, and the return runs after that.
                try
                {
                    if (updateAgain == false)
                    {

                        //ライセンス更新キー取得
                        JsonUpdate ju = null;

                        //ドングルか
                        if (orderT.ContainerInfo.IsDongle == false)
                        {
                            //ローカルにあるCMコンテナID 
                            string[] CmCnt = cmw.GetCmContainerList();

                            // Creation here needs an Accepted gateway reply and a successful
                            // registration, and the new container name goes straight into
                            // outRecip.
                            if (getContainerAutomatically
                                && Operation.Deactivate != acttype
                                && (CmCnt.Count() == 0))
                            {
                                //LIFファイルを取得して、ローカルに保存します
                                try
                                {

                                    jrt = gwc.GetLicenseInformationFile(containerType.firmcode, containerType.cmactid, out ju);

                                    //LIFファイルを取得して、ローカルに保存します
                                    if (jrt != JsonReturnType.Accepted)
                                    {
                                        //container生成失敗
                                        // メッセージ 一時ファイル作成処理を行っています...
                                        // エラー内容 ライセンスファイルコンテナメーカーの生成に失敗しました
                                        // ファームウェアコード ファームウェアコード
                                        // チケットコード ライセンスチケットコード
                                        // アクティベーションID 
                                        throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_LIF_ERR02_MSG, new List<string>() { FirmCd.ToString(), CmActId, TicketNo });
                                    }

                                    // The name of the registered container is written straight
                                    // into outRecip and becomes the target of the request below.
                                    if (!cmw.RegisterCmActLicense(ju.result.content, out outRecip))
                                    {
                                        //container生成失敗
                                        // メッセージ 一時ファイル作成処理を行っています...
                                        // エラー内容 ライセンスファイルコンテナメーカーの生成に失敗しました
                                        // ファームウェアコード ファームウェアコード
                                        // チケットコード ライセンスチケットコード
                                        // アクティベーションID 
                                        throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_LIF_ERR02_MSG, new List<string>() { FirmCd.ToString(), CmActId, TicketNo });
                                    }

                                }
                                catch
                                {
                                    //container生成失敗
                                    // メッセージ 一時ファイル作成処理を行っています...
                                    // エラー内容 ライセンスファイルコンテナメーカーの生成に失敗しました
                                    // ファームウェアコード ファームウェアコード
                                    // チケットコード ライセンスチケットコード
                                    // アクティベーションID 
                                    throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_LIF_ERR02_MSG, new List<string>() { FirmCd.ToString(), CmActId, TicketNo });
                                }
                            }
                            else if (string.IsNullOrEmpty(strCmBoxSerial))
                            {
                                // The container is chosen as in doActivation: the stored serial
                                // first, then the first listed container.
                                outRecip = CmCnt[0];
                            }
                            else
                            {
                                outRecip = strCmBoxSerial;
                            }
                        }
                        else
                        {
                            //ローカルにあるCMコンテナID 
                            string[] CmCnt = cmw.GetCmContainerList();
                            // The same dongle rule as in doActivation applies: with no container
                            // listed, the not-found-dongle error is raised.
                            if (CmCnt.Count() >= 1)
                            {
                                if (string.IsNullOrEmpty(strCmBoxSerial))
                                {
                                    outRecip = CmCnt[0];
                                }
                                else
                                {
                                    outRecip = strCmBoxSerial;
                                }
                            }
                            else if (CmCnt.Count() == 1)
                            {
                                outRecip = strCmBoxSerial;
                            }
                            else
                            {
                                throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_NOT_FOUND_DONGLE_MSG, new List<string>() { FirmCd.ToString(), CmActId, TicketNo });
                            }
                        }

                        //添付ファイル名
                        string attachfile;

                        //指定したコンテナ情報を取得
                        if (!cmw.GetRemoteContext(outRecip, out attachfile))
                        {
                            // メッセージ 一時ファイル作成処理を行っています...
                            // エラー内容 指定したコンテナがローカルに存在しません。
                            // ファームウェアコード ファームウェアコード
                            // チケットコード ライセンスチケットコード
                            // アクティベーションID 
                            throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_NOT_FOUND_CONTAINER_MSG,
                                new List<string>() { FirmCd.ToString(), CmActId, outRecip, TicketNo });
                        }

                        //ライセンス情報を要求
                        if (acttype == Operation.Activate)
                        {
                            //アクティベートの場合
                            jrt = gwc.DoActivation(TicketId, FirmCd, attachfile, TicketNo, CmActId, out ju);

                        }
                        else
                        {
                            //ドングル解除の場合
                            jrt = gwc.DoDeactivation(TicketId, FirmCd, attachfile, TicketNo, CmActId, outRecip, out ju);
                        }

                        // Logging and the error message follow the first-run rules of
                        // doActivation.
                        if (jrt != JsonReturnType.Accepted)
                        {
                            if (ju == null)
                            {
                                //通信情報
                                StringBuilder sb2 = new StringBuilder();
                                sb2.Append("fn:doActivation GetLicenseUpdate");
                                sb2.Append("status:");
                                sb2.Append("message：GetLicenses null");
                                LogManager.Write(sb2.ToString(), "");

                            }

                            StringBuilder sb = new StringBuilder();
                            sb.Append("fn:doActivation GetLicenseUpdate");
                            sb.Append("status:");
                            sb.Append("message:" + (ju != null ? ju.returnmessage.internalerrortext : ""));
                            LogManager.Write(sb.ToString(), "");

                            // メッセージ ライセンスファイルの取得処理を行っています...
                            // エラー内容 指定したコンテナがローカルに存在しません。
                            // ファームウェアコード ファームウェアコード
                            // アクティベーションID アクティベーションID
                            // チケット番号 購入商品に付属のシリアルコード
                            // エラー記述 http通信トレースに記述

                            throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_UPDATE_ERR_MSG,
                                new List<string>() { FirmCd.ToString(), CmActId, outRecip, TicketNo,
                            ju != null?ju.returnmessage.internalerrortext:Resources.RES_INTERNET_ERR_MSG});
                        }

                        //ライセンス更新キーを取得
                        strUpdateContent = ju.result.content;

                    }
                    else
                    {
                        //新規アクティベーションのHTTP通信
                        JsonUpdate ju;
                        // The update-again request uses the stored serial, because the container
                        // selection above is skipped.
                        jrt = gwc.DoLicenseUpdateAgain(TicketId, outRecip, out ju);

                        if (jrt != JsonReturnType.Accepted)
                        {
                            if (ju == null)
                            {
                                //通信情報
                                StringBuilder sb2 = new StringBuilder();
                                sb2.Append("fn:doActivation GetLicenseUpdateAgain");
                                sb2.Append("status:");
                                sb2.Append("message：GetLicenseUpdateAgain null");
                                LogManager.Write(sb2.ToString(), "");

                            }
                            // メッセージ ライセンスファイルの取得処理を行っています...
                            // エラー内容 指定したコンテナがローカルに存在しません。
                            // ファームウェアコード ファームウェアコード
                            // アクティベーションID アクティベーションID
                            // チケット番号 購入商品に付属のシリアルコード
                            // エラー記述 http通信トレースに記述
                            throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_UPDATEAGAIN_ERR_MSG,
                                               new List<string>() { FirmCd.ToString(), CmActId, outRecip, ActivationId,
                                ju != null?ju.returnmessage.internalerrortext:Resources.RES_INTERNET_ERR_MSG});
                        }

                        strUpdateContent = ju.result.content;
                    }


                    //添付ファイル名
                    string attachfile2;
                    //ライセンスの情報を、ドングルにライセンス更新キーを適用
                    if (!cmw.SetRemoteUpdate(strUpdateContent, out attachfile2))
                    {

                        // As in doActivation, a failed apply ends processing only on a first run.
                        if (!updateAgain)
                        {
                            //認証：ライセンス更新失敗
                            // メッセージ ライセンスファイルの取得処理を行っています...
                            // エラー内容 ドングルへライセンスの情報を適用中にエラーが発生しました
                            // ファームウェアコード ファームウェアコード
                            // アクティベーションID アクティベーションID
                            // チケット番号 購入商品に付属のシリアルコード
                            // エラー記述 http通信トレースに記述
                            activationKbn = 5;
                            throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_UPDATE_IMPORT_ERR_MSG,
                                new List<string>() { FirmCd.ToString(), CmActId, outRecip, TicketNo });
                        }
                    }

                    // When an update again returns an empty container name, the stored serial is
                    // used instead.
                    if (attachfile2 == "" && updateAgain == true)
                    {
                        attachfile2 = strCmBoxSerial;
                    }

                    //添付ファイル名
                    string attachfile3;


                    //コンテナ取得
                    if (cmw.GetRemoteContext(attachfile2, out attachfile3) == false)
                    {
                        //認証：ライセンス取得異常
                        // メッセージ ライセンスファイルの取得処理を行っています...
                        // エラー内容 適用したドングルのコンテナ情報が取得できませんでした
                        // ファームウェアコード
                        // アクティベーションID
                        // チケット番号 購入商品に付属のシリアルコード
                        // エラー記述 http通信トレースに記述
                        activationKbn = 5;
                        // The flow stops here when the updated container gives no receipt.
                        throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_OUT_RECIP_ERR_MSG,
                            new List<string>() { FirmCd.ToString(), CmActId, attachfile2, TicketNo, ActivationId });
                    }


                    //ライセンス更新結果をサーバに送信
                    JsonStatus js;
                    // The receipt confirmation must return Accepted before the result is counted
                    // as success.
                    jrt = gwc.ConfirmLicenseUpdate(attachfile3, TicketId, outRecip, out js);
                    if (jrt != JsonReturnType.Accepted)
                    {
                        if (js == null)
                        {
                            //通信情報
                            StringBuilder sb2 = new StringBuilder();
                            sb2.Append("fn:doActivation ConfirmLicenseUpdate");
                            sb2.Append("status:");
                            sb2.Append("message：ConfirmLicenseUpdate null");
                            LogManager.Write(sb2.ToString(), "");

                        }
                        //認証：更新確認情報失敗コード
                        // メッセージ ライセンスファイルの取得処理を行っています...
                        // エラー内容 ドングルのライセンス情報の更新終了時にエラーが発生しました
                        // ファームウェアコード ファームウェアコード
                        // アクティベーションID アクティベーションID
                        // チケット番号 購入商品に付属のシリアルコード
                        // エラー記述 http通信トレースに記述
                        throw new ActivateErrException(orderT.Ticket, Resources.RES_ACTIVATE_IMP_RECIP_ERR_MSG,
                            new List<string>() { FirmCd.ToString(), CmActId, attachfile2, TicketNo, ActivationId,
                            js != null?js.returnmessage.internalerrortext:Resources.RES_INTERNET_ERR_MSG});
                    }

                    //認証ケース
                    if (acttype == Operation.Deactivate)
                    {
                        //認証：ライセンス解除成功
                        activationKbn = 2;
                    }
                    else
                    {
                        //認証：ライセンス更新成功
                        activationKbn = 1;

                        // After an activation, the updated container becomes the ticket's serial,
                        // as in doActivation.
                        orderT.ContainerInfo.CmBoxSerial = attachfile2;

                    }
                    // These are the wizard defaults; the comparison below may replace them.
                    orderT.Ticket.FeatureMap = ws.FeatureMap.ToString();
                    orderT.Ticket.EcCubeID = ws.EccubeId;



                    // ライセンス参照情報
                    // 確認情報クラスインスタンス化
                    //検知クラス初期化
                    LicenseStore licenseStorge = LicenseStore.GetInstanse();
                    // This variant compares with checkChange; doActivation uses checkChange2.
                    List<LicenseData> LicenseAll = WibuWrapper.GetLicenseAll(ws.CmActFirmCd);

                    //追加または、削除されたライセンスを比較
                    licenseStorge.checkChange(LicenseAll);

                    //ユーザーが認証してもunexpectedだった時は表示する情報を正しくする	
                    if (ws.InstallKbn == OrderTicket.INSTALL_KBN.NEW_INSTALL)
                    {
                        // Only a new install with exactly one added license refines the ticket and
                        // may set the return values. Several additions leave the wizard values
                        // unchanged and are not logged here.
                        if (licenseStorge.LstAddLicense.Count == 1)
                        {
                            orderT.Ticket.FeatureMap = licenseStorge.LstAddLicense[0].FeatureMap.ToString();
                            orderT.Ticket.EcCubeID = licenseStorge.LstAddLicense[0].EccubeId.ToString();
                            // The ticket number is returned only when the added license's
                            // ExpiredDate differs from endExpiredDate. If the two strings are
                            // equal, the result stays -1.
                            if (endExpiredDate != licenseStorge.LstAddLicense[0].ExpiredDate)
                            {
                                ticketId = (int)orderT.Ticket.LicenseTicketId;
                            }
                            else
                            {
                                ticketId = -1;
                            }
                            // The caller receives the EccubeId of the single added license whether
                            // or not the expiry changed.
                            oEcCubeId = licenseStorge.LstAddLicense[0].EccubeId.ToString();
                        }
                    }
                    else if (ws.InstallKbn == OrderTicket.INSTALL_KBN.UNINSTALL)
                    {
                        // On UNINSTALL only the ticket's values change; the return stays -1 and
                        // oEcCubeId stays empty.
                        if (licenseStorge.LstDelLicense.Count == 1)
                        {
                            orderT.Ticket.FeatureMap = licenseStorge.LstDelLicense[0].FeatureMap.ToString();
                            orderT.Ticket.EcCubeID = licenseStorge.LstDelLicense[0].EccubeId.ToString();
                        }
                    }

                    // The store's lstLicense is replaced with the list just read, as in
                    // doActivation.
                    licenseStorge.lstLicense = LicenseAll;
                    //アクティベート情報送信用データインスタンス化
                    sendParam = new BelratiaApiRequest.sendActivateInfoParam(orderT.ContainerInfo, orderT.Ticket, activationKbn.ToString(), orderT.ProductKbn);
                }
                catch (ActivateErrException ae)
                {
                    // Failure codes match doActivation: 3 for an activation, 4 for Deactivate, and
                    // 999 for any exception that is not an ActivateErrException.
                    activationKbn = 3;
                    if (acttype == Operation.Deactivate)
                    {
                        activationKbn = 4;
                    }
                    orderT.Ticket.FeatureMap = ws.FeatureMap.ToString();
                    // An empty target name is again reported as "0-0000000".
                    orderT.ContainerInfo.CmBoxSerial = outRecip == "" ? "0-0000000" : outRecip; ;
                    //アクティベート情報送信用データインスタンス化
                    sendParam = new BelratiaApiRequest.sendActivateInfoParam(orderT.ContainerInfo, orderT.Ticket, activationKbn.ToString(), ae, orderT.ProductKbn);
                }
                catch
                {
                    activationKbn = 999;
                    orderT.Ticket.FeatureMap = ws.FeatureMap.ToString();
                    orderT.ContainerInfo.CmBoxSerial = outRecip == "" ? "0-0000000" : outRecip; ;
                    //アクティベート情報送信用データインスタンス化
                    sendParam = new BelratiaApiRequest.sendActivateInfoParam(orderT.ContainerInfo, orderT.Ticket, activationKbn.ToString(), orderT.ProductKbn);
                }
                finally
                {

                    // アクティベート情報　送信
                    BelratiaEcCubeApi.GetEcCubeApi().sendActivateInfo(sendParam, false);

                }

                // This runs after finally has posted the report, and any failure leaves the value
                // at -1.
                return ticketId;
            }
            /// <summary>
            /// 認証区分
            /// </summary>
            public enum Operation
            {
                Activate = 1,
                /// <summary>
                /// The implicit values count up from Activate = 1, from Deactivate = 2 to
                /// AutoUpdate = 7. The alias names equal Activate and Deactivate.
                /// </summary>
                Deactivate,
                Renew,
                Restore,
                ContainerRestore,
                Confirm,
                AutoUpdate,
                // WelvaVex's names
                DoActivate = Activate, DoapDeactivate = Deactivate
            };
        }
    }
}
