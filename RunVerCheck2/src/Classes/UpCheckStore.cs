/*
 * Bundles a check item, its update-check object and installed-app info into one Serializable
 * object, so Serializer can save and restore them together. The parameterless constructor leaves
 * all three properties null.
 */
using AspUpChkNet2;
using RunVerCheck2.XmlClasses;
using System;

namespace RunVerCheck2.Classes
{
    /// <summary>
    /// 他せっとのバージョンチェックオブジェクト管理用
    /// </summary>
    [Serializable]
    public class UpCheckStore
    {
        public UpCheckStore() { }

        public UpCheckStore(CheckItem citem, CUpdateCheck upCheck, InstallAppClass appInfo)
        {
            this.ItemInfo = citem;
            this.UpdateCheck = upCheck;
            this.AppInfo = appInfo;
        }

        public CheckItem ItemInfo { get; set; }

        public CUpdateCheck UpdateCheck { get; set; }

        public InstallAppClass AppInfo { get; set; }
    }
}
