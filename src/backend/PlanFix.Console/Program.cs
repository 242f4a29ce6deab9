/*
 * Entry point: sets UTF-8 console output, logs the raw arguments, picks a command by the first
 * argument and returns that command's Run result as the process exit code.
 */
using System;
using System.Linq;
using System.Text;
using PlanFix.Console.Commands;
using PlanFix.SDK.Services;
using PlanFix.SDK.Utility;
using Newtonsoft.Json;
using PlanFix.SDK.Model;

namespace PlanFix.Console
{
    public class Program
    {
        static int Main(string[] args)
        {
            System.Console.OutputEncoding = Encoding.UTF8;
            Log.Info("PlanFix.Console called with args '{0}'.", string.Join(" ", args));
            
            var exitCode = ProcessArgs(args);
            // Any non-zero code, including the 1 returned by the help command, is logged as an
            // error.
            if (exitCode > 0)
            {
                Log.Error("PlanFix.Console execution finished with error.");
            }

            return exitCode;
        }

        private static int ProcessArgs(string[] args)
        {
            if (args.Length == 0)
            {
                // With no arguments there is no command name to match.
                return new PrintHelpCommand(args).Run();
            }
            
            CommandBase cmd;
            // The switch compares case-sensitively, so 'getusers' falls through to the help
            // command.
            switch (args[0])
            {
                case Literals.GetUsersCommandName:
                    cmd = new GetUsersCommand(args);
                    break;
                case Literals.GetProjectsCommandName:
                    cmd = new GetProjectsCommand(args);
                    break;
                case Literals.GetLaborRecordsCommandName:
                    cmd = new GetLaborRecordsCommand(args);
                    break;
                case Literals.CreateProjectCommandName:
                    cmd = new CreateProjectCommand(args);
                    break;
                default:
                    cmd = new PrintHelpCommand(args);
                    break;
            }

            return cmd.Run();

        }
    }
}
