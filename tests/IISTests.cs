using System;
using System.DirectoryServices;
using IxtaZo.Management;
using Xunit;

namespace Tests
{
    /// <summary>
    /// IISManager and WebSite on the in-memory metabase of stubs/DirectoryServices; each test has
    /// a server name of its own.
    /// </summary>
    public class IISTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own server name;
        /// site numbering therefore starts at 1 in every test. The "N" format gives the GUID
        /// without hyphens.
        /// </summary>
        private readonly string server = "iis-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// The path is appended after W3SVC, so "/1/Root" reads the root of site 1 and "" would
        /// read the service node itself.
        /// </summary>
        private object Read(string path, string property)
        {
            return new DirectoryEntry("IIS://" + server + "/W3SVC" + path).Properties[property].Value;
        }

        /// <summary>
        /// Every site made here shares its description, document, pool, path and script maps, so
        /// binding conflicts are tested by changing the bindings alone.
        /// </summary>
        private WebSite Site(string bindings)
        {
            return new WebSite { Server = server, Description = "site", BindString = bindings, DefaultDoc = "index.html", AppPoolName = "pool", Path = "/srv/www", ScriptMaps = new object[] { ".aspx,aspnet.dll,1" } };
        }

        [Fact]
        public void AppPoolsAreCreatedStartedStoppedAndDeleted()
        {
            Assert.True(IISManager.CreateAppPool(server, "pool"));
            // Creating a pool whose name already exists returns false instead of throwing.
            Assert.False(IISManager.CreateAppPool(server, "pool"));
            Assert.True(IISManager.StopAppPool(server, "pool", "Stop"));
            // StopAppPool takes the action as a string: "Stop" leaves AppPoolState at 4 and
            // "Start" at 2, which are the metabase values for stopped and started; ServerState
            // uses the same values for sites.
            Assert.Equal(4, Read("/AppPools/pool", "AppPoolState"));
            Assert.True(IISManager.StopAppPool(server, "pool", "Start"));
            Assert.Equal(2, Read("/AppPools/pool", "AppPoolState"));
            Assert.True(IISManager.DeleteAppPool(server, "pool"));
            // Deleting the pool frees its name, so creating it again succeeds.
            Assert.True(IISManager.CreateAppPool(server, "pool"));
        }

        [Fact]
        public void AWebSiteIsCreatedSwitchedAndChanged()
        {
            IISManager.CreateAppPool(server, "pool");
            WebSite web = Site("127.0.0.1:80:a.example");
            Assert.Equal(1, IISManager.CreateWebSite(web));
            Assert.Equal("127.0.0.1:80:a.example", Read("/1", "ServerBindings"));
            Assert.Equal("index.html", Read("/1", "DefaultDoc"));
            Assert.Equal("/srv/www", Read("/1/Root", "Path"));
            Assert.Equal("pool", Read("/1/Root", "AppPoolId"));
            Assert.Equal(".aspx,aspnet.dll,1", Read("/1/Root", "ScriptMaps"));

            web.Status = WebSite.SiteStatus.Stop;
            Assert.True(IISManager.SwitchWebSite(web));
            Assert.Equal(4, Read("/1", "ServerState"));
            web.Status = WebSite.SiteStatus.Start;
            Assert.True(IISManager.SwitchWebSite(web));
            Assert.Equal(2, Read("/1", "ServerState"));

            web.DefaultDoc = "home.html";
            Assert.True(IISManager.UpdateDefaultDoc(web));
            Assert.Equal("home.html", Read("/1", "DefaultDoc"));
            web.BindString = "127.0.0.1:8080:b.example";
            Assert.True(IISManager.UpdateWebHeader(web));
            Assert.Equal("127.0.0.1:8080:b.example", Read("/1", "ServerBindings"));
            Assert.True(IISManager.UpdateDotNetVer(web, WebSite.DotNetVer.One));
            // DotNetVer.One clears ScriptMaps to null, while Two writes the site's own ScriptMaps
            // list back.
            Assert.Null(Read("/1/Root", "ScriptMaps"));
            Assert.True(IISManager.UpdateDotNetVer(web, WebSite.DotNetVer.Two));
            Assert.Equal(".aspx,aspnet.dll,1", Read("/1/Root", "ScriptMaps"));
            IISManager.CreateAppPool(server, "other");
            web.AppPoolName = "other";
            Assert.True(IISManager.SwitchWebAppPool(web));
            Assert.Equal("other", Read("/1/Root", "AppPoolId"));

            // No site has id 9, so the switch and update calls return false.
            web.WebSiteId = 9;
            Assert.False(IISManager.SwitchWebSite(web));
            Assert.False(IISManager.UpdateDefaultDoc(web));
        }

        [Fact]
        public void NewSitesTakeTheNextNumberAndRefuseTakenBindings()
        {
            Assert.Equal(1, IISManager.CreateWebSite(Site("127.0.0.1:80:a.example")));
            // A second site with the same binding string is refused with 0 and takes no number; a
            // different port is accepted and becomes site 2.
            Assert.Equal(0, IISManager.CreateWebSite(Site("127.0.0.1:80:a.example")));
            Assert.Equal(2, IISManager.CreateWebSite(Site("127.0.0.1:81:a.example")));
            // Site 7 is created directly in the metabase, leaving 3 to 6 unused; GetNewWebSiteID
            // returns 8, one past the highest number rather than the first gap, and also stores it
            // in WebSiteId.
            new DirectoryEntry("IIS://" + server + "/W3SVC").Invoke("Create", "IIsWebServer", 7);
            WebSite next = Site("127.0.0.1:82:a.example");
            Assert.Equal(8, next.GetNewWebSiteID());
            Assert.Equal(8, next.WebSiteId);
            // A binding that no site holds is available, but port 81 is already held by site 2.
            Assert.True(next.EnsureNewSiteEnavaible());
            Assert.False(Site("127.0.0.1:81:a.example").EnsureNewSiteEnavaible());
        }
    }
}
