/*
 * Describes one CodeMeter container: the mask, serial and server identity from CmContainerBase,
 * plus a version, an ID string and a name. HasRequiredVersion decides whether the container can be
 * used. For a container whose mask and serial are both zero, only the server version is checked.
 * Otherwise the container version must be at least 3.0, and then the server must pass its own
 * check.
 */
using System;

namespace License.WibuLicenseManager
{
    public class CmContainer : CmContainerBase
    {
        /// <summary>CodemeterActIdのバージョン</summary>
        private readonly Version _version;
        private readonly string _cmActId;
        private readonly string _containerName;

        public string Version
        {
            get
            {
                if (_version == null) return "unknown";
                // Minor is padded to two digits, so version 3.5 reads "3.05" and 3.12 reads
                // "3.12"; build and revision are dropped.
                return string.Format("{0}.{1:00}", _version.Major, _version.Minor );
            }
        }

        /// <summary>
        /// Wibu 製品とユーザー固有番号 (6*[0-9])
        /// </summary>
        public string CmActId
        {
            get { return _cmActId; }
        }

        public string ContainerName
        {
            get { return _containerName; }
        }

        public CmContainer(ushort mask, uint serial, CmServer server, Version version, string cmActId, string name)
            : base(mask, serial, server)
        {
            _version = version;
            _cmActId = cmActId;
            _containerName = name;
        }

        public CmContainer(CmContainerBase cmContainerBase, Version version, string cmActId, string name)
            : base(cmContainerBase)
        {
            _version = version;
            _cmActId = cmActId;
            _containerName = name;
        }

        public bool HasRequiredVersion()
        {
            if (CreateAutomatically) return Server.HasRequiredVersion();

            if (_version == null) { return false; }

            Version requiredVersion = new Version("3.0");
            // For example 2.9 fails here, while 3.0 and above fall through to the server check.
            if (_version.CompareTo(requiredVersion) < 0) { return false; }

            return Server.HasRequiredVersion();
        }
    }
}
