/*
 * Describes a CodeMeter server by its address. The CmServer subclass adds a version and checks it
 * against the minimum 6.10.2000.202.
 */
using System;

namespace License.WibuLicenseManager
{
    public class CmServerBase
    {
        private readonly string _ipAddress;

        public string IpAddress
        {
            get { return _ipAddress; }
        }

        public bool IsRemote
        {
            get { return _ipAddress != "localhost"; }
        }

        public CmServerBase(string ipAddress)
        {
            _ipAddress = ipAddress;
        }

        public CmServerBase(CmServerBase cmServerBase)
        {
            _ipAddress = cmServerBase.IpAddress;
        }
    }

    public class CmServer : CmServerBase
    {
        private readonly Version _version;

        public Version Version
        {
            get { return _version; }
        }

        public CmServer(string ipAddress, Version version)
            : base(ipAddress)
        {
            _version = version;
        }

        public CmServer(CmServerBase cmServerBase, Version version)
            : base(cmServerBase)
        {
            _version = version;
        }

        public bool HasRequiredVersion()
        {
            if (_version == null) { return false; }

            Version requiredVersion = new Version("6.10.2000.202");
            // For example, 6.10.2000.201 fails, while 6.11 passes because minor 11 already exceeds
            // 10; a null version has already failed above.
            if (_version.CompareTo(requiredVersion) < 0) { return false; }

            return true;
        }
    }

}
