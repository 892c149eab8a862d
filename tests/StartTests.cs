/*
 * Starts a session with a data directory and Russian as the language, then checks the waits in
 * turn. After 1 second the language is ru with the first logo texture, and at 3.5 seconds the
 * second logo texture shows. The main menu appears only by 6.1 seconds, and the save file then
 * exists.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void LogoThenSystemLanguageThenMenuAfterSixSecondsWithSaveFile()
    {
        string dir = PlayerDriver.Dir();
        Session s = new Session(new[] { "--data", dir, "--lang", "Russian" });
        Assert.Equal("scene splash", s.Output[0]);
        s.Run("wait 1");
        Assert.Contains("s = ru", s.Output);
        Assert.EndsWith("tex=logotip0", PlayerDriver.Line(s, "logoTalriNix"));
        s.Run("wait 2.5");
        Assert.EndsWith("tex=logotip1", PlayerDriver.Line(s, "logoTalriNix"));
        Assert.DoesNotContain("scene MainMenu", s.Output);
        s.Run("wait 2.6");
        Assert.Contains("scene MainMenu", s.Output);
        Assert.True(File.Exists(Path.Combine(dir, "gamedata.unity")));
    }
}
