/*
 * Prints the users returned by UsersService as JSON. It reads no arguments beyond the command name
 * and returns 1 if the service call throws.
 */
using System;
using PlanFix.SDK.Services;
using PlanFix.SDK.Utility;

namespace PlanFix.Console.Commands
{
    class GetUsersCommand : CommandBase
    {
        public GetUsersCommand(string[] args) : base(args)
        {
        }

        public override int Run()
        {
            Log.Info("PlanFix.Console requesting users.");
            
            return SafeExecute(() =>
            {
                var users = new UsersService().GetUsersAsJson();
                System.Console.Write(users);
            });
        }
    }
}
