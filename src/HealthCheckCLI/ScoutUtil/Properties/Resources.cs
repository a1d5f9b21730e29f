/*
 * Holds the fixed user-facing strings: pass and fail results, an error message format with one
 * placeholder, and the usage text.
 */
namespace ScoutUtil.Properties;

public static class Resources
{
    public const string HealthCheckCLI_ResultNormal = "Health check passed.";
    public const string HealthCheckCLI_ResultFailure = "Health check failed.";
    public const string HealthCheckCLI_MessageHealthCheckException = "Health check error: {0}";
    public const string HealthCheckCLI_Help = "Usage: HealthCheckCLI [-updatescripts] -check <name> [-<parameter> <value>]... | -disableceip [true|false]";
}
