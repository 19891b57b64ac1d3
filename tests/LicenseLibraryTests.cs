/*
 * Checks two parts of the licence library directly, without the shop server. The first is how the
 * LicenseStore singleton splits a new licence list against its current one. The second is how
 * ListViewItemComparer orders an expiry column that mixes dates with the two fixed marker strings.
 * Both tests work on shared objects, so each one first sets the state it later reads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using License;
using LicenseManager;
using Xunit;

namespace Tests
{
    /// <summary>Rules of the licence library that the programs' jobs rest on.</summary>
    public class LicenseLibraryTests
    {
        /// <summary>
        /// Builds a licence that differs only by eccubeId and expiry; product code 8211 and feature
        /// map 32 are the values the getCount query below asks for.
        /// </summary>
        private static LicenseData Lic(string eccubeId, string expired = "")
        {
            return new LicenseData("製品", "3-1000", "2002", "8211", 32, eccubeId, expired);
        }

        [Fact]
        public void LicenseStoreSplitsTheChangeIntoAddedAndRemoved()
        {
            LicenseStore store = LicenseStore.GetInstanse();
            store.lstLicense = new List<LicenseData> { Lic("A"), Lic("B") };
            // checkChange2 matches by EccubeId: B is in both lists and stays, C is new and lands
            // in LstAddLicense with its date parsed to 20301231, A is gone and lands in
            // LstDelLicense, and lstLicense becomes the new list.
            store.checkChange2(new List<LicenseData> { Lic("B"), Lic("C", "2030/12/31") });

            Assert.Equal(new[] { "C" }, store.LstAddLicense.Select(l => l.EccubeId));
            Assert.Equal(20301231, store.LstAddLicense[0].ExpiredDateInt);
            Assert.Equal(new[] { "A" }, store.LstDelLicense.Select(l => l.EccubeId));
            Assert.Equal(1, store.getCount("8211", 32, "ADD"));
            Assert.Equal(new[] { "B", "C" }, store.lstLicense.Select(l => l.EccubeId));
        }

        [Fact]
        public void ExpiryColumnSortsExpiredFirstAndNeverExpiringLast()
        {
            var items = new List<ListViewItem>
            {
                new ListViewItem(CommonStrings.doesNotExpire),
                new ListViewItem("2030/01/01"),
                new ListViewItem(CommonStrings.isExpired),
                new ListViewItem("2025/06/30"),
            };
            var comparer = new ListViewItemComparer { Type = ListViewItemComparer.SortType.Datetime };
            comparer.Column = 0; // setting the current column toggles the order: ascending first
            items.Sort(comparer.Compare);
            // The marker strings sort outside the dates: the expired marker before the earliest
            // date, the never-expiring marker after the latest.
            Assert.Equal(new[] { CommonStrings.isExpired, "2025/06/30", "2030/01/01", CommonStrings.doesNotExpire }, items.Select(i => i.Text));

            comparer.Column = 0; // then descending
            items.Sort(comparer.Compare);
            Assert.Equal(new[] { CommonStrings.doesNotExpire, "2030/01/01", "2025/06/30", CommonStrings.isExpired }, items.Select(i => i.Text));
        }
    }
}
