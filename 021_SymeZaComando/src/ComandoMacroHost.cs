/*
 * Single shared host that collects macro commands, generates one VB class from them and runs its
 * functions through a VSAHost. Macros are grouped by IdentificadorGeral, and all macros in a group
 * share one generated function name. Adding a new group marks the script for rebuilding, and the
 * VSAHost property rebuilds it lazily from all groups. Before each run, the runtime's registered
 * objects are compared with a snapshot to decide whether bindings must be resolved again. Run
 * errors are shown in an error dialog, and the run returns false.
 */
using System;
using System.Collections;
using SymeZa.VSA;
using SymeZa.Utilitarios;
namespace SymeZa.Comando
{
  public class ComandoMacroHost
  {
	private static ComandoMacroHost m_comandoMacroHost = null;
	private ComandoMacroHost()
	{
	}

	/// <summary>
	/// Creates the instance on the first call and registers it in the VSA runtime's objects under
	/// the name "ComandoMacroHost".
	/// </summary>
	public static ComandoMacroHost GetComandoMacroHost()
	{
	  if (m_comandoMacroHost == null)
	  {
		m_comandoMacroHost = new ComandoMacroHost();
		VSARuntime.GetRuntime().SetarObjetoComInstancia("ComandoMacroHost", m_comandoMacroHost);
	  }

	  return m_comandoMacroHost;
	}

	/// <summary>
	/// Keyed by IdentificadorGeral; each value is a ComandoAbstratoColecao whose first macro
	/// supplies the function name and the body used for code generation.
	/// </summary>
	private Hashtable m_comandos = null;
	private Hashtable Comandos
	{
	  get
	  {
		if (m_comandos == null)
		{
		  m_comandos = new Hashtable();
		}

		return m_comandos;
	  }
	}
	/// <summary>
	/// Snapshot mapping each runtime object Id to its instance, taken when bindings were last
	/// resolved.
	/// </summary>
	private Hashtable objetos = new Hashtable();
	/// <summary>
	/// Starts as true, so the first VSAHost access builds the script.
	/// </summary>
	private bool m_precisaReiniciarVSAHost = true;

	public bool PrecisaReiniciarVSAHost
	{
	  get { return m_precisaReiniciarVSAHost; }
	  set { m_precisaReiniciarVSAHost = value; }
	}

	public void RegistrarComandoMacro(ComandoMacroCodon comandoMacro)
	{
	  if (comandoMacro == null)
	  {
		return;
	  }

	  // The label comes from the group count before any new group is added, so with 2 groups a new
	  // one gets F_2. Groups are never removed here, so labels stay unique.
	  string labelFuncao = "F_" + Comandos.Count.ToString();
	  if (Comandos[comandoMacro.IdentificadorGeral] == null)
	  {
		Comandos[comandoMacro.IdentificadorGeral] = new ComandoAbstratoColecao();
		// Only a new group changes the generated code, because generation reads just each group's
		// first macro.
		PrecisaReiniciarVSAHost = true;
	  }

	  ComandoAbstratoColecao lista = (Comandos[comandoMacro.IdentificadorGeral] as ComandoAbstratoColecao);
	  if (lista.Count > 0)
	  {
		// An existing group reuses its first member's name, so every macro with the same
		// IdentificadorGeral calls the same generated function.
		labelFuncao = ((lista[0]) as ComandoMacroCodon).NomeFuncaoHost;
	  }

	  if (lista.Contem(comandoMacro))
	  {
		return;
	  }

	  lista.Adicionar(comandoMacro);
	  comandoMacro.NomeFuncaoHost = labelFuncao;
	}

	private void ExecutarComandoMacro_ReverBindings()
	{
	  // This first VSAHost access may rebuild the script and clear the snapshot. The count check
	  // below then differs, which forces a resolve unless the runtime holds no objects.
	  VSAHost.DeveResolverBindings = false;
	  VSARuntime runtime = VSARuntime.GetRuntime();
	  if (objetos.Count != runtime.Objetos.Count)
	  {
		VSAHost.DeveResolverBindings = true;
	  }
	  else
	  {
		foreach (SymeZa.VSA.Objetos.ObjetoAbstrato obj in runtime.Objetos.Values)
		{
		  // Collection instances force re-resolution on every run, even when the recorded instance
		  // is unchanged.
		  if ((obj.Instancia is System.Collections.ArrayList) || (obj.Instancia is System.Collections.Hashtable) || (obj.Instancia is System.Collections.CollectionBase) || (obj.Instancia is System.Collections.DictionaryBase) || (obj.Instancia != objetos[obj.Id]))
		  {
			VSAHost.DeveResolverBindings = true;
			break;
		  }
		}
	  }

	  if (VSAHost.DeveResolverBindings)
	  {
		objetos.Clear();
		foreach (SymeZa.VSA.Objetos.ObjetoAbstrato obj in runtime.Objetos.Values)
		{
		  objetos.Add(obj.Id, obj.Instancia);
		}
	  }
	}

	public object ExecutarFuncao(string nomeFuncao)
	{
	  try
	  {
		// Runs a generated function by name without registering any macro.
		ExecutarComandoMacro_ReverBindings();
		return VSAHost.Executar(nomeFuncao);
	  }
	  catch (Exception ex)
	  {
		new DialogoErro("Executando Macro " + nomeFuncao, null, null, ex).Show();
		return false;
	  }
	}

