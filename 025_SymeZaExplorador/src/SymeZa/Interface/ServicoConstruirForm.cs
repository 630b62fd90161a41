using System;
using System.Windows.Forms;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;

namespace SymeZa.Interface.Servicos
{
	/// <summary>
	/// Builds the window of an extension: an instance of the form's type (with the arguments
	/// given, none for null), owner of every codon below the extension's own, so that the commands
	/// of its menus act on it. Null when the type is no form.
	/// </summary>
	public class ServicoConstruirForm
	{
		public Form ConstruirForm(Extensao extensao, Type tipoForm, object[] argumentos)
		{
			Form form = Activator.CreateInstance(tipoForm, argumentos) as Form;
			if (form == null)
			{
				return null;
			}
			ICodon codon = GestorAddIns.GetGestorAddIns().CarregarCodon(extensao);
			if (codon != null)
			{
				SetarOwner(codon.Filhos, form);
			}
			return form;
		}

		private void SetarOwner(CodonColecao codons, Form form)
		{
			if (codons == null)
			{
				return;
			}
			foreach (ICodon codon in codons)
			{
				CodonAbstrato codonAbstrato = codon as CodonAbstrato;
				if (codonAbstrato != null)
				{
					codonAbstrato.Owner = form;
				}
				SetarOwner(codon.Filhos, form);
			}
		}
	}
}
