/*
 * Parses arguments into ordered name/value pairs, handles the help, usage-collection and
 * script-update flags, and runs the named check as a PowerShell script from the Scripts folder
 * beside the executable. The script's exit code is stored in HealthCheckUtil.CheckStatusCode and
 * its error output is returned. LogAction must be set before Help or Exit is called.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Reflection;
using ScoutUtil.Properties;
using ScoutUtil.Utils.HealthCheck;
using ScoutUtil.Utils.UsageCollection;

namespace ScoutUtil.Utils.Common;

using Commands = List<KeyValuePair<string, string>>;

public static class CliUtil
{
    /// <summary>
    /// Cast to int for the process exit code: 0 is passed, 1 is failed, 2 is error.
    /// </summary>
    public enum ExitCodes { HealthCheckPassed, HealthCheckFailed, ERROR }

    private static readonly string ScriptsFolder = Path.Combine(AppContext.BaseDirectory, "Scripts");
    private static readonly string CeipToggleFile = Path.Combine(AppContext.BaseDirectory, "DisableCeip.txt");

    public static Action<string> LogAction;

    public static void ExtractBuiltInScripts()
    {
        Directory.CreateDirectory(ScriptsFolder);
        var assembly = Assembly.GetExecutingAssembly();
        foreach (var name in assembly.GetManifestResourceNames())
        {
            var path = Path.Combine(ScriptsFolder, name);
            // Existing files are kept, so scripts written by UpdateScripts are not overwritten by
            // the embedded copies.
            if (File.Exists(path)) continue;
            using var file = File.Create(path);
            assembly.GetManifestResourceStream(name).CopyTo(file);
        }
    }

    public static Commands ParseParametersByName(string[] args)
    {
        var commands = new Commands();
        // Example: -check disk -Verbose -n 3 gives (check, disk), (verbose, ""), (n, 3); a value
        // starting with '-' is read as the next name instead.
        for (var i = 0; i < args.Length; i++)
            if (args[i].StartsWith('-'))
                commands.Add(new(args[i][1..].ToLowerInvariant(),
                    i + 1 < args.Length && !args[i + 1].StartsWith('-') ? args[++i] : ""));
        return commands;
    }

    public static bool IsHelpCommand(Commands commands) => commands.Any(c => c.Key == "help");

    public static void Help() => LogAction(Resources.HealthCheckCLI_Help);

    public static bool IsDisableCeipCommand(Commands commands) => commands.Any(c => c.Key == "disableceip");

    public static void SetHealthCheckCliCeipToggle(Commands commands)
    {
        var value = commands.First(c => c.Key == "disableceip").Value;
        // An empty value counts as true, so a bare -disableceip turns usage collection off.
        File.WriteAllText(CeipToggleFile, (value == "" || bool.Parse(value)).ToString());
    }

    public static void InitCeipCollector(Commands commands) => UsageCollectionContext.Enabled =
        !File.Exists(CeipToggleFile) || !bool.Parse(File.ReadAllText(CeipToggleFile));

    /// <summary>
    /// Removes the entries so that ExecuteCommandLine does not pass them on to the script.
    /// </summary>
    public static bool FetchUpdateScriptsCommand(Commands commands) =>
        commands.RemoveAll(c => c.Key == "updatescripts") > 0;

    public static void UpdateScripts() => ZipFile.ExtractToDirectory(
        Environment.GetEnvironmentVariable("HEALTHCHECK_SCRIPTS_ZIP"), ScriptsFolder, true);

    public static string ExecuteCommandLine(Commands commands)
    {
        // Every pair except check becomes a -name value argument; empty values are dropped,
        // leaving bare switches.
        string[] arguments = ["-NonInteractive", "-File",
            Path.Combine(ScriptsFolder, commands.FirstOrDefault(c => c.Key == "check").Value + ".ps1"),
            .. commands.Where(c => c.Key != "check").SelectMany(c => new[] { "-" + c.Key, c.Value }).Where(a => a != "")];
        using var process = Process.Start(new ProcessStartInfo("pwsh", arguments) { RedirectStandardError = true });
        // Standard error is read to the end before waiting, so the child process is not blocked on
        // a full pipe.
        var error = process.StandardError.ReadToEnd();
        process.WaitForExit();
        HealthCheckUtil.CheckStatusCode = process.ExitCode;
        return error;
    }

    public static void Exit(ExitCodes exitCode, string message)
    {
        LogAction(message);
        Environment.Exit((int)exitCode);
    }
}
