/*
 * Returns the files whose extensions the rules from IValidatorService do not permit. Only
 * component ids listed in ComponentIdsToValidate are checked; any other id yields an empty list.
 * For each file, the code climbs from its folder to the nearest folder named System, or the folder
 * directly below System, and looks up that folder's name in the per-folder extension lists. The
 * global AllowedExtensions list is the fallback, so an extension allowed by either list passes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zentato.Publisher.Validator.Interfaces;
using Zentato.Publisher.Validator.Models;

namespace Zentato.Publisher.Validator.Controllers
{
    public class Validator: IValidator
    {
        /// <summary>
        /// Matched case-insensitively against folder names to find where the per-folder rules are
        /// anchored.
        /// </summary>
        private const string SYSTEM = "System";
        private readonly IValidatorService _validatorService;

        /// <summary>
        /// A null service is rejected here so the validation method can use it without further
        /// checks.
        /// </summary>
        public Validator(IValidatorService validatorService)
        {
            if (validatorService == null)
            {
                throw new ArgumentException("validatorService cannot be null.");
            }

            _validatorService = validatorService;
        }
            
        /// <summary>
        /// Get files with extensions that disagree with the rules validator.
        /// </summary>
        /// <param name="componentId">Validator rules ID.</param>
        /// <param name="files">Files to validate.</param>
        /// <returns>This method return a list of files with an invalid extension.</returns>
        /// <exception cref="ArgumentException">Throw is componentId is less or equal to zero.</exception>
        /// <exception cref="ArgumentException">Throw is files is null.</exception>
        /// <exception cref="Exception">Throw if validatorRules is null (as result to JSON deserialization).</exception>
        /// <exception cref="Exception">Throw if the directory path is not inside de System directory.</exception>
        public List<FileInfo> GetInvalidSystemFilesFrom(int componentId, List<FileInfo> files)
        {
            if (componentId <= 0)
            {
                throw new ArgumentException("componentId must be greater than zero.");
            }

            if (files == null)
            {
                throw new ArgumentException("files cannot be null.");
            }

            // The rules are requested on every call; any caching is left to the service.
            var validatorRules = _validatorService.GetRulesValidator();
            if (validatorRules == null)
            {
                throw new Exception("validatorRules cannot be null.");
            }

            var invalidFiles = new List<FileInfo>();

            // Stays false when ComponentIdsToValidate is null, so the method returns an empty list
            // and every file counts as valid.
            var canValidate = false;

            if (validatorRules.ComponentIdsToValidate != null)
            {
                canValidate = validatorRules.ComponentIdsToValidate
                    .Exists(id => id == componentId);
            }

            if (canValidate)
            {
                foreach (var file in files)
                {
                    var hasExtensionValid = false;

                    if (validatorRules.AllowedExtensionsByDirectory != null)
                    {
                        var directory = file.Directory; 

                        // Example: for /a/System/Foo/Bar/x.txt the loop passes Bar and stops at
                        // Foo, whose parent is System, so rules for "Foo" apply. For
                        // /a/System/x.txt it stops at System itself.
                        while(directory != null)
                        {
                            if (directory.Name.Equals(SYSTEM, StringComparison.OrdinalIgnoreCase) ||
                                (directory.Parent != null && directory.Parent.Name.Equals(SYSTEM, StringComparison.OrdinalIgnoreCase)))
                            {
                                break;
                            }

                            directory = directory.Parent;
                        }

                        // Reaching the root means the file is outside any System tree. The whole
                        // call then throws, even if earlier files were already checked.
                        if (directory == null)
                        {
                            throw new Exception("Directory must to be inside the System directory.");
                        }

                        // Find returns the first matching entry, so a duplicate folder name later
                        // in the list is ignored.
                        var allowedDirectory = validatorRules.AllowedExtensionsByDirectory
                            .Find(d => string.Equals(d.DirectoryName, directory.Name, StringComparison.OrdinalIgnoreCase));

                        if (allowedDirectory != null)
                        {
                            // FileInfo.Extension includes the leading dot and is empty when the
                            // file has no extension, so rule entries must be written like ".json".
                            hasExtensionValid = allowedDirectory.Extensions
                                .Exists(e => string.Equals(e, file.Extension, StringComparison.OrdinalIgnoreCase));
                        }
                    }

                    // Runs when no folder entry matched or its list lacked the extension.
                    if (!hasExtensionValid && validatorRules.AllowedExtensions != null)
                    {
                        hasExtensionValid = validatorRules.AllowedExtensions
                            .Exists(e => string.Equals(e, file.Extension, StringComparison.OrdinalIgnoreCase));
                    }

                    if (!hasExtensionValid)
                    {
                        invalidFiles.Add(file);
                    }
                }
            }

            return invalidFiles;
        }
    }
}
