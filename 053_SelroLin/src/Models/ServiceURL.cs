namespace SelroLin.Models
{
    /// <summary>
    /// One address of a service; TestConnection asks ConnectionUpManager to check it before use.
    /// </summary>
    public class ServiceURL
    {
        public string URL { get; set; }

        public bool TestConnection { get; set; }

        public ServiceURL(string url, bool testConnection)
        {
            URL = url;
            TestConnection = testConnection;
        }
    }
}
