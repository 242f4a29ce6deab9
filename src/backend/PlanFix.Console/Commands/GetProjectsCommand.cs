/*
 * Prints projects with a given ProjectStatus as JSON. The status name comes from the second
 * argument or from the contents of a file named by the input prefix, and is matched against the
 * enum ignoring case.
 */
using System;
using PlanFix.SDK.Model;
using PlanFix.SDK.Services;
using PlanFix.SDK.Utility;

namespace PlanFix.Console.Commands
{
    class GetProjectsCommand : CommandBase
    {
        public GetProjectsCommand(string[] args) : base(args)
        {
        }

        public override int Run()
        {
            Log.Info("PlanFix.Console requesting projects.");
            
            if (CmdLineArgs.Length < 2)
            {
                var message = string.Format("Incorrect args was passed for {0} command, project status required.", Literals.GetProjectsCommandName);
                Log.Error(message);
                
                System.Console.WriteLine(message);
                return 1;
            }

            string input;
            // When the file read fails, the argument text itself, prefix included, is tried as the
            // status.
            if (CmdLineArgs[1].StartsWith(Literals.InputArg) && TryReadFile(CmdLineArgs[1], out var textFromFile))
            {
                input = textFromFile;
            }
            else
            {
                input = CmdLineArgs[1];
            }

            if (Enum.TryParse<ProjectStatus>(input, ignoreCase: true, out var status))
            {
                return SafeExecute(() =>
                {
                    var projects = new ProjectsService().GetProjectsAsJson(status);
                    System.Console.Write(projects);
                });
            }

            // The message quotes the original argument, which for file input is the prefixed path
            // rather than the file text.
            var error = string.Format("'{0}' was not recognized as correct source of project status argument.", CmdLineArgs[1]);
            Log.Error(error);
                
            System.Console.WriteLine(error);
            return 1;
        }
    }
}
