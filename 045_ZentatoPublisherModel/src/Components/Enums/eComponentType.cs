/*
 * Component kinds start at 1, so Program is 1 and each later member counts up to SystemCore at 10.
 */
namespace Zentato.Publisher.Model.Components.Enums
{
    public enum eComponentType
    {
        Program = 1,

        System,

        Installer,

        Plugin,

        Library,

        AuthRequiredLibrary,

        InvisibleComponent,

        Catalog,

        Tool,

        SystemCore
    }
}