	public object ExecutarComandoMacro(ComandoMacroCodon comandoMacro)
	{
	  if (comandoMacro == null)
	  {
		return null;
	  }

	  // Registering first means a macro from a new group triggers a rebuild before the run.
	  RegistrarComandoMacro(comandoMacro);
	  object result;
	  try
	  {
		ExecutarComandoMacro_ReverBindings();

		// Records when the run happened and whether bindings were reset.
		MonentoUltimaExecucao = DateTime.Now.ToString() + " - Resetou bindings = " + VSAHost.DeveResolverBindings;
		result = VSAHost.Executar(comandoMacro.NomeFuncaoHost);
	  }
	  catch (Exception ex)
	  {
		new DialogoErro("Executando Macro " + comandoMacro.Macro, null, null, ex).Show();
		result = false;
	  }
	  return result;
	}
	private string m_momentoUltimaExecucao;

	public string MonentoUltimaExecucao
	{
	  get { return m_momentoUltimaExecucao; }
	  set { m_momentoUltimaExecucao = value; }
	}
	private VSAHost m_vsaHost;

	/// <summary>
	/// Every read checks the rebuild flag first, so callers always get a script that includes every
	/// registered group.
	/// </summary>
	public VSAHost VSAHost
	{
	  get
	  {
		VerificarVSAHost();
		return m_vsaHost;
	  }
	}

	private void VerificarVSAHost()
	{
	  if (!PrecisaReiniciarVSAHost)
	  {
		return;
	  }

	  VSAHostFactory factory = new VSAHostFactory(VSARuntime.GetRuntime());
	  string codigo = GerarCodigoVB();
	  m_vsaHost = factory.FabricarScript(codigo);
	  // A new host has never resolved its bindings: forgetting the snapshot makes the next run do it.
	  objetos.Clear();
	  // The flag is cleared only after the script is built, so if FabricarScript throws, the build
	  // is tried again on the next access.
	  PrecisaReiniciarVSAHost = false;
	}

	/// <summary>
	/// Wraps one member per group inside Class Script, after VB option and import lines. Member
	/// order follows Hashtable enumeration, which is not defined.
	/// </summary>
	private string GerarCodigoVB()
	{
	  string codigo = "Option Strict Off \nOption Explicit Off\n\nImports System \nImports System.Windows.Forms \n\nClass Script\n";

	  foreach (ComandoAbstratoColecao comandos in Comandos.Values)
	  {
		codigo += GerarCodigoFuncaoVB((comandos[0]) as ComandoMacroCodon);
	  }

	  codigo += "End Class";

	  return codigo;
	}

	public void CopiarCodigoParaClipBoard()
	{
	  // Passing true asks for the copied text to stay on the clipboard after the application
	  // exits.
	  System.Windows.Forms.Clipboard.SetDataObject(GerarCodigoVB(), true);
	}

	private string GerarCodigoFuncaoVB(ComandoMacroCodon comando)
	{
	  // A leading "=" makes a Function that returns the expression; any other macro text becomes a
	  // Sub body.
	  if (comando.Macro.StartsWith("="))
	  {
		return GerarCodigoFuncaoVB_Function(comando);
	  }
	  else
	  {
		return GerarCodigoFuncaoVB_Sub(comando);
	  }
	}

	private string GerarCodigoFuncaoVB_Function(ComandoMacroCodon comando)
	{
	  // Example: Macro "=x+1" with PreRequisito "a;b" yields "Function F_0() As Object", a line
	  // "If (a) Then If (b) Then return x+1", and "End Function".
	  return "Function " + comando.NomeFuncaoHost + "() As Object\n" + IfInlinePreRequisito(comando.PreRequisito) + "return " + comando.Macro.Substring(1) + "\nEnd Function\n";
	}

	private string IfInlinePreRequisito(string prerequisito)
	{
	  // Empty pieces are skipped, so "" or "a;;b" work. Each condition becomes a single-line If
	  // prefix that guards the statement that follows.
	  string[] prerequisitos = prerequisito.Split(';');
	  string preRequisito = "";
	  for (int i = 0; i < prerequisitos.Length; ++i)
	  {
		if (!prerequisitos[i].Equals(""))
		{
		  preRequisito += "If (" + prerequisitos[i] + ") Then ";
		}
	  }
	  return preRequisito;
	}

	/// <summary>
	/// Emits one End If line per non-empty condition, and adds return Nothing only when requested
	/// and at least one condition exists.
	/// </summary>
	private string EndIfPreRequisito(string prerequisito, bool colocarReturnNothing)
	{
	  string[] prerequisitos = prerequisito.Split(';');
	  string preRequisito = "";
	  for (int i = 0; i < prerequisitos.Length; ++i)
	  {
		if (!prerequisitos[i].Equals(""))
		{
		  preRequisito += "End If\n";
		}
	  }

	  if (!preRequisito.Equals(""))
	  {
		if (colocarReturnNothing)
		{
		  preRequisito += "return Nothing \n";
		}
	  }
	  return preRequisito;
	}

	private string GerarCodigoFuncaoVB_Sub(ComandoMacroCodon comando)
	{
	  // The macro text is inserted unchanged, with the inline If prefixes placed before its first
	  // line.
	  return "Sub " + comando.NomeFuncaoHost + "()\n" + IfInlinePreRequisito(comando.PreRequisito) + comando.Macro + "\nEnd Sub\n";
	}
  }
}
