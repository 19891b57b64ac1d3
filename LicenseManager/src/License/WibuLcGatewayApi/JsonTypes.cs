/*
 * Data shapes for the licence gateway's JSON replies. Most replies pair a JsonReturnMessage with a
 * result object. Ticket information lists container types and tickets, each ticket holding its
 * licences and the actions allowed on them. An update reply carries content, and a status reply
 * carries only the message.
 */
using System;

namespace License.WibuLcGatewayApi
{
    /// <summary>ゲートウェイ呼び出しの結果（成功は OK / GAPI_RET_OK / Accepted の同じ値）</summary>
    public enum JsonReturnType
    {
        OK = 0,
        /// <summary>
        /// GAPI_RET_OK and Accepted are aliases of OK (0), so ServerNotFound numbers 1 and
        /// ServerResultError1 numbers 2. A test against any of the three success names is the same
        /// test.
        /// </summary>
        GAPI_RET_OK = OK,
        Accepted = OK,
        ServerNotFound,
        ServerResultError1,
    }

    /// <summary>ゲートウェイのエラー文</summary>
    public class JsonReturnMessage
    {
        public string errortext;
        public string internalerrortext;
    }

    /// <summary>コンテナの種類</summary>
    public class JsonCmContainerType
    {
        public enum CmContainerType { CmActLicense, CmDongle, CmCloudContainer }

        public string name;
        public uint firmcode;
        public string cmactid;

        public CmContainerType getCmContainerType()
        {
            // Enum.Parse matches name case-sensitively against the three members and also accepts
            // a numeric string, so "1" gives CmDongle. A null name throws ArgumentNullException,
            // and an unknown name throws ArgumentException.
            return (CmContainerType)Enum.Parse(typeof(CmContainerType), name);
        }

        public bool isDongle()
        {
            // Goes through getCmContainerType, so the same parse exceptions surface here.
            return getCmContainerType() == CmContainerType.CmDongle;
        }
    }

    /// <summary>チケットのライセンス１件</summary>
    public class JsonLicense
    {
        public uint id;
        public string itemid;
        public string name;
        public string cmcontainer;
        public bool ActionActivate;
        public bool ActionDeactivate;
        public bool ActionConfirm;
    }

    public class JsonTicket
    {
        public bool tempblocked;
        public JsonLicense[] licenses;
    }

    public class JsonTicketInformationResult
    {
        public JsonCmContainerType[] cmcontainertypes;
        public JsonTicket[] tickets;
    }

    /// <summary>チケット情報</summary>
    public class JsonTicketInformation
    {
        public JsonReturnMessage returnmessage;
        public JsonTicketInformationResult result;
    }

    public class JsonUpdateResult
    {
        public string content;
    }

    /// <summary>ライセンス更新データ（base64）</summary>
    public class JsonUpdate
    {
        public JsonReturnMessage returnmessage;
        public JsonUpdateResult result;
    }

    /// <summary>受領確認の結果</summary>
    public class JsonStatus
    {
        public JsonReturnMessage returnmessage;
    }
}
