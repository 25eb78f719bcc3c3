namespace AltaZa.Util.Microsoft.Office
{
    /// <summary>
    /// Enumeration of Office versions by their major version number
    /// </summary>
    public enum OfficeVersion
    {
        /// <summary>
        /// Values are major version numbers. 13 has no member, so casting 13 yields an unnamed
        /// value.
        /// </summary>
        NotFound = 0,
        Office97 = 7,
        Office98 = 8,
        Office2000 = 9,
        Office2002 = 10,
        Office2003 = 11,
        Office2007 = 12,
        Office2010 = 14,
        Office2012 = 15
    }
}
