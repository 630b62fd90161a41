// Stand-in for Microsoft's VSA script engine (Microsoft.Vsa and Microsoft.VisualBasic.Vsa), which no
// registry serves: only the members that SymeZa.VSA (033) calls. VsaEngine compiles Visual Basic with
// the Roslyn compiler of the Microsoft.CodeAnalysis.VisualBasic package.
using System;
using System.Collections;
using System.Reflection;

namespace Microsoft.Vsa
{
    public enum VsaItemType
    {
        Reference,
        AppGlobal,
        Code
    }

    public enum VsaItemFlag
    {
        None,
        Module,
        Class
    }

    public class VsaException : Exception
    {
        public VsaException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The host's side: hands the engine the instances of the global items and hears the compile errors.
    /// </summary>
    public interface IVsaSite
    {
        object GetEventSourceInstance(string itemName, string eventSourceName);
        object GetGlobalInstance(string name);
        void Notify(string notify, object info);
        /// <summary>
        /// Returning false stops the report of the remaining errors.
        /// </summary>
        bool OnCompilerError(IVsaError error);
        void GetCompiledState(out byte[] pe, out byte[] debugInfo);
    }

    public interface IVsaError
    {
        /// <summary>
        /// The compiler's error number: 30451 for BC30451.
        /// </summary>
        int Number { get; }
        /// <summary>
        /// 0 for an error.
        /// </summary>
        int Severity { get; }
        /// <summary>
        /// Counted from 1, as StartColumn.
        /// </summary>
        int Line { get; }
        int StartColumn { get; }
        string Description { get; }
        string LineText { get; }
    }

    public interface IVsaItem
    {
        string Name { get; }
    }

    public interface IVsaCodeItem : IVsaItem
    {
        string SourceText { get; set; }
    }

    public interface IVsaReferenceItem : IVsaItem
    {
        /// <summary>
        /// A file path, or the file name of an assembly of the framework.
        /// </summary>
        string AssemblyName { get; set; }
    }

    public interface IVsaGlobalItem : IVsaItem
    {
        string TypeString { get; set; }
    }

    public interface IVsaItems : IEnumerable
    {
        /// <summary>
        /// Names are unique among the items of an engine, without regard to case.
        /// </summary>
        IVsaItem CreateItem(string name, VsaItemType itemType, VsaItemFlag itemFlag);
    }

    public interface IVsaEngine
    {
        IVsaSite Site { get; set; }
        IVsaItems Items { get; }
        Assembly Assembly { get; }
        bool IsCompiled { get; }
        bool IsDirty { get; }
        bool IsRunning { get; }
        bool Compile();
        void Run();
        void Reset();
        void RevokeCache();
        void SaveCompiledState(out byte[] pe, out byte[] debugInfo);
    }
}
