/*
 * Checks the start of the program: the start menu, the version check against local servers on a
 * chosen platform, and a stand given on the command line or in the page URL. Platform, URL and
 * host names reach the player through environment variables set on the PlayerRun. PanelSave and
 * PanelLoaded pair a save text with the state row it must produce, and the command-line and URL
 * tests share them.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Program.Tests
{
    public class StartTests
    {
        /// <summary>A save the program wrote (one Aluvision panel), moved to (2, 0, -1) on an 8 x 5 booth.</summary>
        public const string PanelSave = "AV_Panel_1000x2500#2#0#-1#0#0#0#1#1#1#1¦1¦1#0.95,0.95,0.95,1¦0.95,0.95,0.95,1¦0.78,0.78,0.8,1" +
            "#0¦0¦0#0¦0¦0#1¦1¦1#False#False#0.2#0¦0¦0#false#false#false#false#false#false#false#none¦none¦none#none¦none¦none#0¦0#42§8#5#0#empty#";

        /// <summary>
        /// The row a state command prints once PanelSave is loaded, with the save's position fields
        /// 2, 0, -1.
        /// </summary>
        public const string PanelLoaded = "AV_Panel_1000x2500(Clone) | Aluvision/Panel_Gerade | Panel Gerade 1000 | 1000 x 2500 | pos (2, 0, -1)";

        [Fact]
        public void J1_StartMenuPreloadsCatalogueAndStartButtonOpensEditor()
        {
            using var p = new PlayerRun();
            // One state command on the start menu, and one after the start button.
            string o = p.Run("state\n" + PlayerRun.OpenEditor + "state");
            Assert.Contains("start menu ready", o);
            Assert.Contains("shown: StartButton", o);
            Assert.Contains("scene: Start", o);
        }

        [Fact]
        public void J2_NewerVersionOnWindowsShowsDownloadThatOpensTheZip()
        {
            using var p = new PlayerRun();
            // The server reports version 13 and the platform says Windows, so only the Windows
            // download button may show.
            p.Servers("13");
            p.Env["UNITY_PLATFORM"] = "WindowsPlayer";
            string o = p.Run("wait 1\nstate\nclick DownloadButtonWindows\nstate");
            Assert.Contains("shown: NewVersionText \"13\"", o);
            Assert.Contains("shown: DownloadButtonWindows", o);
            Assert.DoesNotContain("DownloadButtonOSX", o);
            // The click prints the Windows zip as the address it opens, and then the restart
            // notice shows.
            Assert.Contains("OpenURL: https://downloads.example/download/StandeditorStandaloneWinX64.zip", o);
            Assert.Contains("shown: RestartInfoUi", o);
        }

        [Fact]
        public void VersionCheck_MacDownloadSameVersionAndFailures()
        {
            // Each call runs its own player in its own directory, disposed when the call returns;
            // with servers false the version host is never set.
            string Menu(string version, string platform, bool servers = true)
            {
                using var p = new PlayerRun();
                if (servers) p.Servers(version);
                if (platform != null) p.Env["UNITY_PLATFORM"] = platform;
                return p.Run("wait 1\nstate");
            }
            string mac = Menu("13", "OSXPlayer");
            Assert.Contains("shown: DownloadButtonOSX", mac);
            Assert.DoesNotContain("DownloadButtonWindows", mac);

            string linuxNewer = Menu("13", null);   // newer, but no build to download for this platform
            Assert.Contains("shown: NewVersionText \"13\"", linuxNewer);
            Assert.DoesNotContain("DownloadButton", linuxNewer);

            string same = Menu("12", null);   // the start menu's updateState
            Assert.Contains("shown: aktuellText", same);
            Assert.DoesNotContain("NewVersionText", same);

            // A version that is not a number fails to parse, and the check error is shown.
            string garbled = Menu("soon", null);
            Assert.Contains("Tryparse Failed", garbled);
            Assert.Contains("shown: checkErrorText", garbled);

            // With no servers nothing answers the version check: the error shows, but the start
            // button is still there.
            string offline = Menu(null, null, servers: false);
            Assert.Contains("shown: checkErrorText", offline);
            Assert.DoesNotContain("aktuellText", offline);
            Assert.Contains("shown: StartButton", offline);
        }

        [Fact]
        public void J3_SaveFileOnCommandLineLoadsOnceEditorIsUp()
        {
            using var p = new PlayerRun();
            File.WriteAllText(p.File("stand.efed"), PanelSave);
            // The save's name is passed as an argument and resolves in the run directory, which is
            // the player's working directory; the 8 x 5 booth comes from the part of PanelSave
            // after '§'.
            string o = p.Run("wait 1\nstate", "stand.efed");
            Assert.Contains("editor ready", o);
            Assert.Contains(PanelLoaded, o);
            Assert.Contains("booth: 8 x 5", o);

            // the version file answers only after the catalogue is loaded: the save loads all the same
            using var slow = new PlayerRun();
            File.WriteAllText(slow.File("stand.efed"), PanelSave);
            // Port 0 lets the system pick a free loopback port, which is read back from
            // LocalEndpoint below.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            // Serves one connection only: the thread reads the request once, holds the answer for
            // 2 s, sends a minimal HTTP 200 whose 2-byte body is 12, then stops listening. As a
            // background thread it cannot keep the test host alive.
            new Thread(() => { using var c = server.AcceptTcpClient(); c.GetStream().Read(new byte[4096]); Thread.Sleep(2000);
                c.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\n\r\n12")); server.Stop(); }) { IsBackground = true }.Start();
            // Maps the version host to this listener, so the player's version check waits on the
            // delayed answer.
            slow.Env["UNITY_HOSTS"] = "downloads.example=127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
            o = slow.Run("wait 1\nstate", "stand.efed");
            Assert.Contains("editor ready", o);
            Assert.Contains(PanelLoaded, o);
        }

        [Fact]
        public void J4_SaveCodeInWebPageUrlLoadsThatOnlineSave()
        {
            using var p = new PlayerRun();
            var s = p.Servers();
            // The online save sits under the code's own folder in the servers' saves directory,
            // named EfSave.efed.
            Directory.CreateDirectory(Path.Combine(s.SavesDir, "CODE42"));
            File.WriteAllText(Path.Combine(s.SavesDir, "CODE42", "EfSave.efed"), PanelSave);
            p.Env["UNITY_PLATFORM"] = "WebGLPlayer";
            // On the web platform the save code is taken from the page URL's query, and the state
            // shows that code on SaveCodeInfo.
            p.Env["UNITY_URL"] = "https://standeditor.example/static/wp/standeditor/?CODE42";
            string o = p.Run("state\n" + PlayerRun.OpenEditor + "state");
            Assert.Contains("shown: SaveCodeInfo \"CODE42\"", o);
            Assert.Contains(PanelLoaded, o);
        }
    }
}
