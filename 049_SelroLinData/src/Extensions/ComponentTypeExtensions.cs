/*
 * Converts a component type response into its domain entity, carrying over only its EComponentType
 * value; a null response maps to null.
 */
using SelroLin.Model.Components.DTOs;
using SelroLin.Model.Components.Entities;

namespace SelroLin.Data.Extensions
{
    internal static class ComponentTypeExtensions
    {
        internal static ComponentType MapToEntity(this ComponentTypeGetResponse componentTypeGetResponse)
        {
            if (componentTypeGetResponse is null)
                return null!;

            return new ComponentType(componentTypeGetResponse.EComponentType);
        }
    }
}
