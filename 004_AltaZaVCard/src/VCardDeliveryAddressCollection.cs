/*
 * Keeps a contact's delivery addresses in order and finds the first one flagged preferred,
 * returning false with a null address if none is flagged.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace AltaZa.VCard
{
    public class VCardDeliveryAddressCollection : Collection<VCardDeliveryAddress>
    {
        public Boolean TryGetPreferredDeliveryAddress(out VCardDeliveryAddress address)
        {
            address = this.Where(p => p.IsPreferred).FirstOrDefault();
            return address != null;
        }
    }
}
