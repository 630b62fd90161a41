using System;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MelreNia
{
  /// <summary>
  /// Classe para realizar a internacionalização.
  /// </summary>
  public class Tradutor
  {
    public const string c_pastaPadrao = "./"; //Pasta padrão dos arquivos de resources.
    private const string c_arquivoConfiguracaoIdioma = @"Languages\Languages.languages"; //Caminho do arquivo com as configurações do idioma.
    public const string c_arquivoTraducao = "melrenia.resources"; //Nome do arquivo com as mensagens traduzidas. 
    private static Tradutor m_tradutor;
    private Dictionary<string, string> m_mensagens;
    private string m_cultura = string.Empty;

    private Tradutor()
    {
    }

    /// <summary>
    /// Retorna instancia da classe.
    /// </summary>
    /// <returns>Instancia da classe.</returns>
    public static Tradutor GetTradutor()
    {
      if (m_tradutor == null)
      {
        m_tradutor = new Tradutor();
      }
      return m_tradutor;
    }

    /// <summary>
    /// Retorna/Seta a cultura das traduções.
    /// </summary>
    public string Cultura
    {
      get 
      {
        return m_cultura;
      }
      set 
      {
        m_cultura = value;
      }
    }

    /// <summary>
    /// Busca traduções padrão.
    /// </summary>
    private string BuscaTraducaoPadrao()
    {
      return string.Empty;
    }

    /// <summary>
    /// Retorna o caminho do arquivo .resources.
    /// </summary>
    /// <returns></returns>
    private string ObterArquivoResource()
    {
      // With no culture set, it comes from the CURRENT attribute of the LANGUAGES root in the
      // languages file under PastaLocal, and otherwise from the OS UI culture. The result is
      // stored in Cultura, so this lookup runs only once.
      if (string.IsNullOrEmpty(Cultura))
      {
        //Troca o idioma caso exista algo no arquivo de configurações.
        string file = Path.Combine(InformacoesZentato.GetInformacoes().PastaLocal, c_arquivoConfiguracaoIdioma);
        if (File.Exists(file))
        {
          XmlDocument xmlDoc = new XmlDocument();
          xmlDoc.Load(file);
          XmlNodeList xmlNode = xmlDoc.SelectNodes("LANGUAGES");
          foreach (XmlNode node in xmlNode)
          {
            try
            {
              Cultura = node.Attributes["CURRENT"].Value;
            }
            catch
            {
            }
          }

          //Caso o arquivo de configurações não continha uma cultura valida. Obtem a cultura atual do sistema operacional.
          if (string.IsNullOrEmpty(Cultura))
          {
            Cultura = CultureInfo.CurrentUICulture.Name;
          }
        }
        else
        {
          Cultura = CultureInfo.CurrentUICulture.Name;
        }
      }
      
      string path = null;
      string curDir = Application.StartupPath;
      {
        if (!string.IsNullOrEmpty(Cultura))
        {
          // Parts are tried from last to first. For pt-BR this looks for BR.melrenia.resources,
          // then pt.melrenia.resources, each in the startup folder before pu_resources.
          string[] split = Cultura.Split('-');

          // Sempre usará o último da lista, que é o país e não a linguagem.
          for (int i = split.Length - 1; i >= 0; i--)
          {
            path = Path.GetFullPath(Path.Combine(Path.GetFullPath(curDir), c_pastaPadrao));
            path = Path.Combine(path, split[i] + "." + c_arquivoTraducao);
            
            // Tenta usar o arquivo de recursos segundo o esquema definido para as versões mais recentes.
            if (File.Exists(path))
            {
              return path;
            }

            // Tenta usar o arquivo de recursos segundo o esquema usado nas versões mais antigas.
            path = Path.GetFullPath(Path.Combine(Path.GetFullPath(curDir), "pu_resources"));
            path = Path.Combine(path, split[i] + "." + c_arquivoTraducao);

            // Caso exista, usa o atual.
            if (File.Exists(path))
            {
              return path;
            }
          }          
        }

        // Usa o idiona em inglês.
        path = Path.GetFullPath(Path.Combine(Path.GetFullPath(curDir), c_pastaPadrao));
        // If no culture part matched, this falls back to melrenia.resources without a prefix in
        // the same two folders. The result is null when none exists.
        path = Path.Combine(path, c_arquivoTraducao);

        // Tenta usar o arquivo de recursos segundo o esquema definido para as versões mais recentes.
        if (File.Exists(path))
        {
          return path;
        }

        // Tenta usar o arquivo de recursos segundo o esquema usado nas versões mais antigas.
        path = Path.GetFullPath(Path.Combine(Path.GetFullPath(curDir), "pu_resources"));
        path = Path.Combine(path, c_arquivoTraducao);

        // Caso exista, usa o atual.
        if (File.Exists(path))
        {
          return path;
        }

        return null;
      }
    }

    /// <summary>
    /// Carrega traduções
    /// </summary>
    public void Carregar()
    {
      // Messages are replaced on every call. When no file is found the dictionary stays empty and
      // FileNotFoundException is thrown, so Traduzir returns keys unchanged.
      m_mensagens = new Dictionary<string, string>();
      
      string file = ObterArquivoResource();
      if (!string.IsNullOrEmpty(file))
      {
        ResourceReader reader = new ResourceReader(file);

        IDictionaryEnumerator resource = reader.GetEnumerator();
        while (resource.MoveNext())
        {
          m_mensagens.Add(resource.Key.ToString(), resource.Value.ToString());
        }

        reader.Close();
        return;
      }

      throw new FileNotFoundException("Não foi encontrado arquivo de tradução para o SelroLin", Path.Combine(c_pastaPadrao, c_arquivoTraducao));
    }

    /// <summary>
    /// Descarrega as mensagens
    /// </summary>
    public void Descarregar()
    {
      // Requires Carregar to have run first, since m_mensagens is null before that.
      m_mensagens.Clear();
      m_mensagens = null;
    }

    /// <summary>
    /// Traduz uma chave.
    /// </summary>
    /// <param name="chave"></param>
    /// <returns></returns>
    public string Traduzir(string chave)
    {
      // Before loading, after Descarregar, or for an unknown key, the key itself is returned.
      if (m_mensagens != null && m_mensagens.Count > 0)
      {
        if (m_mensagens.ContainsKey(chave))
        {
          return m_mensagens[chave];
        }
        return chave;
      }
      else
      {
        return chave;
      }
    }
  }
}
