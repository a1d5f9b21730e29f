/*
 * Holds the check script's exit code, set by CliUtil.ExecuteCommandLine; starts at -1.
 */
namespace ScoutUtil.Utils.HealthCheck;

public static class HealthCheckUtil
{
    public static int CheckStatusCode = -1;
}
