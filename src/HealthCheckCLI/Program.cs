/*
 * Runs a command-line health check: it logs the arguments, sends CliUtil messages to the console,
 * extracts built-in scripts and parses named parameters. Help and CEIP-toggle requests are handled
 * first and return without starting usage collection. Otherwise it initialises collection,
 * optionally updates scripts, runs the remaining commands and exits with a code chosen from the
 * command output and HealthCheckUtil.CheckStatusCode. Any exception is logged and recorded with
 * zero elapsed time, then turned into an error exit.
 */
using ScoutUtil.Properties;
using ScoutUtil.Utils;
using ScoutUtil.Utils.Common;
using ScoutUtil.Utils.HealthCheck;
using ScoutUtil.Utils.UsageCollection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HealthCheckCLI
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            try
            {
                Logging.Info("Entered Health Check CLI.");
                Logging.Info("Parameters: " + string.Join(" ", args));

                CliUtil.LogAction = message => Console.WriteLine(message);
                CliUtil.ExtractBuiltInScripts();

                // Get the parameters from command line.
                List<KeyValuePair<string, string>> commands = CliUtil.ParseParametersByName(args);

                if (CliUtil.IsHelpCommand(commands))
                {
                    Logging.Info("Showing help message.");
                    CliUtil.Help();
                    return;
                }

                if (CliUtil.IsDisableCeipCommand(commands))
                {
                    Logging.Info("Set HealthCheckCLI CEIP Toggle.");
                    CliUtil.SetHealthCheckCliCeipToggle(commands);
                    return;
                }

                CliUtil.InitCeipCollector(commands);

                // Script updates happen before the empty-command check, so an update-only call can
                // return at the check below without reaching an explicit exit.
                if (CliUtil.FetchUpdateScriptsCommand(commands))
                {
                    Logging.Info("Updating health check scripts.");
                    CliUtil.UpdateScripts();
                    Logging.Info("Update completed.");
                }

                // Timing starts after any script update, so update time is not counted in the
                // recorded execution time.
                var startTime = DateTime.Now;

                if (!commands.Any())
                {
                    return;
                }

                var commandLineOutput = CliUtil.ExecuteCommandLine(commands);
                var executionTime = DateTime.Now - startTime;
                UsageCollectionContext.OnHealthCheckCliExecutionTime(HealthCheckUtil.CheckStatusCode.ToString(), executionTime.TotalSeconds);

                // Non-empty output or status -1 means error, 0 means passed, and any other status
                // means failed; for example, empty output with status 2 gives HealthCheckFailed.
                if (!string.IsNullOrEmpty(commandLineOutput) || HealthCheckUtil.CheckStatusCode.Equals(-1))
                {
                    Logging.Info($"Execute command line with error :{commandLineOutput}");
                    CliUtil.Exit(CliUtil.ExitCodes.ERROR, commandLineOutput);
                }
                else if (HealthCheckUtil.CheckStatusCode.Equals(0))
                {
                    CliUtil.Exit(CliUtil.ExitCodes.HealthCheckPassed, Resources.HealthCheckCLI_ResultNormal);
                }
                else
                {
                    CliUtil.Exit(CliUtil.ExitCodes.HealthCheckFailed, Resources.HealthCheckCLI_ResultFailure);
                }
            }
            catch (Exception ex)
            {
                Logging.Error($"Exception happened while executing Health Check CLI: {ex.Message}");
                // Elapsed time is reported as 0 because the run did not complete.
                UsageCollectionContext.OnHealthCheckCliExecutionTime(HealthCheckUtil.CheckStatusCode.ToString(), 0);
                CliUtil.Exit(CliUtil.ExitCodes.ERROR,
                    string.Format(Resources.HealthCheckCLI_MessageHealthCheckException, ex.Message));
            }
        }
    }
}
