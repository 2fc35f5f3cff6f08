using System.Collections.Generic;
using System.IO;
using System.DirectoryServices;

namespace IxtaZo.Management
{
    public class IISManager
    {
        /// <summary>
        /// 创建应用程序池
        /// </summary>
        public static bool CreateAppPool(string server, string poolname)
        {
            // exists is set by scanning every child; names are compared with exact, case-sensitive
            // string equality.
            bool exists = false;
            bool result = false;
            using (DirectoryEntry app = new DirectoryEntry("IIS://" + server + "/W3SVC/AppPools"))
            {
                foreach (DirectoryEntry child in app.Children)
                {
                    if (child.Name == poolname)
                    {
                        exists = true;  //已存在
                    }
                    // Each child is disposed as the loop goes, so the ADSI objects are released
                    // even when no match is found.
                    child.Dispose();
                }
                if (exists)
                {
                    // An existing pool returns false without changing anything.
                    return result;
                }
                using (DirectoryEntry child = app.Children.Add(poolname, "IIsApplicationPool"))
                {
                    // CommitChanges writes the new pool. result becomes true only after it
                    // returns; an exception propagates to the caller.
                    child.CommitChanges();
                    result = true;
                }
            }

            return result;
        }



        /// <summary>
        /// 创建网站
        /// </summary>
        /// <param name="web">Web对象实例</param>
        /// <returns>如果成功则返回网站ID，否则返回0</returns>
        public static int CreateWebSite(WebSite web)
        {
            // The ID returned on success is this value, while the site below is created under
            // web.WebSiteId.
            int WebSiteID = web.GetNewWebSiteID();
            // An unavailable site returns 0, the same value as a failed creation.
            if (!web.EnsureNewSiteEnavaible()) //检查网站是否存在防止重复
            {
                return 0;
            }

            try
            {
                DirectoryEntry iis = new DirectoryEntry(string.Format("IIS://{0}/w3svc", web.Server));
                // Create makes a new IIsWebServer node with the given ID. The Put calls stage its
                // settings, and SetInfo writes them before the Root directory is added beneath it.
                DirectoryEntry site = (DirectoryEntry)iis.Invoke("Create", new object[] { "IIsWebServer", web.WebSiteId });
                site.Invoke("Put", new object[] { "ServerComment", web.Description }); //描述
                site.Invoke("Put", new object[] { "KeyType", "IIsWebServer" });
                site.Invoke("Put", new object[] { "ServerBindings", web.BindString });//绑定ip和域名
                site.Invoke("Put", new object[] { "ServerState", 2 }); //状态
                site.Invoke("Put", new object[] { "FrontPageWeb", 1 });
                site.Invoke("Put", new object[] { "DefaultDoc", web.DefaultDoc }); //默认首页
                site.Invoke("Put", new object[] { "ServerAutoStart", 1 });
                site.Invoke("Put", new object[] { "ServerSize", 1 });
                site.Invoke("SetInfo", new object[0]);

                // The Root virtual directory must exist before AppCreate3 and its path and access
                // settings can be applied.
                DirectoryEntry siteVDir = site.Children.Add("Root", "IISWebVirtualDir");  //根目录
                if (web.AppPoolName != null)
                {
                    // Ties the root application to the named pool. When AppPoolName is null, this
                    // step is skipped.
                    siteVDir.Invoke("AppCreate3", new object[] { 2, web.AppPoolName, true });//应用程序池（2000/2003）
                }

                siteVDir.Properties["AppIsolated"][0] = 2;//设为独立
                siteVDir.Properties["Path"][0] = web.Path;//根目录
                siteVDir.Properties["AccessFlags"][0] = 513;
                siteVDir.Properties["FrontPageWeb"][0] = 1;
                siteVDir.Properties["ScriptMaps"].Value = web.ScriptMaps;     //映射
                siteVDir.CommitChanges();  //提交保存
                // The directory is committed first, then the site.
                site.CommitChanges();
                iis.Dispose();
                site.Dispose();
                siteVDir.Dispose();

                return WebSiteID;
            }
            catch
            {
                // Any exception returns 0. Settings already written by SetInfo before the failure
                // stay in place.
                return 0;
            }
        }

        /// <summary>
        /// 删除应用程序池
        /// </summary>
        public static bool DeleteAppPool(string server, string poolname)
        {
            using (DirectoryEntry app = new DirectoryEntry("IIS://" + server + "/W3SVC/AppPools"))
            {
                // Children.Find throws when no pool of that name exists, so a missing pool raises
                // an exception instead of returning false.
                using (DirectoryEntry pool = app.Children.Find(poolname, "IIsApplicationPool"))
                    app.Children.Remove(pool);
                app.CommitChanges();
                // Returns true whenever no exception occurred.
                return true;
            }
        }

