/*
 * Holds delivery labels and finds the first one marked preferred.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace AltaZa.VCard
{
    public class VCardDeliveryLabelCollection : Collection<VCardDeliveryLabel>
    {
        public bool TryGetPreferredDeliveryLabel(out VCardDeliveryLabel label)
        {
            // Takes the first preferred label in index order; with none, including an empty
            // collection, label is null and the result false.
            label = this.Where(p => p.IsPreferred)
                .FirstOrDefault();

            return label != null;
        }
    }
}
