/*
 * Writes diagnostic output to disk, in a folder named after the firm code inside a base path, and
 * does nothing at all when that base path is null. WriteFile stores one buffer per call as a new
 * timestamped file. WriteEntry appends timestamped lines to one shared log. Both get their folder
 * from GetPathName, and both swallow every exception, so a failed write never reaches the caller.
 */
using System;
using System.IO;
using System.Text;

namespace License.WibuLicenseManager
{
    public class Logging
    {
        private readonly string _baseLogPath;
        private readonly uint _firmCode;
        /// <summary>
        /// Zero-padded timestamp (yyyyMMdd-HHmmss), then the container's string form and the
        /// extension.
        /// </summary>
        private readonly string _fileNameFormat = "{0,4:0000}{1,2:00}{2,2:00}-{3,2:00}{4,2:00}{5,2:00}-{6}.{7}";
        private readonly string _logEntryFormat = "{0,4:0000}{1,2:00}{2,2:00}-{3,2:00}{4,2:00}{5,2:00}: {6}\r\n";
        private readonly string _logFileName = "events.log";

        public Logging(string baseLogPath, uint firmCode)
        {
            _baseLogPath = baseLogPath;
            _firmCode = firmCode;
        }

        public void WriteFile(string fileExtension, byte[] content, CmContainer cmContainer)
        {
            if (Enabled())
            {
                try
                {
                    var pathName = GetPathName();
                    var now = DateTime.Now;
                    var fileName = string.Format(_fileNameFormat, now.Year, now.Month, now.Day,
                        now.Hour, now.Minute, now.Second, cmContainer, fileExtension);
                    // The bytes are decoded as UTF-8 text before writing. Two calls in the same
                    // second with the same container and extension produce the same name, so the
                    // later file replaces the earlier one.
                    File.WriteAllText(string.Format("{0}\\{1}", pathName, fileName), Encoding.UTF8.GetString(content));
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        public void WriteEntry(string message)
        {
            if (Enabled())
            {
                try
                {
                    var pathName = GetPathName();
                    var fullFileName = string.Format("{0}\\{1}", pathName, _logFileName);
                    var now = DateTime.Now;
                    var entry = string.Format(_logEntryFormat,
                        now.Year, now.Month, now.Day,
                        now.Hour, now.Minute, now.Second, message);
                    // The log file is created on the first append.
                    File.AppendAllText(fullFileName, entry);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        private bool Enabled()
        {
            return _baseLogPath != null;
        }

        private string GetPathName()
        {
            // The firm code becomes a decimal folder name, joined with a backslash.
            var pathName = string.Format("{0}\\{1}", _baseLogPath, _firmCode);
            if (!Directory.Exists(pathName))
            {
                Directory.CreateDirectory(pathName);
            }
            return pathName;
        }
    }
}
