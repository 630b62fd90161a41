/*
 * Holds one eComponentType; if unset it is 0, which names no member.
 */
using SelroLin.Model.Components.Enums;







namespace SelroLin.Model.Components.DTOs

{
    public class ComponentTypeGetResponse

    {

        public eComponentType EComponentType { get; set; }

    }

}
