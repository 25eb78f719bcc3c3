/*
 * Attribute carrying a written name for a member, such as the profile type names; the name is set
 * once in the constructor.
 */
using System;

namespace AltaZa.VCard
{
    public class VCardVer3EncodedProfileTypeName : Attribute
    {
        public VCardVer3EncodedProfileTypeName(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
