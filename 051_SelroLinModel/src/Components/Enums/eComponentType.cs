/*
 * Component kinds numbered 1 to 13 with no zero member; ComponentControl compares its stored type
 * strings against these names.
 */
namespace SelroLin.Model.Components.Enums

{
    public enum eComponentType

    {

        Program = 1,

        System = 2,

        Installer = 3,

        Plugin = 4,

        Library = 5,

        AuthRequiredLibrary = 6,

        InvisibleComponent = 7,

        Catalog = 8,

        Tool = 9,

        SystemCore = 10,

        External = 11,

        SystemType = 12,

        SystemProduct = 13

    }

}
