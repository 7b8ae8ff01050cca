/*
 * Loads configuration from the first argument's directory, else the current one, and prints it as
 * indented JSON.
 */
using System.Text.Json;

namespace Serplex.Desktop;

internal static class Program
{
    private static void Main(string[] args)
    {
        var config = AppConfig.Load(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory());
        Console.WriteLine(JsonSerializer.Serialize(config, new JsonSerializerOptions { WriteIndented = true }));
    }
}
