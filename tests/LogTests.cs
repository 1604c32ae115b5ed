/*
 * Checks that SystemLog, once enabled, writes a flushed line into a file under the LOG folder in
 * local application data, and how VersionInfo orders versions.
 */
using System;
using System.IO;
using System.Linq;
using Calderix.Communication;
using Xunit;

namespace Calderix.Tests
{
    public class LogTests
    {
        [Fact]
        public void FlushWritesEnabledLogToFile()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Calderix Audio AG", "LOG");
            string line = "log line " + Guid.NewGuid();

            SystemLog.Enable();
            SystemLog.Instance.WriteLine(line);
            SystemLog.Instance.Flush();

            // The GUID makes the line unique, so Single finds the one log file this run wrote,
            // whatever older files the folder holds.
            string file = Directory.GetFiles(folder, "CalderixCom.Tests_*.LOG").Single(f => File.ReadAllText(f).Contains(line));
            // The line must end with a space and the text, so the logger puts something before
            // each line.
            Assert.EndsWith(" " + line, File.ReadAllLines(file).Single(l => l.Contains(line)));
        }

        [Fact]
        public void VersionsCompareByPartFromTheFirst()
        {
            // Parts compare as numbers from the first, so 10 beats 2 in the second part.
            Assert.True(new VersionInfo("1.10.0") > new VersionInfo("1.2.3"));
            Assert.False(new VersionInfo("1.2.3") > new VersionInfo("1.2.3"));
            Assert.True(new VersionInfo(1, 2, 3) < new VersionInfo(new byte[] { 1, 2, 4 }));
            // A two-part string prints as 0.0.0 rather than 1.2.0.
            Assert.Equal("0.0.0", new VersionInfo("1.2").ToString());
        }
    }
}
