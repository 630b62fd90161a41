/*
 * Wraps one eComponentType converted from a nullable argument; the argument must have a value,
 * because Enum.ToObject throws on null.
 */
using SelroLin.Model.Components.Enums;

using System;






namespace SelroLin.Model.Components.Entities

{
    public class ComponentType

    {

        public eComponentType EComponentType { get; private set; }

        public ComponentType(eComponentType? eComponentType)

        {

            this.EComponentType = (eComponentType)Enum.ToObject(typeof(eComponentType), eComponentType);

        }

    }

}
