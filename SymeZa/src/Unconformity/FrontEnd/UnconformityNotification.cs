namespace SymeZa.Unconformity.FrontEnd
{
	using SymeZa.Unconformity.UMB;

	public class UnconformityNotification
	{
		/// <summary>
		/// Mostra a nao-conformidade numa janela modal.
		/// </summary>
		public void ShowUnconformity(AbstractUnconformity unconformity)
		{
			using (UnconformityMessageBox caixa = new UnconformityMessageBox(unconformity))
			{
				caixa.ShowDialog();
			}
		}
	}
}
