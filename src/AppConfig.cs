/*
 * Holds the desktop app's settings, with built-in defaults, read from a JSON file in a repository
 * root. Load tries a primary file name and then a fallback name, and returns defaults when neither
 * file exists. The derived properties choose the endpoint, the tunnel flag and the API key from
 * the raw settings.
 */
using System.Text.Json;

namespace Serplex.Desktop;

internal sealed class AppConfig
{
    public string AppHost { get; set; } = "127.0.0.1";
    public int AppPort { get; set; } = 18787;
    public string Endpoint { get; set; } = "https://serplex.example";
    public string WireguardEndpoint { get; set; } = "http://10.253.77.2:11434";
    public string VisionModel { get; set; } = "llama3.2-vision:11b";
    public string UpdateManifestUrl { get; set; } = "https://serplex.example/serplex-updates/manifest.json";
    public bool UseWireguard { get; set; }
    public bool NoTunnel { get; set; }
    public bool SkipPull { get; set; }
    public string? RepositoryRoot { get; set; }
    public string? WebSearchApiKey { get; set; }
    public string? ApiKey { get; set; }
    public string? ModelApiKey { get; set; }

    public string EffectiveEndpoint => UseWireguard ? WireguardEndpoint : Endpoint;
    /// <summary>
    /// Wireguard mode forces no-tunnel even when NoTunnel is false.
    /// </summary>
    public bool EffectiveNoTunnel => NoTunnel || UseWireguard;
    /// <summary>
    /// A whitespace-only ModelApiKey falls through to ApiKey, and a null ApiKey yields an empty
    /// string; for example, ModelApiKey " " with ApiKey null gives "".
    /// </summary>
    public string EffectiveApiKey =>
        !string.IsNullOrWhiteSpace(ModelApiKey) ? ModelApiKey : (ApiKey ?? "");

    public static AppConfig Load(string repoRoot)
    {
        var path = Path.Combine(repoRoot, "serplex.desktop.json");
        if (!File.Exists(path))
        {
            path = Path.Combine(repoRoot, "local-codex.desktop.json");
            if (!File.Exists(path))
                return new AppConfig();
        }

        var json = File.ReadAllText(path);
        // Keys match case-insensitively, and comments and trailing commas are accepted. Properties
        // absent from the JSON keep their initializer defaults. Malformed JSON throws a
        // JsonException.
        return JsonSerializer.Deserialize<AppConfig>(json, new JsonSerializerOptions
               {
                   PropertyNameCaseInsensitive = true,
                   ReadCommentHandling = JsonCommentHandling.Skip,
                   AllowTrailingCommas = true
               })
               ?? new AppConfig();
    }
}
