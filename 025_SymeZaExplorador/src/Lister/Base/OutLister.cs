/*
 * Lister that accepts any value. It stores the given options, opens an output block, sends the
 * value itself as data, passes the value to the child lister and then closes the block, so the
 * child's output nests inside that block.
 */
namespace SymeZa.Explorador.Lister.Base
{
	public class OutLister : AbstractSimpleLister
	{
		private ListerGeneralOptions m_generalOptions;
		
		public OutLister()
		{
		}
		
		public override ListerGeneralOptions GeneralOptions {
			get { return m_generalOptions; }
			set { m_generalOptions = value; }
		}
		
		public override bool CanDoList(object value)
		{
			return true;
		}
		
		public override void DoList(object value, IListerOut listerOut, ListerGeneralOptions options)
		{
			GeneralOptions = options;
			listerOut.BeginBlock();			
			listerOut.SendData(value);
			
			CallChildLister(value, listerOut, options);
			
			listerOut.EndBlock();
		}
		
		public override void FlushData()
		{
			// NÃ£o possui.
		}
	}
}
