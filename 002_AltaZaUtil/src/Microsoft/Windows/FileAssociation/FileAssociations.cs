namespace AltaZa.Util.Microsoft.Windows.FileAssociation
{
    #region Enumerations

    /// <summary>
    /// Indicates whether to open using current user.
    /// </summary>
    public enum User
    {
        /// <summary>
        /// Open using the key of all users.
        /// </summary>
        [RegistryTopLevelKey("HKEY_LOCAL_MACHINE")]
        All,

        /// <summary>
        /// Open using the key for the current user only.
        /// </summary>
        [RegistryTopLevelKey("HKEY_CURRENT_USER")]
        CurrentUser
    }

    /// <summary>
    /// Values start at None = 0 in declaration order. A default PerceivedType is None, and
    /// inserting a member shifts every value after it.
    /// </summary>
    public enum PerceivedType
    {
        None,
        Image,
        Text,
        Audio,
        Video,
        Compressed,
        System,
    }
    #endregion
}
