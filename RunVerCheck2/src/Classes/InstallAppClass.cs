/*
 * Holds one application entry read from the launcher INI. IsEmpty is true only when ProductName,
 * AppPath, AppId and ExeName are all exactly empty strings.
 */
namespace RunVerCheck2.Classes
{
    public class InstallAppClass
    {
        public string ProductCd { get; set; }
        public string FeatureMap { get; set; }
        public string ProductName { get; set; }
        public string AppPath { get; set; }
        public string ExeName { get; set; }
        public string AppId { get; set; }
        public int ProductKbn { get; set; }
        public bool IsEmpty()
        {
            return ProductName == "" && AppPath == "" && AppId == "" && ExeName == "";
        }
    }
}
