/*
 * One trial licence entry whose constructor parses the expiry date and the trial kind from
 * strings, and which can turn itself into a ticket-ID result.
 */
namespace LicenseManager.License
{
    using global::License;

    /// <summary>試用ライセンス（getRentalTicket の１件分）</summary>
    public class RentalTicket
    {
        /// <summary>試用区分</summary>
        public enum ticketKbn { NEW, FREE, Add, ProcessLicDll }

        public string ticketId;
        public string ItemIdentification;
        public string ExpiredDate;
        public int ExpiredDateInt;
        public ticketKbn RentalKbn;
        public string EccubeId;

        /// <summary>constructor</summary>
        public RentalTicket(string ticketId, string itemIdentification, string expiredDate, string rentalKbn, string eccubeId)
        {
            this.ticketId = ticketId;
            this.ItemIdentification = itemIdentification;
            this.ExpiredDate = expiredDate;
            // Slashes are removed and the rest is parsed as an integer, so a yyyy/MM/dd string
            // becomes yyyyMMdd digits, which compare in date order. A null or empty date leaves
            // ExpiredDateInt at 0, and text that is not numeric throws FormatException.
            if (!string.IsNullOrEmpty(expiredDate)) this.ExpiredDateInt = int.Parse(expiredDate.Replace("/", ""));
            // The integer is cast with no range check: "0" gives NEW and "3" gives ProcessLicDll,
            // while a value such as "7" is kept as an unnamed enum value. Text that is not numeric
            // throws.
            this.RentalKbn = (ticketKbn)int.Parse(rentalKbn);
            this.EccubeId = eccubeId;
        }

        /// <summary>チケットID取得結果に変換します</summary>
        public BelratiaApiResult.ticketIdResult ConvertTicketIdResult()
        {
            return new BelratiaApiResult.ticketIdResult(this.ticketId, this.ItemIdentification, this.EccubeId);
        }
    }
}
