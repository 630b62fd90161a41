/*
 * Holds descriptive fields read from a repository and builds a display name and a local folder
 * name from them. Each string property turns null into an empty string on first read, so FullName
 * and GetLocalFolder never see null. GetLocalFolder builds on FullName and, when asked, appends
 * System in parentheses.
 */
using System.Text;
using System;

namespace Symeza.RepositoryReader
{
  public class ZentatoInfo
  {
    private const string SEPARATOR = " ";
    private const string LOCAL_FOLDER_SYSTEM_PREFIX = " (";
    private const string LOCAL_FOLDER_SYSTEM_SUFIX = ")";

    private string m_programName;
    private string m_distribution;
    private string m_system;
    private string m_systemName;
    private string m_subSystem;
    private string m_subSystemName;
    /// <summary>
    /// False unless set; GetLocalFolder appends System only when it is true.
    /// </summary>
    private bool m_concatSystemInLocalFolder;

    public string ProgramName
    {
      get
      {
        if (m_programName == null)
        {
          m_programName = string.Empty;
        }

        return m_programName;
      }
      set { m_programName = value; }
    }

    public string Distribution
    {
      get
      {
        if (m_distribution == null)
        {
          m_distribution = string.Empty;
        }

        return m_distribution;

      }
      set { m_distribution = value; }
    }

    public string System
    {
      get
      {
        if (m_system == null)
        {
          m_system = string.Empty;
        }

        return m_system;

      }
      set { m_system = value; }
    }

    public string SystemName
    {
      get
      {
        if (m_systemName == null)
        {
          m_systemName = string.Empty;
        }

        return m_systemName;

      }
      set { m_systemName = value; }
    }

    public string SubSystem
    {
      get
      {
        if (m_subSystem == null)
        {
          m_subSystem = string.Empty;
        }

        return m_subSystem;
      }
      set { m_subSystem = value; }
    }

    public string SubSystemName
    {
      get
      {
        if (m_subSystemName == null)
        {
          m_subSystemName = string.Empty;
        }

        return m_subSystemName;

      }
      set { m_subSystemName = value; }
    }

    public bool ConcatSystemInLocalFolder
    {
      get { return m_concatSystemInLocalFolder; }
      set { m_concatSystemInLocalFolder = value; }
    }


    public string FullName
    {
      get
      {
        StringBuilder name = new StringBuilder();

        name.Append(ProgramName);
        name.Append(ZentatoInfo.SEPARATOR);
        name.Append(Distribution);

        // SystemName is left out when it equals Distribution by a case-sensitive comparison; for
        // example, ProgramName "Prog" with Distribution and SystemName both "Basic" gives "Prog
        // Basic".
        if (string.Compare(Distribution, SystemName, false) != 0)
        {
          name.Append(ZentatoInfo.SEPARATOR);
          name.Append(SystemName);
        }

        // SubSystemName is added only when it is non-empty and differs from SystemName ignoring
        // case, unlike the case-sensitive test above.
        if (SubSystemName != string.Empty && string.Compare(SystemName, SubSystemName, true) != 0)
        {
          name.Append(ZentatoInfo.SEPARATOR);
          name.Append(SubSystemName);
        }

        string fullName = name.ToString();
        // For a Premium distribution every " Premium" is removed from the joined name, including
        // the Distribution word itself; "Prog Premium Sales" becomes "Prog Sales".
        if (string.Equals(Distribution, "Premium", StringComparison.OrdinalIgnoreCase))
        {
          fullName = fullName.Replace(" Premium", "");
        }

        return fullName; 
      }
    }

    public ZentatoInfo()
    {
      m_concatSystemInLocalFolder = false;
    }

    public string GetLocalFolder()
    {
      if (!ConcatSystemInLocalFolder)
      {
        return FullName;
      }

      // With FullName "Prog Sales" and System "7" this gives "Prog Sales (7)".
      return FullName + LOCAL_FOLDER_SYSTEM_PREFIX + System + LOCAL_FOLDER_SYSTEM_SUFIX;
    }
 
  }
}
