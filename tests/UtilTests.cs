/*
 * Exercises the utility library through xUnit facts: packed BCD and hex or binary string
 * conversions, endian-aware byte conversion, flag-enum helpers, collection appending,
 * callback-driven and copied streams, a timeout tracker, a coordinate built from degrees, minutes
 * and seconds, byte-pattern search, escape-aware splitting, and registry-backed Office and
 * file-association lookups. Each fact builds its own inputs and asserts on returned values, so no
 * state passes between facts. The two registry facts write under the current user hive and delete
 * their key in a finally block, so a failing assertion still removes what they created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using AltaZa.Util;
using AltaZa.Util.Collections.ObjectModel;
using AltaZa.Util.IO;
using AltaZa.Util.Microsoft.Office;
using AltaZa.Util.Microsoft.Windows.FileAssociation;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    public class UtilTests
    {
        [Fact]
        public void PackedBcdConversions()
        {
            // Packed BCD puts one decimal digit in each nibble, so 45 becomes 0x45: the tens digit
            // 4 goes in the high nibble and 5 in the low nibble.
            Assert.Equal(0x45, FormatConversion.Numeric2PackedBcd((byte)45));
            Assert.Equal(new byte[] { 0x12, 0x34 }, FormatConversion.Numeric2PackedBcd((UInt16)1234));
            // A UInt32 yields four bytes here, so 98765 is padded with leading zero digits to 00
            // 09 87 65, most significant byte first.
            Assert.Equal(new byte[] { 0x00, 0x09, 0x87, 0x65 }, FormatConversion.Numeric2PackedBcd((UInt32)98765));
            // The reverse conversion takes its bytes as separate arguments, here three, and reads
            // them most significant first: 09 87 65 gives 98765.
            Assert.Equal(98765, FormatConversion.PackedBcd2Numeric(0x09, 0x87, 0x65));
            // An odd digit count gets a leading zero nibble, so "123" becomes 0x01 0x23; Little
            // reverses the byte order but not the nibbles inside each byte.
            Assert.Equal(new byte[] { 0x01, 0x23 }, FormatConversion.NumericString2PackedBcd("123", Endian.Big));
            Assert.Equal(new byte[] { 0x23, 0x01 }, FormatConversion.NumericString2PackedBcd("123", Endian.Little));
            // 100 needs three digits and cannot fit in one byte's two nibbles, so the byte
            // overload rejects it.
            Assert.Throws<ArgumentException>(() => FormatConversion.Numeric2PackedBcd((byte)100));
            // A non-digit character is rejected; the test requires only that some exception is
            // thrown.
            Assert.ThrowsAny<Exception>(() => FormatConversion.NumericString2PackedBcd("12a", Endian.Big));
        }

        [Fact]
        public void HexConversions()
        {
            // Each pair of hex digits becomes one character, 0x41 and 0x42 here.
            Assert.Equal("AB", FormatConversion.HexString2AsciiString("4142"));
            // Each hex digit expands to four bits, so two digits give eight characters with
            // leading zeros kept.
            Assert.Equal("00001111", FormatConversion.HexString2BinString("0F"));
            // Binary 101 is 5, and it is rendered as two hex digits, "05".
            Assert.Equal("05", FormatConversion.BinString2HexString("101"));
            // Mixed-case hex digits are accepted.
            Assert.Equal(new byte[] { 0xDE, 0xAD }, FormatConversion.HexString2ByteArray("dEAd"));
            // Input with an odd number of digits yields an empty array instead of throwing.
            Assert.Empty(FormatConversion.HexString2ByteArray("abc"));
        }

        [Fact]
        public void EndianAwareBitConverterRespectsByteOrder()
        {
            Assert.Equal(new byte[] { 0x01, 0x02 }, EndianAwareBitConverter.ToByte((UInt16)0x0102, Endian.Big));
            Assert.Equal(new byte[] { 0x02, 0x01 }, EndianAwareBitConverter.ToByte((UInt16)0x0102, Endian.Little));
            Assert.Equal(0x01020304, EndianAwareBitConverter.ToInt32(new byte[] { 1, 2, 3, 4 }, Endian.Big));
            Assert.Equal(0x04030201, EndianAwareBitConverter.ToInt32(new byte[] { 1, 2, 3, 4 }, Endian.Little));
            // A negative value survives the round trip through bytes because its two's complement
            // bits are written and read back in the same order.
            Assert.Equal(-2, EndianAwareBitConverter.ToInt16(EndianAwareBitConverter.ToByte((short)-2, Endian.Big), Endian.Big));
        }

        /// <summary>
        /// ReadWrite combines Read and Write, so Contains can be checked against a composite value.
        /// </summary>
        [Flags]
        private enum Rights { None = 0, Read = 1, Write = 2, ReadWrite = 3, Delete = 4 }

        [Fact]
        public void EnumExtensionParsesAndSelectsFlags()
        {
            Rights parsed;
            // The bool selects case-insensitive matching: ignoring case, "write" matches Write,
            // while the case-sensitive call fails and leaves the default None in the out value.
            Assert.True("write".TryParse(true, out parsed));
            Assert.Equal(Rights.Write, parsed);
            Assert.False("write".TryParse(false, out parsed));
            Assert.Equal(Rights.None, parsed);
            // The result lists the individual flags set in Read | Delete, with Read before Delete.
            Assert.Equal(new[] { Rights.Read, Rights.Delete }, EnumExtension.GetAllUniqueSelectedItems<Rights>(Rights.Read | Rights.Delete).ToArray());
            // Contains is true when the bits of the second value are set in the first, so
            // ReadWrite contains Write while Read does not.
            Assert.True(EnumExtension.Contains(Rights.ReadWrite, Rights.Write));
            Assert.False(EnumExtension.Contains(Rights.Read, Rights.Write));
        }

        [Fact]
        public void CollectionExtensionAppends()
        {
            var source = new Collection<int> { 1, 2 };
            var dest = new Collection<int> { 0 };
            // CopyTo appends to the destination instead of replacing it, so the existing 0 stays
            // first.
            source.CopyTo(dest);
            dest.AddRange(new[] { 3 });
            Assert.Equal(new[] { 0, 1, 2, 3 }, dest.ToArray());
        }

        [Fact]
        public void CallbackOnReadWriteStreamCallsBack()
        {
            var written = new MemoryStream();
            // Each delegate receives the state object passed after it and casts it back to its
            // stream: reads come from a one-byte stream and writes go to written.
            var stream = CallbackOnReadWriteStream.ForReadingAndWriting(
                (state, buffer, offset, count) => ((Stream)state).Read(buffer, offset, count), new MemoryStream(new byte[] { 7 }),
                (state, buffer, offset, count) => ((Stream)state).Write(buffer, offset, count), written);
            stream.WriteByte(9);
            Assert.Equal(7, stream.ReadByte());
            // After the single byte, the read callback returns 0 and ReadByte reports end of
            // stream as -1.
            Assert.Equal(-1, stream.ReadByte());
            Assert.Equal(new byte[] { 9 }, written.ToArray());
            stream.Close();
            Assert.False(stream.CanRead);
            // Once closed, the stream reports that it cannot read and rejects writes with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => stream.WriteByte(1));
            // A stream made only for reading rejects writes the same way; the null state is never
            // used because the write path throws first.
            Assert.Throws<InvalidOperationException>(() => CallbackOnReadWriteStream.ForReading((s, b, o, c) => 0, null).WriteByte(1));
        }

        [Fact]
        public void StreamExtensionCopiesEveryKindOfStream()
        {
            // The byte cast wraps, so the 20000 values cycle through 0 to 255, enough data to need
            // many reads.
            var data = Enumerable.Range(0, 20000).Select(i => (byte)i).ToArray();
            var toMemory = new MemoryStream();
            // The byte written first shows that the copy appends at the destination's current
            // position.
            toMemory.WriteByte(1);
            StreamExtension.CopyTo(new BufferedStream(new MemoryStream(data)), toMemory);
            Assert.Equal(new byte[] { 1 }.Concat(data), toMemory.ToArray());

            // Starting at position 10 shows that the copy reads from the source's current
            // position, so the first ten bytes are skipped.
            var fromMemory = new MemoryStream(data) { Position = 10 };
            var sink = new MemoryStream();
            // The assertion reads sink directly, so the copied bytes must have passed through the
            // BufferedStream by the time CopyTo returns.
            StreamExtension.CopyTo((Stream)fromMemory, new BufferedStream(sink));
            Assert.Equal(data.Skip(10), sink.ToArray());
        }

        [Fact]
        public void TimeoutTrackerExpires()
        {
            // -1 means no timeout: the time left stays -1 and the check does not throw.
            var infinite = new TimeoutTracker(-1);
            Assert.Equal(-1, infinite.TimeLeftInMilliseconds);
            infinite.ThrowTimeoutExceptionIfTimeoutOccured();

            var tracker = new TimeoutTracker(50);
            // Just after construction, the remaining time lies between 1 and the full 50 ms
            // budget.
            Assert.InRange(tracker.TimeLeftInMilliseconds, 1, 50);
            Thread.Sleep(80);
            // After 80 ms, which is past the 50 ms budget, the time left is clamped to 0 rather
            // than going negative, and the check throws TimeoutException.
            Assert.Equal(0, tracker.TimeLeftInMilliseconds);
            Assert.Throws<TimeoutException>(() => tracker.ThrowTimeoutExceptionIfTimeoutOccured());
        }

        [Fact]
        public void GeoCoordinateFromDegreesMinutesSeconds()
        {
            // The latitude is degrees plus minutes over 60 plus seconds over 3600: 50 + 30/60 +
            // 36/3600 = 50.51. For longitude, -1 + 15/60 gives -0.75, so the minutes are added to
            // the signed degrees.
            var coordinate = new GeoCoordinate(50, 30, 36.0, -1, 15, 0.0);
            // Comparing to 10 decimal places absorbs floating-point rounding in the division.
            Assert.Equal(50.51, coordinate.Latitude, 10);
            Assert.Equal(-0.75, coordinate.Longitude, 10);
        }

        [Fact]
        public void EnvironmentIsLinux()
        {
            Assert.True(EnvironmentExtension.IsLinux);
        }

        [Fact]
        public void LocatesEveryOccurrenceOfPattern()
        {
            var buffer = new byte[] { 1, 2, 1, 2, 1, 2 };
            // The search starts at index 1 and covers 5 bytes, so {1,2} is found at indices 2 and
            // 4; the match at 0 lies before the start, and the returned indices count from the
            // start of the buffer.
            Assert.Equal(new[] { 2, 4 }, buffer.LocateIndexOfAllOccurenceOfBytePattern(1, 5, new byte[] { 1, 2 }));
            // Indices 0 to 2 hold 1,2,1; a match of 2,1,2 starting at 1 would need index 3, which
            // is outside the range, so the result is empty.
            Assert.Empty(buffer.LocateIndexOfAllOccurenceOfBytePattern(0, 3, new byte[] { 2, 1, 2 }));
        }

        [Fact]
        public void SplitKeepsEscapesAndEmptyParts()
        {
            // An escaped separator stays inside its part with its backslash, an escaped backslash
            // does not escape the separator after it, and two adjacent separators give an empty
            // part.
            Assert.Equal(new[] { "a\\;b", "", "c\\\\", "d" }, "a\\;b;;c\\\\;d".SplitIgnoringEscapedSeparator('\\', ';'));
        }

        [Fact]
        public void OfficeUtilReadsAppPathsEntry()
        {
            const string key = @"Software\Microsoft\Windows\CurrentVersion\App Paths\excel.exe";
            // Any existing file with version information can stand as the registered executable;
            // here the path of the core library assembly is used.
            var exe = typeof(object).Assembly.Location;
            using (var appPath = Registry.CurrentUser.CreateSubKey(key))
                appPath.SetValue(string.Empty, exe);
            try
            {
                // The expected version is the file's major version part cast to OfficeVersion, so
                // the lookup reads the App Paths default value and takes the major version of the
                // file it names.
                Assert.Equal((OfficeVersion)System.Diagnostics.FileVersionInfo.GetVersionInfo(exe).FileMajorPart,
                    OfficeUtil.GetInstalledVersion(OfficeComponent.Excel));
                // No App Paths entry is written for Outlook, and the test expects NotFound for it.
                Assert.Equal(OfficeVersion.NotFound, OfficeUtil.GetInstalledVersion(OfficeComponent.Outlook));
            }
            finally
            {
                // The key is removed even when an assertion above fails.
                Registry.CurrentUser.DeleteSubKeyTree(key);
            }
        }

        [Fact]
        public void AssociateFileExtensionWritesItsKeys()
        {
            const string key = @"Software\Classes\.securitytest";
            try
            {
                // Passing true as the last argument sets OverrideIfExist, and all writes go to
                // Software\Classes\.securitytest under the current user.
                var first = new AssociateFileExtension(User.CurrentUser, ".securitytest", true);
                first.WriteApplicationName("Security.Test");
                first.WriteOpenWithList("old.exe");
                // The second list replaces the first, so old.exe no longer appears among the
                // OpenWithList subkeys.
                first.WriteOpenWithList("a.exe", "b.exe");
                first.WritePerceivedType(PerceivedType.Text);
                first.WriteContentType("text/plain");
                using (var written = Registry.CurrentUser.OpenSubKey(key))
                {
                    // The application name is stored as the key's default value, and the perceived
                    // type as the name of the enum member.
                    Assert.Equal("Security.Test", written.GetValue(string.Empty));
                    Assert.Equal("Text", written.GetValue("PerceivedType"));
                    Assert.Equal("text/plain", written.GetValue("Content Type"));
                    // Subkey enumeration order is not relied on, so the names are sorted before
                    // comparing.
                    Assert.Equal(new[] { "a.exe", "b.exe" }, written.OpenSubKey("OpenWithList").GetSubKeyNames().OrderBy(n => n));
                }

                // Without OverrideIfExist the existing key and its values are kept.
                new AssociateFileExtension(User.CurrentUser, ".securitytest", false).WriteContentType("text/x");
                using (var kept = Registry.CurrentUser.OpenSubKey(key))
                {
                    Assert.Equal("Security.Test", kept.GetValue(string.Empty));
                    Assert.Equal("text/x", kept.GetValue("Content Type"));
                }

                // With it the key is written afresh.
                new AssociateFileExtension(User.CurrentUser, ".securitytest", true).WriteContentType("text/y");
                using (var fresh = Registry.CurrentUser.OpenSubKey(key))
                {
                    // Rewriting with OverrideIfExist drops the default value written earlier, and
                    // only the new content type remains.
                    Assert.Null(fresh.GetValue(string.Empty));
                    Assert.Equal("text/y", fresh.GetValue("Content Type"));
                }
            }
            finally
            {
                // Passing false suppresses the error when the key does not exist, for example if
                // the constructor failed before creating it.
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }
    }
}
