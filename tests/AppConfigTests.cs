/*
 * Tests AppConfig.Load on JSON files written to a fresh temporary directory. They cover which file
 * is read, lenient parsing, defaults, and the derived endpoint, tunnel and API-key values.
 */
using Xunit;

namespace Serplex.Desktop.Tests;

public sealed class AppConfigTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own empty directory, which
    /// Dispose deletes recursively.
    /// </summary>
    private readonly string root = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(root, true);

    private AppConfig Load(string json, string name = "serplex.desktop.json")
    {
        File.WriteAllText(Path.Combine(root, name), json);
        return AppConfig.Load(root);
    }

    [Fact]
    public void Load_ReadsCurrentFileLenientlyElseOlderOne()
    {
        Assert.Equal("old", Load("{ \"AppHost\": \"old\" }", "local-codex.desktop.json").AppHost);

        // Once the current file sits beside the older one, the current file wins outright: AppHost
        // returns to its default instead of keeping "old".
        var config = Load("{ \"APPPORT\": 9000, // port\n }");
        Assert.Equal(9000, config.AppPort);
        Assert.Equal("127.0.0.1", config.AppHost);
    }

    [Fact]
    public void Load_GivesDefaultsWithNoFileOrNull()
    {
        Assert.Equal(18787, AppConfig.Load(root).AppPort);
        Assert.Equal(18787, Load("null").AppPort);
    }

    [Fact]
    public void WireguardRouteForcesTunnelOff()
    {
        var config = AppConfig.Load(root);
        Assert.Equal(config.Endpoint, config.EffectiveEndpoint);
        Assert.False(config.EffectiveNoTunnel);

        // useWireguard overrides an explicit noTunnel false.
        config = Load("{ \"useWireguard\": true, \"noTunnel\": false }");
        Assert.Equal(config.WireguardEndpoint, config.EffectiveEndpoint);
        Assert.True(config.EffectiveNoTunnel);
    }

    [Fact]
    public void EffectiveApiKey_FallsBackFromBlankModelApiKey()
    {
        Assert.Equal("m", Load("{ \"modelApiKey\": \"m\", \"apiKey\": \"k\" }").EffectiveApiKey);
        // A whitespace-only modelApiKey counts as blank, so apiKey is used. With neither set, the
        // result is empty.
        Assert.Equal("k", Load("{ \"modelApiKey\": \" \", \"apiKey\": \"k\" }").EffectiveApiKey);
        Assert.Equal("", Load("{ \"modelApiKey\": \" \" }").EffectiveApiKey);
    }
}
