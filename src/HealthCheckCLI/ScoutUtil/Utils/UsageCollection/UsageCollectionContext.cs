/*
 * Appends the timestamp, status code and run seconds as a CSV row to Usage.csv beside the
 * executable, only while Enabled is true.
 */
namespace ScoutUtil.Utils.UsageCollection;

public static class UsageCollectionContext
{
    public static bool Enabled;

    public static void OnHealthCheckCliExecutionTime(string statusCode, double seconds)
    {
        if (Enabled)
            File.AppendAllText(Path.Combine(AppContext.BaseDirectory, "Usage.csv"), $"{DateTime.Now:O},{statusCode},{seconds}\n");
    }
}
