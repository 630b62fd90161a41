/*
 * Keeps one shared manager of dynamic libraries. Initialize reads a folder path from the VSA
 * runtime and builds the full library collection from it. It then picks the active set: when
 * editing is locked, the activator filters the libraries using the serial number and proxy;
 * otherwise every loaded library becomes active. AddLibrary adds one library file to both
 * collections, but only while editing is unlocked.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Activator = Symeza.DynamicLibraries.Activation.LibraryActivator;
using LibraryFactory = Symeza.DynamicLibraries.Factories.LibraryFactory;
using Symeza.DynamicLibraries.Exceptions;
using Symeza.DynamicLibraries.Factories;
using SymeZa.Notification;
using SymeZa.Globalizacao;
using SymeZa.Registro;
using SymeZa.VSA;
using SymeZa.Unconformity;
using Symeza.DynamicLibraries.Unconformity;

namespace Symeza.DynamicLibraries
{
    public class LibraryManager
    {
        private const string DynamicLibrariesFolder = "DynamicLibrariesFolder";

        private static LibraryManager _instance;
        private LibraryCollection _activeLibraries;

        private LibraryManager() { }

        /// <summary>
        /// Returns the shared instance and creates it on the first call. The private constructor
        /// makes this the only way to get one.
        /// </summary>
        public static LibraryManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new LibraryManager();
            }
            return _instance;
        }
        
        /// <summary>
        /// Holds all loaded libraries. It stays null until Initialize succeeds or AddLibrary first
        /// runs.
        /// </summary>
        private LibraryCollection Libraries { get; set; }
        
        /// <summary>
        /// Never returns null: an empty collection is created on first read, so AddLibrary can add
        /// to it even if Initialize never ran.
        /// </summary>
        public LibraryCollection ActiveLibraries
        {
            get
            {
                if (_activeLibraries == null)
                {
                    _activeLibraries = new LibraryCollection(0);
                }
                return _activeLibraries;
            }
            private set
            {
                _activeLibraries = value;
            }
        }

        public void Initialize(string serialNumber, IWebProxy proxy)
        {
            // If the runtime object is not a string, `as` yields null and that null is passed to
            // the factory.
            string librariesFolder = VSARuntime.GetRuntime().ObterInstanciaObjeto(
                DynamicLibrariesFolder) as string;
        
            LibraryCollection libraries;

            try
            {
                libraries = LibraryCollectionFactory.Fabricate(librariesFolder);
            }
            catch (LibraryException libraryException)
            {
                // A failed scan is reported as an unconformity, and libraries is set to null so
                // both collections keep their previous values.
                Notificator.GetNotificator().SendUnconformityNotification(
                        new LibraryUnconformity(libraryException, this));
                libraries = null;
            }

            if (libraries != null)
            {
                Libraries = libraries;

                if (EditIsLocked())
                {
                    ActiveLibraries = Activator.GetActiveLibraries(
                        libraries, serialNumber, proxy);
                }
                else
                {
                    ActiveLibraries = new LibraryCollection(libraries, libraries.Count);
                }
            }
        }

        /// <summary>
        /// Returns silently when editing is locked, the file is missing or the factory gives null;
        /// the caller cannot tell which case happened.
        /// </summary>
        public void AddLibrary(string filePath)
        {
            if (EditIsLocked())
            {
                return;
            }

            if (!File.Exists(filePath))
            {
                return;
            }
            
            Library newLibrary = LibraryFactory.Fabricate(filePath);
                        
            if (newLibrary == null)
            {
                return;
            }
                       
            if (Libraries == null)
            {
                Libraries = new LibraryCollection(0);
            }
            // Adding to both collections makes the new library usable at once, without running
            // Initialize again.
            Libraries.Add(newLibrary);
            ActiveLibraries.Add(newLibrary);
        }
        
        /// <summary>
        /// Editing is unlocked only when "isCatalog" is a boxed true and the registry check passes.
        /// Any non-bool value, including null, counts as false, so a missing object locks editing.
        /// </summary>
        private bool EditIsLocked()
        {
            object obj = VSARuntime.GetRuntime().ObterInstanciaObjeto("isCatalog");
                bool isCatalog = (obj is bool) ? (bool)obj : false;
            return (!isCatalog ||
                    !SymeZa.Registro.Registro.TemChaveSymeZa());
        }
    }
}
