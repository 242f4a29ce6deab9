/*
 * Runs the console program's entry point in-process against a local PlanFixApi HTTP server loaded
 * from planfix-data.xml, and checks exit codes and captured standard output. The static
 * constructor picks a free loopback port, starts that server once and sets the PLANFIX_*
 * environment variables, which PlanFixClient reads on every request. All tests therefore share one
 * server and its in-memory data, so a project added by one test is visible to later ones. Run
 * swaps Console.Out for each call, and the test that changes the token restores it afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace PlanFix.Tests
{
    public class ConsoleTests
    {
        static ConsoleTests()
        {
            // Port 0 lets the system choose a free port. The listener is stopped at once so that
            // HttpListener can take that port for the server URL.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = string.Format("http://127.0.0.1:{0}/xml/", ((IPEndPoint)listener.LocalEndpoint).Port);
            listener.Stop();
            PlanFixApi.Program.Start(url, Path.Combine(AppContext.BaseDirectory, "planfix-data.xml"));

            // These are read again on every request, so a test can change one and the next call
            // uses it. Field id 70 is the date field the labor record test expects in itemData.
            Environment.SetEnvironmentVariable("PLANFIX_URL", url);
            Environment.SetEnvironmentVariable("PLANFIX_ACCOUNT", "demo");
            Environment.SetEnvironmentVariable("PLANFIX_API_KEY", "demo-key");
            Environment.SetEnvironmentVariable("PLANFIX_TOKEN", "demo-token");
            Environment.SetEnvironmentVariable("PLANFIX_LABOR_ANALITIC_ID", "7");
            Environment.SetEnvironmentVariable("PLANFIX_LABOR_DATE_FIELD_ID", "70");
        }

        /// <summary>
        /// Each call installs a fresh StringWriter as Console.Out, so only what this run prints is
        /// returned. The entry point receives args as its single string[] parameter, and its return
        /// value is cast to int as the exit code.
        /// </summary>
        private static (int ExitCode, string Output) Run(params string[] args)
        {
            var output = new StringWriter();
            System.Console.SetOut(output);
            var exitCode = (int)typeof(PlanFix.Console.Program).Assembly.EntryPoint.Invoke(null, new object[] { args });
            return (exitCode, output.ToString());
        }

        /// <summary>
        /// Writes the text to a new temporary file and returns the "/i:" argument naming it, which
        /// tests pass instead of inline values.
        /// </summary>
        private static string InputFile(string text)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return "/i:" + path;
        }

        /// <summary>
        /// Both an empty argument list and a command the console does not know end with exit code 1
        /// and the help text, which echoes the passed arguments.
        /// </summary>
        [Theory]
        [InlineData(new string[0], "Passed args ''")]
        [InlineData(new[] { "getTasks" }, "Passed args 'getTasks'")]
        public void HelpIsPrintedWithoutKnownCommand(string[] args, string expected)
        {
            var (exitCode, output) = Run(args);

            Assert.Equal(1, exitCode);
            Assert.Contains(expected, output);
            Assert.Contains("Possible commands:", output);
        }

        [Fact]
        public void GetUsersPrintsAllUsers()
        {
            var (exitCode, output) = Run("getUsers");

            Assert.Equal(0, exitCode);
            Assert.StartsWith("[{\"id\":\"1\",\"name\":\"Ivan\",\"lastName\":\"Petrov\"", output);
            Assert.Contains("\"login\":\"oivanov\"", output);
        }

        [Fact]
        public void GetProjectsPrintsProjectsInThatStatusOnly()
        {
            var (exitCode, output) = Run("getProjects", "completed");

            Assert.Equal(0, exitCode);
            Assert.Equal("[{\"id\":\"4\",\"title\":\"Migration\",\"description\":\"Old servers\",\"status\":\"COMPLETED\"}]", output);
        }

        [Fact]
        public void GetLaborRecordsPrintsRecordsOfTheRangeFromFile()
        {
            // The range is 15 to 20 June. Records dated 10 and 25 June lie outside it and must not
            // appear, while dates print in dd-MM-yyyy form.
            var (exitCode, output) = Run("getLaborRecords", InputFile("2020-06-15 2020-06-20"));

            Assert.Equal(0, exitCode);
            Assert.StartsWith("[{\"key\":\"2\",\"task\":{\"id\":\"1\"},\"itemData\":[{\"id\":\"70\",\"name\":\"Дата\",\"value\":\"15-06-2020\"}", output);
            Assert.Contains("{\"key\":\"3\"", output);
            Assert.Contains("{\"key\":\"4\"", output);
            Assert.DoesNotContain("10-06-2020", output);
            Assert.DoesNotContain("25-06-2020", output);
        }

        [Fact]
        public void CreateProjectFromFileAddsActiveProject()
        {
            var (exitCode, output) = Run("createProject", InputFile("{\"Title\":\"Warehouse\",\"Description\":\"Stock\"}"));

            Assert.Equal(0, exitCode);
            Assert.Matches("^{\"id\":\"\\d+\"}$", output);
            // The output has the shape {"id":"N"}, with 7 characters before the number and 2
            // after. For {"id":"12"} (11 characters) this gives Substring(7, 2), which is "12".
            var id = output.Substring(7, output.Length - 9);
            Assert.Contains(string.Format("{{\"id\":\"{0}\",\"title\":\"Warehouse\",\"description\":\"Stock\",\"status\":\"ACTIVE\"}}", id), Run("getProjects", "active").Output);
        }

        [Fact]
        public void WrongArgumentsFailWithMessage()
        {
            // An unknown status name, a dateTo before dateFrom and truncated JSON input each give
            // exit code 1. The JSON case prints nothing.
            Assert.Equal((1, "'closed' was not recognized as correct source of project status argument." + Environment.NewLine), Run("getProjects", "closed"));
            var (exitCode, output) = Run("getLaborRecords", "2020-06-20", "2020-06-15");
            Assert.Equal(1, exitCode);
            Assert.Contains("is earlier than dateFrom", output);
            Assert.Equal((1, string.Empty), Run("createProject", InputFile("{\"Title\":")));
        }

        [Fact]
        public void ErrorAnswerFromPlanFixFails()
        {
            // A wrong token makes the server answer with an error status, so the client throws and
            // the console exits with 1 and empty output. The finally block restores the token
            // because environment variables are process-wide and shared by every test.
            Environment.SetEnvironmentVariable("PLANFIX_TOKEN", "wrong");
            try
            {
                Assert.Equal((1, string.Empty), Run("getUsers"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PLANFIX_TOKEN", "demo-token");
            }
        }
    }
}
