/*
 * Runs the install step: it copies prepared files into place with retries, ends running product
 * executables and their child process trees before files are replaced, and compares the downloaded
 * release revision with the local one. File access goes through IIOService, and paths come from
 * UpdateConfig or from folders relative to the running executable. Parent processes are looked up
 * with WMI Win32_Process queries through System.Management.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Serilog;
using SelroLin.Model.Commom.Entities;
using SelroLin.Application.Abstractions.Services;
using System.Diagnostics;
using System.Collections.Generic;
using System.Management;
using System;
using System.Threading;
using SelroLin.Application.Exceptions;
using SelroLin.Application.Exceptions.Errors;
using SelroLin.Model.Updates.Entities;
using SelroLin.Application.Resources;

namespace SelroLin.Application.Services
{
    public sealed class InstallationService : IInstallationService
    {
        private readonly UpdateConfig _updateConfig;
        private readonly IIOService _ioService;
        private const string PROGRAMBINFOLDER = "Program\\bin\\";
        private const string EXEEXTENSIONS = "*.exe";
        private const string TEMPPATH = "tempPath";
        private const string PROMOBVERSIONFILEPATH = "Program\\bin\\zentato.version";
        private const string PROMOBVERSIONFILE = "zentato.version";
        private const string RELEASEINFO = "ReleaseInfo";
        private const string VERSION = "Version";
        private const string REVISION = "Revision";
        private const string BUILD = "Build";
        private const string COMMIT = "Commit";

        private const string WIN32PROCESSHANDLE = "win32_process.handle='";
        private const string PARENTPROCESSID = "ParentProcessId";

        /// <summary>
        /// Never set to true in the shown code, so KillCurrentZentatoProcess always runs.
        /// </summary>
        private readonly bool _checkProcess = false;


        public InstallationService(UpdateConfig updateConfig, IIOService ioService)
        {
            _updateConfig = updateConfig;
            _ioService = ioService;
        }

        /// <summary>
        /// Calls CopyAllFiles while it returns false, storing installationData on the config after
        /// each call so the Copied flags persist. When attempts reaches 4 the counter goes back to
        /// 0 unless cancellation is requested. The loop therefore ends only on success,
        /// cancellation or an exception. Any exception, including the OperationCanceledException
        /// from CopyAllFiles, is logged and wrapped as ErrorCopyingFile.
        /// </summary>
        public void CopyUpdatedFiles(InstallationData installationData, CancellationTokenSource cancellationTokenSource)
        {
            try
            {
                bool copied = false;
                int attempts = 0;
                do
                {
                    if (cancellationTokenSource.IsCancellationRequested) break;

                    attempts++;
                    copied = _ioService.CopyAllFiles(installationData.Parameters, cancellationTokenSource);
                    _updateConfig.SetInstallationData(installationData);

                    if (attempts >= 4)
                    {
                        if (cancellationTokenSource.IsCancellationRequested) break;
                        attempts = 0;
                    }
                } while (!copied && attempts < 4);
            }            
            catch (Exception e)
            {
                Log.Error(e, "Error copying updated files");
                throw new CustomException<IOErrors>(IOErrors.ErrorCopyingFile,e);
            }
        }

        /// <summary>
        /// Lists every .exe under the product's Program\bin\, subfolders included, and drops the
        /// running process's own executable. It then kills the processes started from each
        /// remaining file. Without a config, the product root is taken as three levels above the
        /// base directory.
        /// </summary>
        public void KillCurrentZentatoProcess()
        {
            if (_checkProcess) return;

            DirectoryInfo productPath = new DirectoryInfo(Path.Combine(_updateConfig != null ? _updateConfig.InstalledProductPath.FullName : new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Parent.Parent.FullName, PROGRAMBINFOLDER));
            List<FileInfo> productExecutableFiles = productPath.GetFiles(EXEEXTENSIONS, SearchOption.AllDirectories).ToList();

            string updateProcessFileName = Process.GetCurrentProcess().MainModule.FileName;
            productExecutableFiles.RemoveAll(e => e.FullName.Equals(updateProcessFileName, StringComparison.OrdinalIgnoreCase));

            foreach (FileInfo exe in productExecutableFiles)
            {
                KillWaitZentato(exe.FullName);
            }
        }

        /// <summary>
        /// Returns true only if the downloaded Revision is strictly greater than the local one;
        /// Version and Build are not compared. Example: downloaded 12 against local 11 gives true,
        /// and 11 against 11 gives false. A missing file on either side gives false.
        /// </summary>
        public bool HasUpdateRevision()
        {
            if (string.IsNullOrEmpty(_updateConfig.ProductTempPath)) throw new ArgumentNullException(TEMPPATH, "The value cannot be null");

            string zentatoVersionFilePath = Path.Combine(_updateConfig.ProductTempPath, PROMOBVERSIONFILEPATH);
            ZentatoVersion zentatoVersion = GetZentatoVersion(zentatoVersionFilePath);

            if (zentatoVersion == null) return false;

            DirectoryInfo baseDirectory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            string zentatoVersionLocalFilePath = Path.Combine(baseDirectory.Parent.FullName, PROMOBVERSIONFILE);
            ZentatoVersion localZentatoVersion = GetZentatoVersion(zentatoVersionLocalFilePath);
            if (localZentatoVersion == null) return false;

            return zentatoVersion.Revision > localZentatoVersion.Revision;
        }

        /// <summary>
        /// Load&lt;XElement&gt; returns the root element, so ReleaseInfo must be its direct child.
        /// Version, Revision and Build are required integers, and Commit is optional. A missing
        /// element or attribute raises NullReferenceException and non-numeric text raises
        /// FormatException; both reach the caller.
        /// </summary>
        private ZentatoVersion GetZentatoVersion(string zentatoVersionFilePath)
        {
            if (string.IsNullOrEmpty(zentatoVersionFilePath)) return null;
            if (!File.Exists(zentatoVersionFilePath)) return null;

            XElement productZentatoVersion = _ioService.Load<XElement>(zentatoVersionFilePath).Element(RELEASEINFO);
            ZentatoVersion zentatoVersion = new ZentatoVersion(int.Parse(productZentatoVersion.Attribute(VERSION).Value), int.Parse(productZentatoVersion.Attribute(REVISION).Value), int.Parse(productZentatoVersion.Attribute(BUILD).Value));
            if (productZentatoVersion.Attribute(COMMIT) != null)
            {
                zentatoVersion.SetCommit(int.Parse(productZentatoVersion.Attribute(COMMIT).Value));
            }
            return zentatoVersion;
        }

        private void KillWaitZentato(string filePath)
        {
            List<Process> processes = GetProcess(filePath);
            KillWaitZentato(processes);
        }

        /// <summary>
        /// Matches on the full main-module path, ignoring case. Processes whose module cannot be
        /// read are skipped, so such a process is never killed here.
        /// </summary>
        private List<Process> GetProcess(string filePath)
        {
            List<Process> processes = new List<Process>();

            foreach (var p in Process.GetProcesses())
            {
                try
                {
                    if (p.MainModule != null && p.MainModule.FileName.Equals(filePath, StringComparison.OrdinalIgnoreCase))
                    {
                        processes.Add(p);
                    }
                }
                catch 
                {
                    //Algum processo do windows bloqueia a busca dos processos.
                }
            }

            return processes;
        }

        /// <summary>
        /// Each matched process's descendants come from a fresh process snapshot and are appended
        /// after it, so matched processes are killed before their descendants. WaitForExit has no
        /// timeout. The first failure is rethrown and stops the remaining kills.
        /// </summary>
        private void KillWaitZentato(List<Process> processes)
        {
            if (processes.Count == 0) return;

            List<Process> processesChildren = new List<Process>();
            foreach (Process p in processes)
            {
                processesChildren.AddRange(GetProcessChildren(Process.GetProcesses(), p));
            }

            processes.AddRange(processesChildren);

            foreach (Process p in processes)
            {
                try
                {
                    if (!p.HasExited)
                    {
                        p.Kill();
                        p.WaitForExit();
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Collects the whole subtree of every direct child except the updater itself. Each level
        /// of recursion queries WMI once for every process in plist.
        /// </summary>
        private List<Process> GetProcessChildren(Process[] plist, Process parent)
        {
            List<Process> children = new List<Process>();
            foreach (Process p in plist)
            {
                // A child whose module cannot be read is taken like any other.
                if (GetParentProcessId(p) == parent.Id && !string.Equals(GetModuleFileName(p), Process.GetCurrentProcess().MainModule.FileName, StringComparison.OrdinalIgnoreCase))
                {
                    GetProcessChildren(plist, p, children);
                }
            }

            return children;
        }

        private static string GetModuleFileName(Process process)
        {
            try
            {
                return process.MainModule.FileName;
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Any failed WMI lookup yields 0, which matches only a parent whose Id is 0.
        /// </summary>
        private int GetParentProcessId(Process process)
        {
            int parentPid = 0;
            try
            {
                ManagementObject mo = new ManagementObject(WIN32PROCESSHANDLE + process.Id.ToString() + "'");
                mo.Get();
                parentPid = Convert.ToInt32(mo[PARENTPROCESSID]);
            }
            catch
            {
                parentPid = 0;
            }

            return parentPid;
        }

        /// <summary>
        /// Post-order: descendants go into output before the process itself. Example: for A→B→C,
        /// output receives C, B, A.
        /// </summary>
        private void GetProcessChildren(Process[] plist, Process process, List<Process> output)
        {
            foreach(Process p in plist)
            {
                if (GetParentProcessId(p) == process.Id)
                {
                    GetProcessChildren(plist, p, output);
                }
            }
            output.Add(process);
        }
    }
}
