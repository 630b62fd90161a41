namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Component types, numbered as their ComponentTypeId; Program, Installer and Library keep the
    /// numbers that SelroLin.Model gives them.
    /// </summary>
    public enum eComponentType
    {
        Program = 1,
        Installer = 3,
        Library = 5,
        Zentato = 11,
        Executable = 12,
        Publisher = 13,
        Manager = 14,
        Connect = 15,
        SystemPlugin = 16,
        Language = 17,
        SetupLauncher = 18,
        UnRegistered = 19,
        LibraryPack = 20,
        LibraryPlugin = 21,
        LibraryTemplate = 22,
        Material = 23,
        Texture = 24,
        ComponentType_Configuration = 25,
        ComponentType_Configuration_Common = 26,
        ComponentType_Configuration_Library = 27,
        eCTMillsSystem = 28,
        eCTMillsSystemSqlite = 29,
        eCTPublication = 30,
        eCTPublicationSystem = 31
    }
}
