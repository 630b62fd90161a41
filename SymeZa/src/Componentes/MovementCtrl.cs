namespace SymeZa.Componentes
{
	using System.Windows.Forms;

	public class MovementCtrl
	{
		/// <summary>
		/// Draws a tool strip without its border.
		/// </summary>
		public class NoToolStripRenderer : ToolStripSystemRenderer
		{
			protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
			{
			}
		}
	}
}
