/*
 * Holds login data in two lazily created process-wide objects, one for product kinds 0 and 1 and
 * one for kind 2, each with plain properties for id, display name, token, password and mail.
 * UpdateToken lets callers replace a token by product kind without holding either object.
 */
namespace api
{
    public class BelratiaLoginSession
    {
        static BelratiaLoginSession _BelratiaLoginSession;
        static BelratiaLoginSession _BelratiaLoginSessionForESCON;

        string _LoginId;
        string _UserNm;
        string _SecurityToken;
        string _LoginPw;
        string _UserMail;

        /// <summary>
        /// Creates the kind 0/1 session on the first call; later calls return that same object.
        /// </summary>
        public static BelratiaLoginSession GenerateInstance()
        {
            if (_BelratiaLoginSession == null)
            {
                _BelratiaLoginSession = new BelratiaLoginSession();
            }
            return _BelratiaLoginSession;
        }

        /// <summary>
        /// Returns null until GenerateInstance has run.
        /// </summary>
        public static BelratiaLoginSession GetInstance()
        {
            return _BelratiaLoginSession;
        }

        public static BelratiaLoginSession GenerateInstanceForESCON()
        {
            if (_BelratiaLoginSessionForESCON == null)
            {
                _BelratiaLoginSessionForESCON = new BelratiaLoginSession();
            }
            return _BelratiaLoginSessionForESCON;
        }

        /// <summary>
        /// Returns null until GenerateInstanceForESCON has run.
        /// </summary>
        public static BelratiaLoginSession GetInstanceForESCON()
        {
            return _BelratiaLoginSessionForESCON;
        }

        public string LoginId
        {
            get
            {
                return _LoginId;
            }

            set
            {
                _LoginId = value;
            }
        }

        public string UserNm
        {
            get
            {
                return _UserNm;
            }

            set
            {
                _UserNm = value;
            }
        }

        public string SecurityToken
        {
            get
            {
                return _SecurityToken;
            }

            set
            {
                _SecurityToken = value;
            }
        }

        public string LoginPw
        {
            get
            {
                return _LoginPw;
            }

            set
            {
                _LoginPw = value;
            }
        }
        public string UserMail
        {
            get
            {
                return _UserMail;
            }

            set
            {
                _UserMail = value;
            }
        }

        /// <summary>
        /// Writes the token field of the matching static session, and any kind other than 0, 1 or 2
        /// is ignored. The matching Generate method must have run first; otherwise the field access
        /// throws NullReferenceException.
        /// </summary>
        public static void UpdateToken(int productKbn, string token)
        {
            switch (productKbn)
            {
                case 0:
                case 1:
                    _BelratiaLoginSession._SecurityToken = token;
                    break;
                case 2:
                    _BelratiaLoginSessionForESCON._SecurityToken = token;
                    break;
                default:
                    return;
            }
        }
    }
}
