/*
 * Tests EnumUtil on a flags enum: listing all members, listing the members contained in a value,
 * listing only the single-bit members, and counting set bits.
 */
using System;
using System.Linq;
using AltaZa.Util;
using Xunit;

namespace Security.Tests
{
    public class EnumUtilTests
    {
        [Flags]
        private enum Flags { None = 0, A = 1, B = 2, AB = 3, C = 4 }

        [Fact]
        public void SelectsMatchingAndSingleFlagMembers()
        {
            Assert.Equal(new[] { Flags.None, Flags.A, Flags.B, Flags.AB, Flags.C }, EnumUtil.GetEnumMembers<Flags>().ToArray());
            // None and AB itself count as contained in AB, but C does not.
            Assert.Equal(new[] { Flags.None, Flags.A, Flags.B, Flags.AB }, EnumUtil.GetEnumMember(Flags.AB).ToArray());
            Assert.Equal(new[] { Flags.A, Flags.B }, EnumUtil.GetEnumMemberStrict(Flags.AB).ToArray());
            Assert.Equal(32, EnumUtil.CountBits(-1));
        }
    }
}
