/*
 * Creates a project from a JSON ProjectRequest and writes the service result to standard output.
 * The JSON comes either from a file named by the input prefix or from the raw command-line text
 * after the command name.
 */
using System;
using Newtonsoft.Json;
using PlanFix.SDK.Model;
using PlanFix.SDK.Services;
using PlanFix.SDK.Utility;

namespace PlanFix.Console.Commands
{
    class CreateProjectCommand : CommandBase
    {
        public CreateProjectCommand(string[] args) : base(args)
        {
        }

        public override int Run()
        {
            Log.Info("PlanFix.Console creating project.");
            
            if (CmdLineArgs.Length < 2)
            {
                var message = string.Format("Incorrect number of args was passed for {0} command.", Literals.CreateProjectCommandName);
                Log.Error(message);
                
                System.Console.WriteLine(message);
                return 1;
            }

            string json;
            // When the file read fails, control falls through to the command-line text.
            if (CmdLineArgs[1].StartsWith(Literals.InputArg) && TryReadFile(CmdLineArgs[1], out var jsonFromFile))
            {
                json = jsonFromFile;
            }
            else
            {
                json = ParseJsonFromCmd();
            }
            
            if (TryParseJson<ProjectRequest>(json, out var project))
            {
                return SafeExecute(() =>
                {
                    var result = new ProjectsService().CreateProject(project);
                    System.Console.Write(result);
                });
            }
            return 1;
        }

        /// <summary>
        /// Reads Environment.CommandLine rather than the split args, so quotes inside the JSON are
        /// kept. It skips the command name and one separator character, so 'createProject
        /// {"Name":"x"}' yields '{"Name":"x"}'.
        /// </summary>
        private static string ParseJsonFromCmd()
        {
            var cmdLine = Environment.CommandLine;
            var cmdIndex = cmdLine.IndexOf(Literals.CreateProjectCommandName);
            return cmdLine.Substring(cmdIndex + Literals.CreateProjectCommandName.Length + 1);
        }
    }
}
