/*
 * Command names that Program matches exactly, and the prefix that marks an argument as an input
 * file path.
 */
using System;

namespace PlanFix.Console
{
    static class Literals
    {
        public const string GetUsersCommandName = "getUsers";
        public const string GetProjectsCommandName = "getProjects";
        public const string GetLaborRecordsCommandName = "getLaborRecords";
        public const string CreateProjectCommandName = "createProject";

        public const string InputArg = "/i:";
    }
}
