using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    /// <summary>
    /// Values start at 1, as in SelroLin.Model.Licenses.Enums.ProductType, which holds the same list.
    /// </summary>
    [DataContract]
    public enum eProductType
    {
        [EnumMember]
        Zentato4 = 1,
        [EnumMember]
        Zentato5 = 2,
        [EnumMember]
        Plugin = 3,
        [EnumMember]
        ZentatoSW = 4,
        [EnumMember]
        ZentatoExpress = 5,
        [EnumMember]
        ZentatoHome = 6,
        [EnumMember]
        Manager = 7,
        [EnumMember]
        Other = 8,
        [EnumMember]
        Library = 9,
        [EnumMember]
        Industry = 10,
        [EnumMember]
        Zentato6 = 11,
        [EnumMember]
        MakerConfiguration = 12
    }
}
