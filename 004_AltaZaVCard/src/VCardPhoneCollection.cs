/*
 * Holds phone entries and returns the first one marked preferred, or false with a null phone when
 * none is.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace AltaZa.VCard
{
    public class VCardPhoneCollection : Collection<VCardPhone>
    {
        public bool TryGetPreferredPhone(out VCardPhone phone)
        {
            phone = this.Where(p => p.IsPreferred)
                .FirstOrDefault();

            return phone != null;
        }
    }
}
