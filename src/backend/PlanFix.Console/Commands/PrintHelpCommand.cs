/*
 * Prints the arguments that were not recognized, the command names from Literals, and examples of
 * inline and file input.
 */
using System;
using PlanFix.SDK.Utility;

namespace PlanFix.Console.Commands
{
    class PrintHelpCommand : CommandBase
    {
        public PrintHelpCommand(string[] args) : base(args)
        {
        }

        public override int Run()
        {
            // An empty argument array joins to an empty string, so the message shows ''.
            var passedArgs = string.Join(" ", CmdLineArgs);

            System.Console.WriteLine($"Passed args '{passedArgs}' was not recognized as valid command.");
            System.Console.WriteLine("Possible commands:");
            System.Console.WriteLine($"{Literals.GetUsersCommandName} - returns list of users as json.");
            System.Console.WriteLine($"{Literals.GetProjectsCommandName} - returns list of projects as json.");
            System.Console.WriteLine($"{Literals.GetLaborRecordsCommandName} - returns labor records for requested timespan as json.");
            System.Console.WriteLine($"{Literals.CreateProjectCommandName} - creates new project.");
            System.Console.WriteLine("Input arguments could be passed as text after the command or by file with same text using key /i:.");
            System.Console.WriteLine("For example:");
            System.Console.WriteLine("PlanFix.Console.exe getLaborRecords /i:input.txt");
            System.Console.WriteLine("PlanFix.Console.exe getLaborRecords 2020-06-15 2020-06-20");
            // Always exits with 1, because Program runs this only for missing or unknown commands,
            // so Main logs it as an error.
            return 1;
        }
    }
}
