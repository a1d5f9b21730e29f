/*
 * Appends timestamped INFO or ERROR lines to HealthCheckCLI.log in the system temp folder, one
 * line per call, in round-trip date format.
 */
namespace ScoutUtil.Utils;

public static class Logging
{
    public static void Info(string message) => Write("INFO", message);

    public static void Error(string message) => Write("ERROR", message);

    private static void Write(string level, string message) => File.AppendAllText(
        Path.Combine(Path.GetTempPath(), "HealthCheckCLI.log"), $"{DateTime.Now:O} {level} {message}\n");
}
