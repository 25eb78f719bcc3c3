/*
 * Drives SetupHelper's static command-line parsing, option file, restart handling and formatting
 * helpers, and also StreamSeeker. Initialize is called with argument arrays, and the parsed
 * options are read back through getters, events and the MSI state that MsiConnection saves to a
 * file. Options that SetOption and Restart write land in optionsFile beside the entry assembly,
 * which the tests delete afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using SharpSetup.Base;
using SharpSetup.Packaging;
using Xunit;

namespace Security.Tests
{
    // SetupHelper keeps its options in static state; the tests of one class run one after another.
    public class SetupHelperTests
    {
        private static string OptionsFile
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "optionsFile"); }
        }

        private static string[] SavedState()
        {
            // Writes MsiConnection's state to a fresh temp file and returns it line by line, in
            // the Name=value form the asserts look for.
            var path = Path.GetTempFileName();
            MsiConnection.Instance.SaveToFile(path);
            return File.ReadAllLines(path);
        }

        [Fact]
        public void InitializeParsesCultureAndOptions()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            int applied = 0;
            EventHandler<EventArgs> apply = (s, e) => applied++;
            SetupHelper.ApplySettings += apply;
            try
            {
                // The first argument has no separator and is taken as the culture; keys match
                // without regard to case, both '=' and ':' separate a key from its value, and the
                // two init.key values are joined as "1;2".
                SetupHelper.Initialize(new[] { "de-DE", "Init.Key=1", "init.key:2", "init.url=http://x", "sssp.logfile=/tmp/setup.log" });
                Assert.Equal("de-DE", SetupHelper.GetCommandLineOption("sssp.culture"));
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
                Assert.Equal("1;2", SetupHelper.GetCommandLineOption("INIT.KEY"));
                Assert.Equal("//x", SetupHelper.CommandLineOptions["init.url"].Substring(5));
                Assert.Equal(1, applied);
                // sssp.logfile is passed on to the MSI state as LogFile.
                Assert.Contains("LogFile=/tmp/setup.log", SavedState());
            }
            finally
            {
                SetupHelper.ApplySettings -= apply;
                // Initialize changed the thread culture, which must be put back for other tests.
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void OptionGettersModesAndMsiProperties()
        {
            SetupHelper.Initialize(new[] { "get.flag=TRUE", "noseparator", "get.number=42", "sssp.afterreboot=2", "sssp.installationmode=reinstall", "MSI.Target=/opt/x", "msi.lower=y" });
            Assert.Equal("fallback", SetupHelper.GetCommandLineOption("get.missing", "fallback"));
            // Typed getters parse the stored text into the type of the default: "TRUE" becomes
            // true, "42" becomes 42, and a missing key returns the default.
            Assert.True(SetupHelper.GetCommandLineOption("get.flag", false));
            Assert.False(SetupHelper.GetCommandLineOption("get.missing", false));
            Assert.Equal(42, SetupHelper.GetCommandLineOption("get.number", 7));
            Assert.Equal(7, SetupHelper.GetCommandLineOption("get.missing", 7));
            // "42" cannot be parsed as a bool, so the typed getter throws instead of returning the
            // default.
            Assert.Throws<FormatException>(() => SetupHelper.GetCommandLineOption("get.number", true));
            Assert.Equal(2, SetupHelper.RebootCount);
            Assert.Equal(InstallationMode.Reinstall, SetupHelper.InstallationModeFromCommandLine);
            Assert.Equal(new[] { InstallationMode.Install, InstallationMode.Uninstall },
                SetupHelper.GetStandardInstallationModes(MsiInstallationModes.Install | MsiInstallationModes.Uninstall).ToArray());

            SetupHelper.ApplyMsiProperties();
            var state = SavedState();
            // ApplyMsiProperties drops the "MSI." prefix and upper-cases the name for MSI.Target,
            // while msi.lower leaves no LOWER property.
            Assert.Contains("TARGET=/opt/x", state);
            Assert.DoesNotContain(state, line => line.StartsWith("LOWER", StringComparison.Ordinal));
        }

        [Fact]
        public void RestartChecksFlagsAsksAndSchedules()
        {
            // Flag sets that mix Ask with NoAsk, mix Immediate with Schedule, or lack a choice of
            // asking or of timing are rejected.
            Assert.Throws<ArithmeticException>(() => SetupHelper.Restart(null, RestartOptions.Ask | RestartOptions.NoAsk | RestartOptions.Schedule));
            Assert.Throws<ArithmeticException>(() => SetupHelper.Restart(null, RestartOptions.Schedule));
            Assert.Throws<ArithmeticException>(() => SetupHelper.Restart(null, RestartOptions.NoAsk | RestartOptions.Immediate | RestartOptions.Schedule));
            Assert.Throws<ArithmeticException>(() => SetupHelper.Restart(null, RestartOptions.NoAsk));

            int cancelled = 0;
            string asked = null;
            // The message handler records the prompt text and answers Cancel.
            EventHandler<MessageEventArgs> answer = (s, e) => { asked = e.Text; e.Result = MessageResult.Cancel; };
            EventHandler<EventArgs> cancel = (s, e) => cancelled++;
            MessageHelper.Message += answer;
            SetupHelper.CancelInstallation += cancel;
            File.Delete(OptionsFile);
            try
            {
                // Asking and getting Cancel raises CancelInstallation once.
                SetupHelper.Restart(null, RestartOptions.Ask | RestartOptions.Immediate);
                Assert.Equal(1, cancelled);
                Assert.StartsWith("To perform some updates", asked);

                // Without asking, a scheduled restart sets exit code 3010 and records
                // restartTime=afterCleanup in the options file.
                SetupHelper.Restart(null, RestartOptions.NoAsk | RestartOptions.Schedule);
                Assert.Equal(3010, Environment.ExitCode);
                Assert.Equal(new[] { "restartTime=afterCleanup" }, File.ReadAllLines(OptionsFile));
            }
            finally
            {
                MessageHelper.Message -= answer;
                SetupHelper.CancelInstallation -= cancel;
                Environment.ExitCode = 0;
                File.Delete(OptionsFile);
            }
        }

        [Fact]
        public void SetOptionPrettySpaceAndPlatform()
        {
            try
            {
                SetupHelper.SetOption("first", "1");
                SetupHelper.SetOption("first", "2");
                // SetOption appends a line on every call, so setting a name twice keeps both
                // values.
                Assert.Equal(new[] { "first=1", "first=2" }, File.ReadAllLines(OptionsFile));
                Assert.Throws<ArgumentException>(() => SetupHelper.SetOption("bad=name", "x"));
            }
            finally
            {
                File.Delete(OptionsFile);
            }

            var culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture fixes '.' as the decimal separator in the expected strings.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // Units step by 1024 with at most three significant digits: 1536 gives 1.5 kB,
                // 1234567 / 1048576 ≈ 1.177 gives 1.18 MB, and 999 stays in bytes.
                Assert.Equal("16 kB", SetupHelper.PrettySpace(16384));
                Assert.Equal("1.5 kB", SetupHelper.PrettySpace(1536));
                Assert.Equal("999 B", SetupHelper.PrettySpace(999));
                Assert.Equal("100 B", SetupHelper.PrettySpace(100));
                Assert.Equal("200 kB", SetupHelper.PrettySpace(204800));
                Assert.Equal("1.18 MB", SetupHelper.PrettySpace(1234567));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(IntPtr.Size == 8, SetupHelper.Is64BitOperatingSystem());
        }

        [Fact]
        public void StreamSeekerFindsPatternAfterSeparator()
        {
            var data = Enumerable.Repeat((byte)0x11, 2500).ToArray();
            data[1500] = 0xAB; data[1501] = 0xCD;          // separator
            data[100] = 0xEE; data[1497] = 0xEE; data[2100] = 0xEE;   // pattern before and after it
            var stream = new MemoryStream(data) { Position = 5 };
            // The matches at 100 and at 1497, just before the separator, are ignored; the result
            // 2100 is an absolute offset, not one relative to the starting position 5.
            Assert.Equal(2100, StreamSeeker.FindOffset(stream, new byte[] { 0xAB, 0xCD }, new byte[] { 0xEE }));
            Assert.Equal(5, stream.Position);
            // A missing separator or a missing pattern both give -1.
            Assert.Equal(-1, StreamSeeker.FindOffset(stream, new byte[] { 0x01, 0x02 }, new byte[] { 0xEE }));
            Assert.Equal(-1, StreamSeeker.FindOffset(stream, new byte[] { 0xAB, 0xCD }, new byte[] { 0x77 }));
        }

        [Fact]
        public void RunFromTemporaryLocationDoesNothingOutsideGuidFolder()
        {
            // Both calls return normally, with or without SSSP.TEMPDIR set.
            SetupHelper.RunFromTemporaryLocation(new[] { "x=y" });
            SetupHelper.Initialize(new[] { "SSSP.TEMPDIR=true" });
            SetupHelper.RunFromTemporaryLocation(new string[0]);
            // The test's folder name is not a GUID, so parsing it throws FormatException.
            Assert.Throws<FormatException>(() => SetupHelper.GetProductGuidFromPath());
        }
    }
}
