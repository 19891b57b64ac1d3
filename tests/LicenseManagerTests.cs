/*
 * Drives bulk activation and release through TicketBroker against the shop server fixture, both
 * via the frmActivateLoading dialog and by calling it directly. Each outcome is read from the
 * tickets' ActivationKbn and from the rows frmActivateResult lists. The constructor logs out and
 * signs in again before every test because the shop API object is a process-wide singleton.
 * SetPaid changes shared server state, so the test that sets it resets it in finally. Two tests
 * reach private TicketBroker methods by reflection to check how tickets are grouped by ticket id
 * and how a failed group is reported.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using License;
using License.WibuLcGatewayApi;
using LicenseManager;
using Xunit;
using Ticket = License.TicketBroker.Ticket;

namespace Tests
{
    /// <summary>
    /// まとめて認証／まとめて解除: TicketBroker driven by frmActivateLoading as BridaNo's screens drive it, against the
    /// shop stand-in (no tickets, subscription unpaid), the refusing licence gateway and the CodeMeter stand-in (no container).
    /// </summary>
    [Collection("shop")]
    public class LicenseManagerTests
    {
        /// <summary>
        /// Type code passed to both frmActivateLoading and frmActivateResult for release;
        /// activation uses the ALL_WINDOW_ACTIVATE enum value instead.
        /// </summary>
        private const int Release = 2;
        private readonly ShopServerFixture shop;

        public LicenseManagerTests(ShopServerFixture shop)
        {
            this.shop = shop;
            // Only the licence products' session (kind 0) is signed in; the ESCON session (kind 2) is not.
            BelratiaEcCubeApi.GetEcCubeApi().doLogout();
            int status;
            Assert.True(shop.Login("demo", "demo1234", 0, out status));
        }

        /// <summary>A ticket as frmAllActivate builds it from a checked row.</summary>
        private static Ticket ToActivate(int productKbn, string name)
        {
            // Only product kind and name vary between the tickets these tests build this way.
            return new Ticket(productKbn, 100, 1, name, "", "", "item1", "", "", false);
        }

        /// <summary>Shows the loading dialog modeless and pumps messages until the broker's callback closes it.</summary>
        private static List<Ticket> RunLoading(List<Ticket> tickets, int type)
        {
            var f = new frmActivateLoading(tickets, type) { SingleCheck = true };
            f.Show();
            var watch = Stopwatch.StartNew();
            // The loop is the dialog's message pump: without DoEvents the close that the broker's
            // callback triggers would never be processed, and the 60 second limit turns a hang
            // into a failed assert.
            while (f.Visible && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.False(f.Visible, "the loading dialog did not close");
            // Tikets is read after the form has closed, once the broker has written every result.
            return f.Tikets;
        }

        /// <summary>The rows (product, result, message) the result dialog lists.</summary>
        private static string[][] ResultRows(List<Ticket> tickets, int type)
        {
            using (var f = new frmActivateResult(tickets, type))
            {
                // The result dialog holds exactly one ListView; each item is turned into its
                // product, result and message texts.
                return f.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>()
                    .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
            }
        }

        [Fact]
        public void BulkActivationReportsEachRefusalPerTicket()
        {
            var tickets = new List<Ticket>
            {
                ToActivate(0, "Exceed製品"),         // subscription unpaid
                ToActivate(2, "ESCON製品"),          // no subscription check; the shop has no ticket
            };

            List<Ticket> result = RunLoading(tickets, (int)frmActivateLoading.SELECT_ACTIVATE_TYPE.ALL_WINDOW_ACTIVATE);

            // The dialog updates the tickets in place, so the caller's own list instance carries
            // the results.
            Assert.Same(tickets, result);
            // The unpaid kind-0 ticket fails the subscription check and gets KBN_NG; the kind-2
            // ticket skips that check and the shop has no ticket for it.
            Assert.Equal(new[] { TicketBroker.KBN_NG, TicketBroker.KBN_NOT_FOUND_TICKET }, result.Select(t => t.ActivationKbn));
            string[][] rows = ResultRows(result, (int)frmActivateLoading.SELECT_ACTIVATE_TYPE.ALL_WINDOW_ACTIVATE);
            Assert.Equal(new[] { "Exceed製品", "失敗", "サブスクリプションの加入状況をご確認ください。" }, rows[0]);
            Assert.Equal(new[] { "ESCON製品", "対象なし", "認証できるライセンスが見つかりませんでした。" }, rows[1]);
        }

        [Fact]
        public void PaidSubscriptionGoesOnToAskTheShopForATicket()
        {
            shop.SetPaid("demo", true);
            try
            {
                var tickets = new List<Ticket> { ToActivate(1, "Prime製品") };
                bool? ok = null;
                // ActivateAll is called directly with no-op progress callbacks; the first callback
                // records success only when ret is true and cancel is false.
                new TicketBroker(tickets).ActivateAll(true, (ret, cancel, t) => ok = ret && !cancel, v => { }, s => { }, CancellationToken.None);

                Assert.True(ok);
                // Once the subscription check passes, the broker asks the shop for a ticket and
                // finds none, so the kind is KBN_NOT_FOUND_TICKET and no error message is set.
                Assert.Equal(TicketBroker.KBN_NOT_FOUND_TICKET, tickets[0].ActivationKbn);
                Assert.Null(tickets[0].ErrMsg);
            }
            finally
            {
                // Reset even when an assert fails, since the shop server and its paid flag are
                // shared by the whole collection.
                shop.SetPaid("demo", false);
            }
        }

        [Fact]
        public void BulkReleaseWithoutTicketsTellsWhyForEachLicence()
        {
            // as frmAllDeActivate builds them from the local licences
            var tickets = new List<Ticket>
            {
                new Ticket(0, 100, 1, "Exceed製品", "", "130-5000001", "", "EC1", "2002"),
                new Ticket(1, 200, 4, "Prime製品", "", "130-5000001", "", "EC2", "2002"),
            };

            List<Ticket> result = RunLoading(tickets, Release);

            Assert.All(result, t => Assert.Equal(TicketBroker.KBN_NOT_FOUND_TICKET, t.ActivationKbn));
            Assert.All(ResultRows(result, Release), r => Assert.Equal(new[] { "対象なし",
                "解除に必要な情報を取得できません。このライセンスを認証したログインIDでログインしているかをご確認ください。" }, r.Skip(1)));
        }

        [Fact]
        public void TicketDetailsAreAskedPerTicketIdAndARefusalMarksTheWholeGroup()
        {
            var tickets = new List<Ticket>
            {
                new Ticket(0, 100, 1, "A", "T1", "", "i1", "", ""),
                new Ticket(0, 100, 2, "B", "T1", "", "i2", "", ""),
                new Ticket(0, 200, 1, "C", "T2", "", "i3", "", ""),
                new Ticket(0, 300, 1, "D", "", "", "", "", "") { ActivationKbn = TicketBroker.KBN_NOT_FOUND_TICKET },
                new Ticket(0, 400, 1, "E", "T3", "", "", "", "") { ActivationKbn = TicketBroker.KBN_NG },
            };
            // getTicketDetail is private, so reflection reaches it; it is invoked with 1, the
            // ticket list and false.
            MethodInfo getTicketDetail = typeof(TicketBroker).GetMethod("getTicketDetail", BindingFlags.NonPublic | BindingFlags.Instance);

            var detail = (List<Ticket>)getTicketDetail.Invoke(new TicketBroker(tickets), new object[] { 1, tickets, false });

            // Tickets already marked NOT_FOUND or NG (D and E) are left out; the rest come back
            // one per ticket, in order, keeping each FeatureMap.
            Assert.Equal(new[] { "T1", "T1", "T2" }, detail.Select(t => t.TicketId));
            Assert.Equal(new uint[] { 1, 2, 1 }, detail.Select(t => t.FeatureMap));
            // The shop refuses ticket ids T1 and T2, and the refusal is written to every ticket of
            // each group, here all three.
            Assert.All(detail, t => Assert.Equal(TicketBroker.KBN_NG, t.ActivationKbn));
        }

        [Fact]
        public void AFailedGroupWithSeveralLicencesIsAnActivationErrorNotAFormatError()
        {
            // One call per ticket and serial carries the group's licence ids joined by ";".
            var container = new JsonCmContainerType { name = "CmActLicense", firmcode = WizardSetting.GetInstance().CmActFirmCd, cmactid = "2002" };
            // ActivateProcess receives an empty first string, the container, ticket id T1, two
            // licence ids joined by ";", the Activate operation and false.
            MethodInfo activateProcess = typeof(TicketBroker).GetMethod("ActivateProcess", BindingFlags.NonPublic | BindingFlags.Instance);

            var ex = Assert.Throws<TargetInvocationException>(() => activateProcess.Invoke(new TicketBroker(new List<Ticket>()),
                new object[] { "", container, "T1", "101;102", TicketService.TicketActivate.Operation.Activate, false }));

            // Reflection wraps the thrown exception in TargetInvocationException. The inner one
            // must be an ActivateErrException carrying the first licence id 101, with the full
            // joined list in its message.
            var err = Assert.IsType<ActivateErrException>(ex.InnerException);
            Assert.Equal("101", err.CodeMeterInfo_LicenseTicketId);
            Assert.Contains("101;102", err.ErrMsg);
        }
    }
}
