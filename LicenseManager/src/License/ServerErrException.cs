/*
 * Carries a gateway return type and its error text out of a failed gateway call. The internal
 * parameterless constructor leaves ErrMessage null and ErrType at its default.
 */
using System;

namespace License
{
    public class ServerErrException : Exception
    {
        private string _ErrMessage;
        public string ErrMessage
        {
            get { return _ErrMessage; }
        }

        private WibuLcGatewayApi.JsonReturnType _ErrType;
        public WibuLcGatewayApi.JsonReturnType ErrType
        {
            get { return _ErrType; }
        }

        internal ServerErrException()
        {

        }

        public ServerErrException(WibuLcGatewayApi.JsonReturnType returnType,string ErrMsg)
        {
            _ErrType = returnType;
            _ErrMessage = ErrMsg;
        }
    }
}
