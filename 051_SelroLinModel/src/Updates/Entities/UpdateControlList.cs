/*
 * XML root for an update control list, which writes components as Component elements inside a
 * ComponentControl element.
 */
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Components.Enums;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SelroLin.Model.Updates.Entities
{
    public class UpdateControlList
    {
        [XmlArray("ComponentControl")]
        [XmlArrayItem("Component", typeof(ComponentControl))]
        public List<ComponentControl> ComponentControl { get; set; }

        public UpdateControlList() { }

    }
}
