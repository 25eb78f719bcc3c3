/*
 * Ordered, indexable list of VCardPhoto objects with no added behaviour.
 */
using System.Collections.ObjectModel;

namespace AltaZa.VCard {
    public class VCardPhotoCollection : Collection<VCardPhoto> {
    }
}
