/*
 * Holds a contact's websites and returns the first one marked preferred, or false with null when
 * none is.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace AltaZa.VCard
{
    public class VCardWebsiteCollection : Collection<VCardWebsite>
    {
        public bool TryGetPreferredWebsite(out VCardWebsite website)
        {
            website = this.Where(p => p.IsPreferred).FirstOrDefault();
            return website != null;
        }        
    }
}
