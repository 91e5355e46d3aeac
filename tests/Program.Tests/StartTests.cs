using Xunit;

namespace Program.Tests
{
    public class StartTests
    {
        [Fact]
        public void J1_StartMenuPreloadsCatalogueAndStartButtonOpensEditor()
        {
            using var p = new PlayerRun();
            string o = p.Run("state\n" + PlayerRun.OpenEditor + PlayerRun.Insert(1, 0, 0, 1, 1) + "state");
            Assert.Contains("start menu ready", o);
            Assert.Contains("shown: StartButton", o);
            Assert.Contains("scene: Start", o);
            Assert.Contains("AV_Panel_1000x2500(Clone) | Aluvision/Panel_Gerade | Panel Gerade 1000 | 1000 x 2500 | pos (1, 0, 1)", o);
        }
    }
}
