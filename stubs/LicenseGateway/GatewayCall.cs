// Stand-in for the licence gateway's client (License Central), whose wire format is not in this
// code: no gateway can be reached here, so every call refuses with an error text.
namespace License.WibuLcGatewayApi
{
    public class GatewayCall
    {
        private readonly string baseUrl;

        public GatewayCall(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        private JsonReturnMessage Refusal()
        {
            string text = "ライセンスサーバーに接続できません (" + baseUrl + ")";
            return new JsonReturnMessage() { errortext = text, internalerrortext = text };
        }

        private JsonReturnType Refuse(out JsonUpdate result)
        {
            result = new JsonUpdate() { returnmessage = Refusal() };
            return JsonReturnType.ServerResultError1;
        }

        /// <summary>
        /// The ticket id is never looked at and no request goes out. The real client asks the
        /// gateway about that ticket; here every ticket gets the same refusal.
        /// </summary>
        public JsonReturnType GetTicketInformation(string ticketId, out JsonTicketInformation result)
        {
            result = new JsonTicketInformation() { returnmessage = Refusal() };
            return JsonReturnType.ServerResultError1;
        }

        public JsonReturnType GetLicenseInformationFile(uint firmcode, string cmactid, out JsonUpdate result)
        {
            return Refuse(out result);
        }

        public JsonReturnType DoActivation(string ticketId, uint firmCode, string remoteContext, string licenseTicketIds, string cmActId, out JsonUpdate result)
        {
            return Refuse(out result);
        }

        public JsonReturnType DoDeactivation(string ticketId, uint firmCode, string remoteContext, string licenseTicketIds, string cmActId, string serial, out JsonUpdate result)
        {
            return Refuse(out result);
        }

        public JsonReturnType DoLicenseUpdateAgain(string ticketId, string serial, out JsonUpdate result)
        {
            return Refuse(out result);
        }

        public JsonReturnType ConfirmLicenseUpdate(string receiptContext, string ticketId, string serial, out JsonStatus result)
        {
            result = new JsonStatus() { returnmessage = Refusal() };
            return JsonReturnType.ServerResultError1;
        }
    }
}
