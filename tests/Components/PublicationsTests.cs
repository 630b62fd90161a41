using System;
using System.Collections.Generic;
using System.Linq;
using SelroLin.Components.Comparer;
using SelroLin.Components.Extensions;
using Xunit;
using Zentato.Entities;
using Zentato.Entities.Enums;

namespace Tests.Components
{
    public class PublicationsTests
    {
        private static PublicationPackageItem Publication(int id, int component, eComponentType type, string version, params PublicationCompatibility[] compatibilities)
        {
            return new PublicationPackageItem
            {
                PublicationId = id, ComponentId = component, eComponentType = type, PublicationVersion = version,
                PublicationDate = new DateTime(2024, 1, 1).AddDays(id), Compatibilities = compatibilities.ToList()
            };
        }

        private static PublicationCompatibility With(int component, string version)
        {
            return new PublicationCompatibility { CompatibleComponentId = component, CompatibilityVersion = version };
        }

        private static List<PublicationPackageItem> Package()
        {
            return new List<PublicationPackageItem>
            {
                Publication(11, 1, eComponentType.Program, "5.10.0"),
                Publication(10, 1, eComponentType.Program, "5.9.0"),
                Publication(20, 50, eComponentType.SystemPlugin, "1.0", With(1, "5.10")),
                Publication(21, 50, eComponentType.SystemPlugin, "1.1", With(1, "5.11")),
                Publication(30, 60, eComponentType.Library, "2.0"),
                Publication(31, 60, eComponentType.Library, "1.9"),
                Publication(40, 70, eComponentType.LibraryPlugin, "1.0", With(1, "5.0"), With(60, "3")),
                Publication(41, 80, eComponentType.LibraryPlugin, "1.0", With(1, "5.0"), With(60, "2.0")),
                Publication(50, 90, eComponentType.Material, "1.0",
                    new PublicationCompatibility { CompatibleComponentTypeId = (int)eComponentType.Program, CompatibilityVersion = "6" }),
            };
        }

        [Fact]
        public void ChoosesTheNewestCompatiblePublicationOfEachComponentForTheProgram()
        {
            var chosen = Package().GetPublicationsBySelectedProgram();

            // Both programs, then per component the newest that the newest program (5.10.0) accepts;
            // 70 needs library 60 at version 3, which the package does not hold.
            Assert.Equal(new[] { 11, 10, 20, 30, 41 }, chosen.Select(p => p.PublicationId));

            // A compatibility by the program's type alone, as 048's choice reads it: no component to check against.
            var package = Package();
            package.Add(Publication(51, 91, eComponentType.Material, "1.0",
                new PublicationCompatibility { CompatibleComponentTypeId = (int)eComponentType.Program, CompatibilityVersion = "5.9" }));
            Assert.Equal(new[] { 11, 10, 20, 30, 41 }, package.GetPublicationsBySelectedProgram().Select(p => p.PublicationId));
        }

        [Fact]
        public void ASelectedProgramDecidesWhichPublicationsAreCompatible()
        {
            Assert.Equal(new[] { 11, 10, 30, 41 }, Package().GetPublicationsBySelectedProgram(10).Select(p => p.PublicationId));
            Assert.Equal(11, Package().GetBestProgramPublicationPackageItem(99).PublicationId);

            var noProgram = Package().Where(p => p.eComponentType != eComponentType.Program).ToList();
            Assert.Equal("Not have program publication", Assert.Throws<Exception>(() => noProgram.GetPublicationsBySelectedProgram()).Message);
        }

        [Fact]
        public void VersionsCompareNumberByNumber()
        {
            var comparer = new ComparerVersion();
            Assert.True(comparer.Compare("1.10", "1.9") > 0);
            Assert.True(comparer.Compare("1.2", "1.2.0") < 0);
            Assert.Equal(0, comparer.Compare("5.2.140", "5.2.140"));
            Assert.Equal(0, "x.1".CompareVersion(null));
            Assert.Equal(new[] { "1.9", "1.10", "2" }, new[] { "2", "1.10", "1.9" }.OrderBy(v => (object)v, comparer));
        }
    }
}
