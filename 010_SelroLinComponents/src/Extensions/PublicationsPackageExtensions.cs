/*
 * Chooses which publications of a package go with one program. GetPublicationsBySelectedProgram
 * picks the program item, then keeps the non-program items whose compatibility entries accept that
 * program. It reduces those to one highest-version item per component and then prunes, in place,
 * the items whose other component requirements the kept set does not meet. Every version check
 * goes through the string CompareVersion extension, which compares dot-separated parts as numbers.
 * The returned list holds every program item followed by the kept components.
 */
using Zentato.Entities;
using Zentato.Entities.Enums;
using SelroLin.Components.Comparer;
using SelroLin.Components.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelroLin.Components.Extensions
{
    public static class PublicationsPackageExtensions
    {
        public static List<PublicationPackageItem> GetPublicationsBySelectedProgram(this List<PublicationPackageItem> publicationsPackage, int selectedProgramPublicationId = 0)
        {
            var programPublication = publicationsPackage.GetBestProgramPublicationPackageItem(selectedProgramPublicationId);
            // Fails when neither the requested id nor any Program-type item yields a program, so
            // callers get an exception instead of an empty list.
            if (programPublication == null)
            {
                throw new Exception("Not have program publication");
            }

            var notProgramPublications = publicationsPackage.GetNotProgramPublicationPackageItems();
            var compatiblePublications = notProgramPublications.GetCompatiblesPublications(programPublication);
            // Distinct keeps component ids in order of first appearance, which sets the order of
            // the selected list and so the order in which pruning visits items.
            var selectedPublications = SelectBestPublications(compatiblePublications.Select(c=> c.ComponentId).Distinct().ToList(), compatiblePublications);
            // Runs after selection because dependencies are looked up only among the already
            // selected items; selectedPublications is changed in place.
            RemoveIncompatiblesPublications(programPublication, selectedPublications);

            // All Program-type items are returned, not only the chosen one, and they come before
            // the selected components.
            var result = publicationsPackage.GetProgramPublicationPackageItems();
            result.AddRange(selectedPublications);
            return result;
        }

        public static PublicationPackageItem GetBestProgramPublicationPackageItem(this List<PublicationPackageItem> publicationsPackage, int programPublicationId = 0)
        {
            PublicationPackageItem programPublication = null;

            // An id of zero or less skips the direct lookup, and a positive id matching no
            // PublicationId falls back to the version-based choice; the lookup does not check the
            // item's type.
            if (programPublicationId > 0)
                programPublication = publicationsPackage.Where(p => p.PublicationId == programPublicationId).FirstOrDefault();

            if (programPublication == null)
                programPublication = publicationsPackage.Where(p => p.eComponentType == eComponentType.Program)
                                                                            .OrderByDescending(p => p.PublicationDate)
                                                                            .OrderByDescending(p => p.PublicationVersion, new ComparerVersion()).FirstOrDefault();

            return programPublication;
        }

        public static List<PublicationPackageItem> GetProgramPublicationPackageItems(this List<PublicationPackageItem> publicationsPackage)
        {
            return publicationsPackage.Where(p => p.eComponentType == eComponentType.Program).ToList();
        }

        public static List<PublicationPackageItem> GetNotProgramPublicationPackageItems(this List<PublicationPackageItem> publicationsPackage)
        {
            return publicationsPackage.Where(p => p.eComponentType != eComponentType.Program).ToList();
        }

        public static List<PublicationPackageItem> GetCompatiblesPublications(this List<PublicationPackageItem> publicationsPackage, PublicationPackageItem programPublication)
        {
            //Pega as publicações não relacionadas com o programa ou sem compatibilidade com Programa.
            var compatiblePublications = new List<PublicationPackageItem>();
            foreach (var publication in publicationsPackage)
            {
                //Caso a publicação não tenha compatibilidade com nenhum componente, é um componente compatível
                if (publication.Compatibilities == null || publication.Compatibilities.Count == 0)
                { 
                    compatiblePublications.Add(publication);
                    continue;
                }

                // An entry counts when it targets the program's ComponentId or its type (the int
                // value of eComponentType) and the program's version is at least
                // CompatibilityVersion; a program at "2.1" meets an entry requiring "2.0".
                var isCompatible = false;
                foreach (var item in publication.Compatibilities)
                {
                    if ((item.CompatibleComponentId.HasValue && item.CompatibleComponentId == programPublication.ComponentId) ||
                        (item.CompatibleComponentTypeId.HasValue && item.CompatibleComponentTypeId == (int)programPublication.eComponentType))
                    {
                        if (CheckHasAtLeastOneCompatibleComponent(programPublication, item.CompatibilityVersion))
                            isCompatible = true;
                    }
                }

                if (isCompatible)
                {
                    compatiblePublications.Add(publication);
                    continue;
                }
            }

            return compatiblePublications;
        }

        public static void RemoveIncompatiblesPublications(PublicationPackageItem programPublication, List<PublicationPackageItem> publications)
        {
            var publicationsToRemove = new List<PublicationPackageItem>();
            var programComponentsIds = PublicationsHelper.GetProgramComponentIds();
            foreach (var publication in publications)
            {
                if (publication.Compatibilities == null || publication.Compatibilities.Count == 0)
                    continue;

                // Keeps the entries that do not point at the program's component, including
                // type-only entries that have no CompatibleComponentId.
                var compatibilitiesListToRemove = publication.Compatibilities.Where(c => !c.CompatibleComponentId.HasValue || c.CompatibleComponentId != programPublication.ComponentId).ToList();
                if (compatibilitiesListToRemove == null || compatibilitiesListToRemove.Count() == 0)
                    continue;

                //Remove todos os itens que referenciem o componente do programa.
                if (programComponentsIds != null && programComponentsIds.Count() > 0)
                {
                    compatibilitiesListToRemove.RemoveAll(c => c.CompatibleComponentId.HasValue && programComponentsIds.Contains(c.CompatibleComponentId.Value));
                }

                if (compatibilitiesListToRemove == null || compatibilitiesListToRemove.Count() == 0)
                    continue;

                //Caso exista um item que não tenha versão compatível ou não atenda o minimo , o mesmo será removido.
                var seedHasCompatiblePublication = true;
                foreach (var compatibleItem in compatibilitiesListToRemove)
                {
                    // An entry without a CompatibleComponentId matches no publication here, so it
                    // marks the item for removal.
                    var publicationCompatible = publications
                        .Where(p => compatibleItem.CompatibleComponentId.HasValue && compatibleItem.CompatibleComponentId == p.ComponentId).OrderBy(p => p.PublicationDate).FirstOrDefault();

                    if (publicationCompatible == null)
                        seedHasCompatiblePublication = false;
                    else if (!CheckHasAtLeastOneCompatibleComponent(publicationCompatible, compatibleItem.CompatibilityVersion) || publicationsToRemove.Where(i => i.PublicationId == publicationCompatible.PublicationId).Count() > 0)
                        seedHasCompatiblePublication = false;
                }

                if (!seedHasCompatiblePublication)
                    publicationsToRemove.Add(publication);
            }

            // Removal waits until the loop ends because removing from publications during the
            // foreach would throw InvalidOperationException.
            publicationsToRemove.ForEach(i => publications.Remove(i));
        }

        private static List<PublicationPackageItem> SelectBestPublications(List<int> componentIds, List<PublicationPackageItem> publications)
        {
            var selectedPublications = new List<PublicationPackageItem>();
            foreach (var componentId in componentIds)
            {
                PublicationPackageItem selectedPublication = null;

                var componentPublications = publications.Where(p => p.ComponentId == componentId);
                foreach (var publication in componentPublications)
                {
                    if (selectedPublication == null)
                    {
                        selectedPublication = publication;
                        continue;
                    }

                    // Because the test is >= 0, a later item with an equal version replaces the
                    // current one, so the last tie in list order wins: "1.2", "1.10", "1.10"
                    // selects the third item.
                    if (publication.PublicationVersion.CompareVersion(selectedPublication.PublicationVersion) >= 0)
                        selectedPublication = publication;
                }

                if (selectedPublication != null)
                    selectedPublications.Add(selectedPublication);
            }
            return selectedPublications;
        }

        private static bool CheckHasAtLeastOneCompatibleComponent(PublicationPackageItem publicationCompatible, string compatibilityVersion)
        {
            if (publicationCompatible == null)
                return false;

            // Returns true only for a non-null item at or above the required version; "1.4.9"
            // against "1.5" fails because 4 < 5 in the second part.
            if (publicationCompatible.PublicationVersion.CompareVersion(compatibilityVersion) < 0)
                return false;

            return true;
        }
    }
}
