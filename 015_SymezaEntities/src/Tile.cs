/*
 * Data contract for a tile with a name, a title, a link and an AJAX call URL, each read from a
 * capitalized column of the same name.
 */
#region Using Directives

using System.Runtime.Serialization;

using Symeza.DataAccess.DataAnnotations.Attributes;

#endregion Using Directives

namespace Symeza.Entities
{
	[DataContract]
	public class Tile
	{
		#region Properties

		[DataMember]
		[DataBaseColumnMap("TileID")]
		public int TileID { get; set; }
		
		[DataMember]
		[DataBaseColumnMap("Name")]
		public string Name { get; set; }
		
		[DataMember]
		[DataBaseColumnMap("Title")]
		public string Title { get; set; }
		
		/// <summary>
		/// Link and AjaxCallUrl are plain strings; nothing here checks their form.
		/// </summary>
		[DataMember]
		[DataBaseColumnMap("Link")]
		public string Link { get; set; }
		
		[DataMember]
		[DataBaseColumnMap("AjaxCallUrl")]
		public string AjaxCallUrl { get; set; }
		
		#endregion Properties
	}
}
