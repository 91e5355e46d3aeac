/*
 * Tests online saving and loading by slot and by link file, the access check on the saves list,
 * the material database form, the browser report, and the memory readout. Each test runs one
 * command script through PlayerRun. Most tests call p.Servers() first so that uploads land in its
 * SavesDir, while one test builds Servers.StandInServers itself with a different salt and points
 * the player at it through UNITY_HOSTS. Results are read from the printed states, from prefs.json
 * (where the player keeps each slot's code), and from the files the run writes.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Program.Tests
{
    public class OnlineTests
    {
        const string SaveMenu = "click UI/UI_Tools/UI_Save\n";
        const string OnlineSave = SaveMenu + "click UI/UI_Tools/UI_SaveMenu/UI_SaveButtonHolder/UI_OnlineSave1\n";
        const string LoadMenu = "click UI/UI_Tools/UI_Load\n";
        const string OnlineLoad = LoadMenu + "click UI/UI_Tools/UI_LoadMenu/UI_LoadButtonHolder/UI_OnlineLoad1\nwait 1\n";
        /// <summary>
        /// shift del asks before deleting everything, so enter confirms and three frames let the
        /// removal finish.
        /// </summary>
        const string DeleteAll = "key shift del\nkey enter\nframes 3\n";
        /// <summary>
        /// Opens the load menu, picks the link-file entry, and answers the file dialog with the
        /// given path.
        /// </summary>
        static string LinkFile(string path) => LoadMenu + "click UI/UI_Tools/UI_LoadMenu/UI_LoadButtonHolder/UI_LoadLinkFile\nfile " + path + "\nwait 1\n";

        [Fact]
        public void J45_OnlineSaveUploadsCodeAndLinkAndLoadsBackBySlotAndLink()
        {
            using var p = new PlayerRun();
            var s = p.Servers();
            // The file command answers the save-info dialog with link.html. The four states come
            // after the upload, after deleting, after the slot load, and after the link-file load.
            string o = p.Run(PlayerRun.OpenEditor + PlayerRun.Insert(1, 0, 0, 1, 1) + OnlineSave + "wait 1\nstate\nfile " + p.File("link.html") + "\n"
                + DeleteAll + "state\n" + OnlineLoad + "state\n" + DeleteAll + LinkFile(p.File("link.html")) + "state");
            // The code that the upload stored for slot 1; the group is empty if the key is
            // missing, which the next assertion rejects.
            string code = Regex.Match(File.ReadAllText(p.File("prefs.json")), "\"EfEditorOnlineSave1\":\"([^\"]+)\"").Groups[1].Value;
            Assert.NotEqual("", code);
            // The server keeps each upload as EfSave.efed in a folder named after its code.
            Assert.Contains("Panel_1000x2500", File.ReadAllText(Path.Combine(s.SavesDir, code, "EfSave.efed")));
            // The link file is a small script that redirects to a page with the code as its query.
            Assert.Equal("<script>window.location.href = \"https://standeditor.example/static/wp/standeditor/?" + code + "\";</script>",
                File.ReadAllText(p.File("link.html")));
            var states = PlayerRun.States(o);
            Assert.Contains("Save CODE: " + code, states[0]);
            Assert.Contains("UI_Message_SaveDone", states[0]);
            Assert.Contains("file dialog: Save Online-Save-Info", states[0]);
            Assert.Contains("elements: 0", states[1]);
            Assert.Contains("pos (1, 0, 1)", states[2]);   // by the online slot
            Assert.Contains("elements: 1", states[3]);     // by the link file
            Assert.Contains("pos (1, 0, 1)", states[3]);
        }

        [Fact]
        public void OnlineSave_NothingToSaveMissingCodeAndForeignLinkLoadNothing()
        {
            using var p = new PlayerRun();
            p.Servers();
            // The slot is preset with a code that no upload ever created.
            File.WriteAllText(p.File("prefs.json"), "{\"EfEditorOnlineSave1\":\"NOSUCHCODE\"}");
            // A link whose URL is not the editor's page, so no code can be taken from it.
            File.WriteAllText(p.File("foreign.html"), "<a href=\"https://example.org/page?CODE42\">stand</a>");
            string o = p.Run(PlayerRun.OpenEditor + OnlineSave + "wait 1\nstate\n" + OnlineLoad + LinkFile(p.File("foreign.html")) + "state");
            var states = PlayerRun.States(o);
            Assert.Contains("UI_Message_NothingToSave", states[0]);       // an empty stand is not uploaded
            Assert.DoesNotContain("Save CODE", states[0]);
            Assert.Contains("NOSUCHCODE", File.ReadAllText(p.File("prefs.json")));   // and the slot keeps its code
            // The slot load tries the saves folder for the preset code and gets 404.
            Assert.Contains("UWR http error: HTTP/1.1 404 Not Found / Try to load from url: https://standeditor.example/static/wp/standeditor/Saves/NOSUCHCODE/EfSave.efed", states[1]);
            Assert.Contains("Invalid file(check link url)...: " + p.File("foreign.html"), states[1]);
            Assert.DoesNotContain("Save Loaded!", o);
            Assert.Contains("elements: 0", states[1]);
        }

        [Fact]
        public void J45_UploadRejectedByTheServerIsNotReportedAsSaved()
        {
            using var p = new PlayerRun();
            using var s = new Servers.StandInServers();
            // The four arguments are passed to Start exactly as written; only the salt differs
            // from the other tests.
            s.Start(0, p.File("serverdata"), "1", "another salt");   // the server answers 403 Forbidden
            // Points the player's requests at this server instance.
            p.Env["UNITY_HOSTS"] = s.HostsValue;
            var state = PlayerRun.States(p.Run(PlayerRun.OpenEditor + PlayerRun.Insert(1, 0, 0, 1, 1) + OnlineSave + "wait 1\nstate"))[0];
            Assert.Contains("Error While Sending: HTTP/1.1 403 Forbidden", state);
            Assert.DoesNotContain("Save CODE", state);
            Assert.DoesNotContain("UI_Message_SaveDone", state);
            Assert.DoesNotContain("file dialog", state);
        }

        [Fact]
        public void J46_OnlineSaveListOutsideCompanyNetworkIsDenied()
        {
            using var p = new PlayerRun();
            var s = p.Servers();
            // An existing save folder, so CODE42 would appear if the list were fetched.
            Directory.CreateDirectory(Path.Combine(s.SavesDir, "CODE42"));
            // alt + 0 asks for the online saves list.
            string o = p.Run(PlayerRun.OpenEditor + "hold alt\nkey 0\nrelease alt\nwait 1\nstate");
            Assert.Contains("console: Acces denied... SELROTIX's only.", o);
            Assert.DoesNotContain("Get the saves-list", o);
            Assert.DoesNotContain("UI_OnlineSaveList:", o);
            Assert.DoesNotContain("CODE42", o);
        }

        [Fact]
        public void J50_MaterialDatabaseCreatesRecordAndLogInReadsIt()
        {
            using var p = new PlayerRun();
            p.Servers();
            // Fills form fields 2, 3, 4, 5 and 7, and leaves field 6 (bestand) empty, as the
            // expected line shows.
            string o = p.Run(PlayerRun.OpenEditor + "gui 2 Stoff\ngui 3 A-100\ngui 4 Tuch 'blau'\ngui 5 Ecke 2\\3\ngui 7 blau\nguiclick Create\nwait 1\n"
                + "guiclick Log In\nwait 1\nstate");
            Assert.Contains("Object created: OK 1", o);
            // The quotes and the backslash come back unchanged. The date is matched only by its
            // digit pattern.
            Assert.Matches(@"typ: Stoff \| artikelnummer: A-100 \| bezeichnung: Tuch 'blau' \| infos: Ecke 2\\3 \| bestand:  \| farbe: blau \| erfassungsdatum: \d{4}-\d\d-\d\d \d\d:\d\d:\d\d", o);
            Assert.Contains("Your status is: Logged In!", o);
        }

        [Fact]
        public void J51_BrowserReportEndsInBroserLineOnConsole()
        {
            using var p = new PlayerRun();
            // Four reports in this order: Blink, not Firefox, Chrome, then Blink again.
            string o = p.Run(PlayerRun.OpenEditor + "send BrowserCheck SetBlink true\nsend BrowserCheck SetFirefox false\n"
                + "send BrowserCheck SetChrome true\nsend BrowserCheck SetBlink true\nstate");
            // Blink alone names Blink; a named browser is kept when Blink reports last
            Assert.Contains("console: Broser: Chrome / Broser: Blink /", o);
        }

        [Fact]
        public void J52_MemoryReadoutOnlyWhenShowFpsIsOn()
        {
            using var on = new PlayerRun();
            on.Env["UNITY_SHOWFPS"] = "1";
            // With UNITY_SHOWFPS set, a memory figure in MB is printed.
            Assert.Matches(@"Memory: \d+(\.\d+)? MB", on.Run(PlayerRun.OpenEditor + "wait 1"));
            using var off = new PlayerRun();
            // A second run without the variable prints no memory line.
            Assert.DoesNotContain("Memory:", off.Run(PlayerRun.OpenEditor + "wait 1"));
        }
    }
}
