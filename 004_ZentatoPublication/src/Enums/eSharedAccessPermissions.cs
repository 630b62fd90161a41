namespace Zentato.Publication.Enums
{
    /// <summary>
    /// Represents the avaible shared access signature permissions.
    /// </summary>
    enum eSharedAccessPermissions
    {
        /// <summary>
        /// Internal enum with implicit values; reordering changes the underlying numbers.
        /// </summary>
        Write,
        Read,
        Add
    }
}
