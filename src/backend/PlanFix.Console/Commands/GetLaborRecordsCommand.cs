/*
 * Prints labor records as JSON for a date range. The range is given either as two command-line
 * arguments or as the space-separated text of a file named by the input prefix. TryGetDates checks
 * the count, parses both dates and widens the end date to cover its whole day. AnalyticService is
 * then called inside SafeExecute.
 */
using System;
using System.Linq;
using PlanFix.SDK.Services;
using PlanFix.SDK.Utility;

namespace PlanFix.Console.Commands
{
    class GetLaborRecordsCommand : CommandBase
    {
        public GetLaborRecordsCommand(string[] args) : base(args)
        {
        }

        public override int Run()
        {
            Log.Info("PlanFix.Console requesting labor records.");
            
            if (CmdLineArgs.Length < 2)
            {
                var message = string.Format("Incorrect number of args was passed for {0} command, project status required.", Literals.GetLaborRecordsCommandName);
                Log.Error(message);
                
                System.Console.WriteLine(message);
                return 1;
            }

            string[] args;
            if (CmdLineArgs[1].StartsWith(Literals.InputArg) && TryReadFile(CmdLineArgs[1], out var textFromFile))
            {
                // Splitting on single spaces keeps empty entries, so repeated spaces give more
                // than two items and fail the count check.
                args = textFromFile.Split(' ');
            }
            else
            {
                // Drops the command name so the dates sit at indexes 0 and 1.
                args = CmdLineArgs.Skip(1).ToArray();
            }

            if (TryGetDates(args, out var dateFrom, out var dateTo))
            {
                return SafeExecute(() =>
                {
                    var laborRecords = new AnalyticService().GetLaborRecordsAsJson(dateFrom, dateTo);
                    System.Console.Write(laborRecords);
                });
            }

            return 1;
        }

        /// <summary>
        /// On each failure it returns false after logging a message and printing it to the console.
        /// </summary>
        private static bool TryGetDates(string[] args, out DateTime dateFrom, out DateTime dateTo)
        {
            dateFrom = default;
            dateTo = default;
            
            if (args.Length != 2)
            {
                var message = string.Format("Incorrect number of args was passed for {0} command, dateFrom and dateTo required.", Literals.GetLaborRecordsCommandName);
                Log.Error(message);
                
                System.Console.WriteLine(message);
                return false;
            }

            // DateTime.TryParse applies the current culture's rules.
            if (!DateTime.TryParse(args[0], out dateFrom))
            {
                var message = string.Format("Unable to parse dateFrom from arg '{0}'.", args[0]);
                Log.Error(message);
                
                System.Console.WriteLine(message);
                return false;
            }
            
            if (!DateTime.TryParse(args[1], out dateTo))
            {
                var message = string.Format("Unable to parse dateTo from arg '{0}'.", args[1]);
                Log.Error(message);
                
                System.Console.WriteLine(message);
                return false;
            }

            // Moves the end to the last second of its day so that day is included. For example,
            // 2020-06-20 becomes 2020-06-20 23:59:59, and equal dates give a one-day range.
            dateTo = dateTo.AddDays(1).AddSeconds(-1);

            if (dateFrom > dateTo)
            {
                var message = string.Format("DateTo ({0}) is earlier than dateFrom ({1}).", dateTo, dateFrom);
                Log.Error(message);
                
                System.Console.WriteLine(message);
                return false;
            }

            return true;
        }
    }
}
