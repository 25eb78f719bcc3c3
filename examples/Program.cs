using System;
using System.IO;
using System.Linq;
using AltaZa.Util;
using AltaZa.VCard;

/// <summary>
/// One short example per library part, chosen by the first argument.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        switch (args.Length > 0 ? args[0] : string.Empty)
        {
            case "util": Util(args[1]); return 0;
            case "enum": Enum(args[1]); return 0;
            case "vcard": VCard(args[1]); return 0;
            default:
                Console.Error.WriteLine("usage: Examples.exe util <number 0-99999> | enum <flags int> | vcard <file.vcf>");
                return 2;
        }
    }

    // 002: packed BCD, hex and byte-order conversions of a number.
    private static void Util(string number)
    {
        var value = UInt32.Parse(number);
        var bcd = FormatConversion.Numeric2PackedBcd(value);
        Console.WriteLine("packed BCD (big endian): " + BitConverter.ToString(bcd));
        Console.WriteLine("back to number: " + FormatConversion.PackedBcd2Numeric(bcd));
        var little = EndianAwareBitConverter.ToByte(value, Endian.Little);
        Console.WriteLine("little endian bytes: " + BitConverter.ToString(little));
        Console.WriteLine("read back as little endian: " + EndianAwareBitConverter.ToUInt32(little, Endian.Little));
    }

    // 003: the flags of AttributeTargets that a number holds.
    private static void Enum(string flags)
    {
        var member = (AttributeTargets)Int32.Parse(flags);
        Console.WriteLine("members matching " + flags + ": " + string.Join(", ", EnumUtil.GetEnumMember(member)));
        Console.WriteLine("single flags set: " + string.Join(", ", EnumUtil.GetEnumMemberStrict(member)));
    }

    // 004: reads every card of a file, prints it, and writes it back.
    private static void VCard(string path)
    {
        using (var reader = new StreamReader(path))
        {
            foreach (var contact in new VCardVer3Reader(reader).Read().ToList())
            {
                Console.WriteLine("{0} ({1}, {2}): {3} phone(s), {4} e-mail(s), born {5}",
                    contact.FormattedName, contact.FamilyName, contact.GivenName, contact.Phones.Count,
                    contact.EmailAddresses.Count, contact.BirthDate == null ? "?" : contact.BirthDate.DateTime.ToShortDateString());
                new VCardVer3Writer(Console.Out).Write(contact);
            }
        }
    }
}
