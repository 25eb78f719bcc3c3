/*
 * Keeps a contact's email addresses in order; TryGetPreferredEmailAddress yields the first one
 * flagged preferred, or false and null when none is flagged.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace AltaZa.VCard
{
    public class VCardEmailAddressCollection : Collection<VCardEmailAddress>
    {
        public Boolean TryGetPreferredEmailAddress(out VCardEmailAddress emailAddress)
        {
            emailAddress = this.Where(email => email.IsPreferred).FirstOrDefault();
            return emailAddress != null;
        }
    }
}
