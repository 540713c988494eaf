/*
 * Checks three shared pieces against real objects and files: a credential that keeps its password
 * encrypted yet returns it plain, a log writer that rotates a full file and purges old rotations,
 * and a usage counter whose constructor rejects an altered counter file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using LoggerProject;
using Xunit;

namespace LorriTo.Tests
{
    /// <summary>The shared parts every line rests on: credentials, the log writer, the trial counter.</summary>
    public class SharedPartsTests
    {
        [Fact]
        public void CredentialStoresEncryptedAndReadsBackPlain()
        {
            var c = new Credentials.Credential("user", "org", "host", "sécret");
            // PW holds the encrypted form, not the plain text.
            Assert.NotEqual("sécret", c.PW);
            // A copy built from the stored fields alone decrypts to the same values, so the stored
            // form is enough to read it back.
            var copy = new Credentials.Credential { PW = c.PW, UN = c.UN, ORG = c.ORG, HOST = c.HOST };
            Assert.Equal(new[] { "user", "org", "host", "sécret" }, new[] { copy.un, copy.org, copy.host, copy.pw });
        }

        private static void WaitFor(Func<bool> done)
        {
            // Polls up to 100 times at 100 ms, about ten seconds, because the writer logs
            // asynchronously.
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            Assert.True(done());
        }

        [Fact]
        public void LogWriterRotatesFullFileAndPurgesOldRotations()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var log = Path.Combine(dir.FullName, "app.log");
            // 2048 bytes exceed the MaximumSizeKB of 1, so the next write triggers a rotation.
            File.WriteAllText(log, new string('x', 2048));
            var old = Path.Combine(dir.FullName, "app_[ROT-1].log");
            File.WriteAllText(old, "old");
            // Thirty days exceed PurgeRotatedLogFileAfterDays of 14, so this rotation must be
            // purged.
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-30));

            using (var writer = new LogFileWriter("test", "TEST", () => new FileInfo(log)) { MaximumSizeKB = 1, PurgeRotatedLogFileAfterDays = 14, IsSimpleLogging = true })
            {
                writer.Log(TraceEventType.Information, "after rotation");
                WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("after rotation"));
            }
            Assert.False(File.Exists(old));
            var rotated = dir.GetFiles("app_*").Single();
            // The one remaining rotation is the old full file, still 2048 bytes.
            Assert.Equal(2048, rotated.Length);
            dir.Delete(true);
        }

        [Fact]
        public void TrialCounterRefusesTamperedFile()
        {
            var file = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\DWAddOns\Tray Import\tisyscore.swsrc";
            // The first construction leaves a valid counter file to read and restore afterwards.
            new UsageTracker.Usage();
            var saved = File.ReadAllText(file);
            try
            {
                // Content the counter did not write must make the constructor throw with a
                // message.
                File.WriteAllText(file, "many|uses|left");
                var e = Assert.Throws<Exception>(() => new UsageTracker.Usage());
                Assert.False(string.IsNullOrEmpty(e.Message));
            }
            finally { File.WriteAllText(file, saved); }
        }
    }
}
