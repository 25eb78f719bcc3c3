/*
 * Lets a plain string be added as a note by wrapping it in a new VCardNote.
 */
using System.Collections.ObjectModel;

namespace AltaZa.VCard
{
    public class VCardNoteCollection : Collection<VCardNote>
    {
        public void Add(string note)
        {
            Add(new VCardNote { Note = note });
        }
    }
}
