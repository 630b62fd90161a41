/*
 * Describes one menu entry and its children as a tree: each Menu holds a key, label, URL, group
 * flag and sequence, plus a SubMenus list of further Menu objects.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations;

namespace Symeza.Entities.Common
{
    [DataContract]
    public class Menu
    {
        #region Construtors

        public Menu()
        {
            // Starting SubMenus as an empty list lets code built on new Menu() add children
            // without a null check.
            this.SubMenus = new List<Menu>();
        }

        #endregion

        #region Public Properties

        [DataMember]
        [DataBaseColumnMap("menuID")]
        public int menuID { get; set; }


        [DataMember]
        [DataBaseColumnMap("MenuKey")]
        public string MenuKey { get; set; }


        [DataMember]
        [DataBaseColumnMap("Description")]
        public string Description { get; set; }

        [DataMember]
        [DataBaseColumnMap("parentMenuID")]
        public int parentMenuID { get; set; }
        
        [DataMember]
        [DataBaseColumnMap("Url")]
        public String Url { get; set; }

        [DataMember]
        [DataBaseColumnMap("IsGroup")]
        public bool IsGroup { get; set; }

        [DataMember]
        [DataBaseColumnMap("Sequence")]
        public string Sequence { get; set; }

        /// <summary>
        /// The only property here without a column map; it carries the child entries and is
        /// serialized with the rest.
        /// </summary>
        [DataMember]
        public List<Menu> SubMenus { get; set; }

        #endregion

    }
}
