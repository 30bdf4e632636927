using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// DatabaseUpgrade.exe runs as its own process in a folder of its own: it reads its trigger from
    /// the process command line and its databases from DBSet\ beside the program. Its trigger is a
    /// hidden string, whose stand-in answers "", so the empty argument is the trigger here.
    /// </summary>
    public class DatabaseUpgradeTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "dbupgrade_" + Guid.NewGuid().ToString("N"));

        public DatabaseUpgradeTests()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(dir, "DBSet"));
            File.Copy(Path.Combine(bin, "DatabaseUpgrade.exe"), Path.Combine(dir, "DatabaseUpgrade.exe"));
            foreach (string dll in Directory.GetFiles(bin, "*.dll"))
                File.Copy(dll, Path.Combine(dir, Path.GetFileName(dll)));
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        int Run(string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "DatabaseUpgrade.exe") + "\" " + arguments);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                return (sbyte)p.ExitCode;
            }
        }

        [Fact]
        public void UpgradeRunsOnlyOnItsTriggerAndStopsWhenTheBackupDatabaseCannotBeRead()
        {
            string backup = Path.Combine(dir, "DBSet", "backup.sdf");
            File.WriteAllText(backup, "not a database");

            Assert.Equal(0, Run(""));
            Assert.False(File.Exists(Path.Combine(dir, "DBSet", "main.sdf")));

            Assert.Equal(-1, Run("\"\""));
            Assert.Equal("not a database", File.ReadAllText(backup));
            Assert.False(File.Exists(Path.Combine(dir, "DBSet", "main.sdf")));
        }
    }
}
