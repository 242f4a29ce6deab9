/*
 * Appends lines to PlanFix.log in the application's base directory. Each line is stamped with
 * local time in yyyy-MM-dd HH:mm:ss form and a level, and is followed by the exception text when
 * one is given.
 */
using System;
using System.IO;

namespace PlanFix.SDK.Utility
{
    public static class Log
    {
        private static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "PlanFix.log");

        public static void Info(string message, params object[] args)
        {
            Write("INFO", null, message, args);
        }

        public static void Error(string message, params object[] args)
        {
            Write("ERROR", null, message, args);
        }

        public static void Error(Exception exception, string message, params object[] args)
        {
            Write("ERROR", exception, message, args);
        }

        private static void Write(string level, Exception exception, string message, object[] args)
        {
            // The message is formatted only when arguments are given, so text containing braces
            // but no arguments is written unchanged.
            var text = args.Length > 0 ? string.Format(message, args) : message;
            var line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}{4}", DateTime.Now, level, text, Environment.NewLine, exception);
            // With no exception, the empty last placeholder leaves the line ending in a newline.
            // With one, its ToString follows on the next line and another newline is added.
            File.AppendAllText(FilePath, exception == null ? line : line + Environment.NewLine);
        }
    }
}
