using System;
using System.Reflection;

namespace MP4Convert.Tests
{
    /// <summary>
    /// Runs the tests from this exe, so that Application.StartupPath is this folder, where
    /// ffmpeg.exe lies, and not the test runner's.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main()
        {
            return NUnit.ConsoleRunner.Runner.Main(new string[] { Assembly.GetExecutingAssembly().Location, "-noresult" });
        }
    }
}
