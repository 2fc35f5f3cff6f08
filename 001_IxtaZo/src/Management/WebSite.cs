using System.DirectoryServices;

namespace IxtaZo.Management
{
    /// <summary>
    /// IIS 网站信息
    /// </summary>
    public class WebSite
    {
        /// <summary>
        /// ASP.NET 版本：One 不映射脚本，Two 使用 ScriptMaps
        /// </summary>
        public enum DotNetVer
        {
            One,
            Two
        }

        /// <summary>
        /// The name of each value is the metabase verb that SwitchWebSite invokes.
        /// </summary>
        public enum SiteStatus
        {
            Start,
            Stop
        }

        public string Server { get; set; }

        public int WebSiteId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// 绑定，如 "127.0.0.1:80:www.example.com"
        /// </summary>
        public string BindString { get; set; }

        public string DefaultDoc { get; set; }

        public string AppPoolName { get; set; }

        /// <summary>
        /// 根目录
        /// </summary>
        public string Path { get; set; }

        public object[] ScriptMaps { get; set; }

        public SiteStatus Status { get; set; }

        /// <summary>
        /// 取下一个可用的网站编号（现有最大编号加1），并设为 WebSiteId
        /// </summary>
        public int GetNewWebSiteID()
        {
            int max = 0;
            using (DirectoryEntry iis = new DirectoryEntry(string.Format("IIS://{0}/w3svc", Server)))
            {
                foreach (DirectoryEntry child in iis.Children)
                {
                    int id;
                    if (int.TryParse(child.Name, out id) && id > max)
                        max = id;
                }
            }
            WebSiteId = max + 1;
            return WebSiteId;
        }

        /// <summary>
        /// 没有网站使用相同的 ServerBindings 时为 true
        /// </summary>
        public bool EnsureNewSiteEnavaible()
        {
            using (DirectoryEntry iis = new DirectoryEntry(string.Format("IIS://{0}/w3svc", Server)))
            {
                foreach (DirectoryEntry child in iis.Children)
                {
                    if (child.Properties["ServerBindings"].Contains(BindString))
                        return false;
                }
            }
            return true;
        }
    }
}
