/*
 * XML-serializable holder for ComponentControl entries, written as a ComponentControl element with
 * one Component child per entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SelroLin.Components
{
    public class UpdateControlList
    {
        private List<ComponentControl> _componentControl;

        [XmlArrayItem("Component", typeof(ComponentControl))]
        [XmlArray("ComponentControl")]
        public List<ComponentControl> ComponentControl
        {
            get
            {
                return this._componentControl;
            }
            set
            {
                this._componentControl = value;
            }
        }
    }
}