        /// <summary>
        /// 启动或关闭应用程序池
        /// </summary>
        /// <param name="server"></param>
        /// <param name="poolname"></param>
        /// <param name="status">Start|Stop</param>
        /// <returns></returns>
        public static bool StopAppPool(string server, string poolname, string status)
        {
            using (DirectoryEntry app = new DirectoryEntry("IIS://" + server + "/W3SVC/AppPools"))
            {
                using (DirectoryEntry dirEntry = app.Children.Find(poolname, "IIsApplicationPool"))
                {
                    // status is used as given as the name of the method invoked on the pool, so a
                    // name the provider does not accept fails here and propagates.
                    dirEntry.Invoke(status, null);
                    dirEntry.CommitChanges();
                }
                return true;
            }
        }

        /// <summary>
        /// 更改网站的应用程序池
        /// </summary>
        /// <param name="web"></param>
        /// <returns></returns>
        public static bool SwitchWebAppPool( WebSite web )
        {
            bool result = false;
            DirectoryEntry site = new DirectoryEntry( string.Format( "IIS://{0}/w3svc/{1}", web.Server, web.WebSiteId ) );
            // Find runs before the try, so a missing site or Root directory throws to the caller
            // instead of returning false.
            DirectoryEntry siteVDir = site.Children.Find( "Root", "IISWebVirtualDir" );
            try
            {
                // The pool is reassigned by calling AppCreate3 again with the new pool name.
                siteVDir.Invoke( "AppCreate3", new object[] { 2, web.AppPoolName, true } );
                siteVDir.CommitChanges();
                result = true;
            }
            catch { }
            finally
            {
                if ( siteVDir != null )
                {
                    siteVDir.Dispose();
                }
                site.Dispose();
            }
            return result;
        }

        /// <summary>
        /// 启动或关闭Web站点
        /// </summary>
        /// <param name="web">Web对象实例</param>
        /// <returns>true启动成功 false出错</returns>
        public static bool SwitchWebSite( WebSite web )
        {
            bool result = false;
            DirectoryEntry iis = new DirectoryEntry( string.Format( "IIS://{0}/w3svc/{1}", web.Server, web.WebSiteId ) );
            try
            {
                // The text of web.Status is invoked as a method name on the site. If the provider
                // rejects that name, the method returns false.
                iis.Invoke( web.Status.ToString(), null ); //状态
                iis.CommitChanges();
                result = true;
            }
            catch { }
            finally
            {
                if ( iis != null )
                {
                    iis.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// 更改Web默认首页
        /// </summary>
        /// <param name="web">Web对象实例</param>
        /// <returns></returns>
        public static bool UpdateDefaultDoc( WebSite web )
        {
            bool result = false;
            DirectoryEntry iis = new DirectoryEntry( string.Format( "IIS://{0}/w3svc/{1}", web.Server, web.WebSiteId ) );
            try
            {
                // Replaces the whole DefaultDoc value with web.DefaultDoc as given.
                iis.Invoke( "Put", new object[] { "DefaultDoc", web.DefaultDoc } ); //默认首页
                iis.CommitChanges();
                result = true;
            }
            catch { }
            finally
            {
                if ( iis != null )
                {
                    iis.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// 更改DotNet框架版本
        /// </summary>
        /// <param name="web"></param>
        /// <param name="ver"></param>
        /// <returns></returns>
        public static bool UpdateDotNetVer( WebSite web, WebSite.DotNetVer ver )
        {
            bool result = false;
            DirectoryEntry site = new DirectoryEntry( string.Format( "IIS://{0}/w3svc/{1}", web.Server, web.WebSiteId ) );
            // As in SwitchWebAppPool, a missing site or Root directory throws here, outside the
            // try.
            DirectoryEntry siteVDir = site.Children.Find( "Root", "IISWebVirtualDir" );
            try
            {
                switch ( ver )
                {
                    // One clears ScriptMaps and Two writes web.ScriptMaps. Any other value commits
                    // nothing but still returns true.
                    case WebSite.DotNetVer.One:
                        siteVDir.Properties[ "ScriptMaps" ].Value = null;
                        siteVDir.CommitChanges();
                        break;
                    case WebSite.DotNetVer.Two:
                        siteVDir.Properties[ "ScriptMaps" ].Value = web.ScriptMaps;
                        siteVDir.CommitChanges();
                        break;
                }
                result = true;
            }
            catch { }
            finally
            {
                if ( siteVDir != null )
                {
                    siteVDir.Dispose();
                }
                site.Dispose();
            }
            return result;
        }

        /// <summary>
        /// 更改Web站点的ip和域名
        /// </summary>
        /// <param name="web">Web对象实例</param>
        /// <returns></returns>
        public static bool UpdateWebHeader( WebSite web )
        {
            bool result = false;
            DirectoryEntry iis = new DirectoryEntry( string.Format( "IIS://{0}/w3svc/{1}", web.Server, web.WebSiteId ) );
            try
            {
                // ServerBindings is replaced entirely by web.BindString, not merged with the
                // existing bindings.
                iis.Invoke( "Put", new object[] { "ServerBindings", web.BindString } );//绑定ip和域名
                iis.CommitChanges();
                result = true;
            }
            catch { }
            finally
            {
                if ( iis != null )
                {
                    iis.Dispose();
                }
            }
            return result;
        }
    }
}
