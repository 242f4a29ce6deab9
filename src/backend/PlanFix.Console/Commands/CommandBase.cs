/*
 * Shared base for the console commands: each subclass reads its arguments from the stored
 * command-line array, can load them from a file marked by the input prefix, parses them and runs
 * its service call inside SafeExecute, which turns the outcome into a process exit code of 0 or 1.
 * TryReadFile and TryParseJson log failures and report them through their bool result instead of
 * throwing.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using PlanFix.SDK.Utility;

namespace PlanFix.Console.Commands
{
    public abstract class CommandBase
    {
        /// <summary>
        /// Full argument array as given to Main, with the command name still at index 0.
        /// </summary>
        protected readonly string[] CmdLineArgs;

        protected CommandBase(string[] args)
        {
            CmdLineArgs = args;
        }
        
        public abstract int Run();

        protected static int SafeExecute(Action action)
        {
            try
            {
                action.Invoke();

                return 0;
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to perform command action in PlanFix.Console.");

                return 1;
            }
        }
        
        /// <summary>
        /// The prefix is optional here; a missing file or an IOException leaves content empty and
        /// returns false.
        /// </summary>
        protected bool TryReadFile(string path, out string content)
        {
            if (path.StartsWith(Literals.InputArg))
            {
                path = path.Substring(Literals.InputArg.Length);
            }
            
            content = string.Empty;
            if (File.Exists(path))
            {
                try
                {
                    content = File.ReadAllText(path);
                    return true;
                }
                catch (IOException e)
                {
                    Log.Error(e, "PlanFix.Console unable to read file by path {0}.", path);
                    return false;
                }
            }

            Log.Error("PlanFix.Console unable to find file by path {0}.", path);
            return false;
        }

        protected bool TryParseJson<T>(string text, out T obj)
        {
            obj = default;
            try
            {
                obj = JsonConvert.DeserializeObject<T>(text);
                return true;
            }
            catch (Exception e) when (e is JsonSerializationException || e is JsonReaderException)
            {
                Log.Error(e, "PlanFix.Console unable to deserialize '{0}' to type {1}.", text, typeof(T).Name);
                return false;
            }
        }
    }
}
