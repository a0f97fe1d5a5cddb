/*
 * Integration tests for the SetUtil and GetUtil proxies against an in-memory server reached as
 * "localhost". They cover sign-in outcomes, disposal, and library, domain, category, family and
 * table-of-contents calls. Every call other than sign-in runs on an object that has already signed
 * in, and Admin returns one that has. The server keeps its state between tests, so each test
 * creates libraries with fresh GUID-based names and parallel runs are turned off.
 */
using System;
using System.Linq;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using ProxyContent.Content;
using ProxyContent.KnowledgeLibrary;
using ProxyContent.TransferInterface;
using Xunit;

// All tests share the one in-memory server; each uses its own library names.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RCServerProxies.Tests
{
    public class ProxyTests
    {
        /// <summary>
        /// Exposes the protected m_conn of SetUtil so tests can check the connection state after
        /// sign-in and after Dispose.
        /// </summary>
        private class Probe : SetUtil
        {
            public Connection Connection => m_conn;
        }

        /// <summary>
        /// Password sign-in as Administrator with an empty password, the only kind of sign-in the
        /// tests show to be admin.
        /// </summary>
        private static SetUtil Admin()
        {
            SetUtil set = new SetUtil();
            set.SignIn("Administrator", "", "", "localhost");
            return set;
        }

        /// <summary>
        /// The random name keeps tests apart on the shared server. When no libGuid is given it is
        /// Guid.Empty.
        /// </summary>
        private static string NewLibrary(ISetContent set, Guid libGuid = default(Guid))
        {
            string name = "lib-" + Guid.NewGuid();
            set.CreateLibrary(name, libGuid);
            return name;
        }

        [Fact]
        public void SignInFailuresThrowTheServersMessages()
        {
            GetUtil get = new GetUtil();
            // A wrong password throws a plain Exception whose message ends in a newline.
            Exception wrong = Assert.Throws<Exception>(() => get.SignIn("Administrator", "secret", "", "localhost"));
            Assert.Equal("The user name or password is wrong\n", wrong.Message);
            // An unknown host throws an exception whose message repeats its inner exception's
            // message.
            Exception unreachable = Assert.Throws<Exception>(() => get.SignIn("Administrator", "", "", "elsewhere"));
            Assert.Contains("can't be reached", unreachable.Message);
            Assert.Equal(unreachable.Message, unreachable.InnerException.Message);
        }

        [Fact]
        public void OnlyThePasswordSignInIsAdmin()
        {
            Assert.True(Admin().IsCCAdmin());
            Probe anonymous = new Probe();
            // Anonymous and Windows sign-ins both connect but are not admin. A SetUtil that never
            // signed in returns false instead of throwing.
            anonymous.AnoymousSignIn("localhost");
            Assert.True(anonymous.Connection.IsConnected);
            Assert.False(anonymous.IsCCAdmin());
            Probe windows = new Probe();
            windows.WASignIn("", "localhost");
            Assert.True(windows.Connection.IsConnected);
            Assert.False(windows.IsCCAdmin());
            Assert.False(new SetUtil().IsCCAdmin());
        }

        [Fact]
        public void DisposeSignsOutAndCanBeCalledTwice()
        {
            Probe probe = new Probe();
            probe.SignIn("Administrator", "", "", "localhost");
            Connection connection = probe.Connection;
            // The second Dispose must not throw. Afterwards the connection captured earlier is
            // closed and further calls throw.
            probe.Dispose();
            probe.Dispose();
            Assert.False(connection.IsConnected);
            Assert.Throws<Exception>(() => probe.GetAllLibraries());
        }

        [Fact]
        public void LibrariesAreCreatedListedAndDeleted()
        {
            ISetContent set = Admin();
            string first = NewLibrary(set), second = NewLibrary(set);
            // Creating a library with an empty name does not throw, but such a library never
            // appears in the list.
            set.CreateLibrary("", Guid.NewGuid());
            string[] names = set.GetAllLibraries().Select(l => l.Name).ToArray();
            Assert.DoesNotContain("", names);
            // The list keeps creation order, so the first library comes before the second.
            Assert.True(Array.IndexOf(names, first) < Array.IndexOf(names, second));
            // New libraries are placed in the server's current partition, "AI2025", which the
            // partition filter below relies on.
            Assert.Equal("AI2025", set.GetCurPartition());
            Assert.Contains(set.GetLibrariesByCurPartition(), l => l.Name == second && l.PartitionId == "AI2025");
            Assert.False(set.IsUnmigratedLegacyLibrary(first));

            set.DeleteLibrary(first);
            Assert.DoesNotContain(set.GetAllLibraries(), l => l.Name == first);
            // Deleting a library that is already gone throws, and the message contains the library
            // name.
            Assert.Contains(first, Assert.Throws<Exception>(() => set.DeleteLibrary(first)).Message);
        }

        [Fact]
        public void LibraryInfoIsUpdatedAndRead()
        {
            // A GetUtil that never signed in, asked about an empty name, returns an info with a
            // null LibraryName. A signed-in call with an unknown name throws instead.
            Assert.Null(new GetUtil().GetLibraryInfo("").LibraryName);
            ISetContent set = Admin();
            Guid libGuid = Guid.NewGuid();
            string lib = NewLibrary(set, libGuid);
            LibraryInfo info = set.GetLibraryInfo(lib);
            Assert.Equal(libGuid, info.LibraryId);
            info.DisplayName = "Shown";
            // Changing EffectivePartitionId must leave PartitionId at "AI2025".
            info.EffectivePartitionId = "Other";
            set.UpdateLibraryInfo(lib, info);
            info = set.GetLibraryInfo(lib);
            Assert.Equal("Shown", info.DisplayName);
            Assert.Equal("Other", info.EffectivePartitionId);
            Assert.Equal("AI2025", info.PartitionId);
            Assert.Contains("missing", Assert.Throws<Exception>(() => set.GetLibraryInfo("missing")).Message);
        }

        [Fact]
        public void DomainsAndCategoriesAreAddedAndRead()
        {
            ISetContent set = Admin();
            string lib = NewLibrary(set);
            set.AddCategoryDomain(lib, new Domain { Name = "shown", IsVisible = true });
            set.AddCategoryDomain(lib, new Domain { Name = "hidden", IsVisible = false });
            Domain[] domains = set.GetCategoryDomains(lib);
            // Domains come back in the order they were added, each keeping its visibility flag.
            Assert.Equal(new[] { "shown", "hidden" }, domains.Select(d => d.Name));
            Assert.Equal(new[] { true, false }, domains.Select(d => d.IsVisible));

            Category nested = new Category { InternalName = "bolts", Subcategories = new[] { new Category { InternalName = "hex" } } };
            // Nested categories are stored under the named domain and read back with their
            // nesting. An unknown domain throws.
            set.AddCategories(lib, new[] { nested }, "shown");
            Category[] read = set.GetCategories(lib, "shown", "en");
            Assert.Equal("hex", read.Single().Subcategories.Single().InternalName);
            Assert.Throws<Exception>(() => set.AddCategories(lib, new[] { nested }, "missing"));
        }

        [Fact]
        public void FamilyIsAddedWithItsAspectsAndRead()
        {
            ISetContent set = Admin();
            Guid srcGuid = Guid.NewGuid(), familyId = Guid.NewGuid(), srcRevision = Guid.NewGuid();
            string src = NewLibrary(set, srcGuid), lib = NewLibrary(set);
            // Aspects and byte arrays are matched by position, so "image" gets the two-byte array
            // { 2, 3 }.
            FamilyAspect[] aspects = { new FamilyAspect { AspectName = "table", Index = "0" }, new FamilyAspect { AspectName = "image", Index = "1" } };
            set.AddFamily(lib, "en", familyId, srcGuid, Guid.NewGuid(), srcRevision, true, aspects, new[] { new byte[] { 1 }, new byte[] { 2, 3 } });

            Assert.Equal(familyId, set.GetFamilyByGuid(lib, familyId).FamilyId);
            Assert.Equal(new[] { "table", "image" }, set.GetAllFamilyAspects(lib, familyId, out byte[][] all).Select(a => a.AspectName));
            Assert.Equal(2, all[1].Length);
            Assert.Equal("image", set.GetFamilyAspect(lib, familyId, "image", "1", out byte[] data).AspectName);
            Assert.Equal(new byte[] { 2, 3 }, data);
            // Aspect lookup matches name and index together: "image" with index "0" finds nothing
            // and throws.
            Assert.Throws<Exception>(() => set.GetFamilyAspect(lib, familyId, "image", "0", out data));
            TOCFamily entry = set.GetTOC(lib, "en").Families.Single();
            Assert.Equal(srcRevision, entry.SourceRevisionId);
            // AddFamily takes the source library's GUID, but the table of contents reports that
            // library's numeric Id.
            Assert.Equal(set.GetAllLibraries().Single(l => l.Name == src).Id, entry.FromSource);
        }

        [Fact]
        public void DerivedFamilyLinkShowsInTheTableOfContents()
        {
            ISetContent set = Admin();
            string lib = NewLibrary(set), other = NewLibrary(set);
            Guid familyId = Guid.NewGuid(), srcRevision = Guid.NewGuid();
            set.AddCategoryDomain(lib, new Domain { Name = "d", IsVisible = true });
            set.AddCategories(lib, new[] { new Category { InternalName = "top", Subcategories = new[] { new Category { InternalName = "sub" } } } }, "d");
            // With empty GUIDs, false and no aspects, the family has no source link, so
            // FromSourceSpecified is false.
            set.AddFamily(lib, "en", familyId, Guid.Empty, Guid.Empty, Guid.Empty, false, new FamilyAspect[0], new byte[0][]);
            Guid revision = set.GetFamilyByGuid(lib, familyId).RevisionId;
            Assert.False(set.GetTOC(lib, "en").Families.Single().FromSourceSpecified);

            long otherId = set.GetAllLibraries().Single(l => l.Name == other).Id;
            // The link takes the other library's numeric Id. The assertions below show this update
            // also gives the family a new RevisionId.
            set.UpdateDerivedFamilyLink(lib, familyId, otherId, srcRevision, true);

            IGetContent reader = new GetUtil();
            // An anonymous reader is enough to read the table of contents and see the admin's
            // changes.
            reader.AnoymousSignIn("localhost");
            TableOfContents toc = reader.GetTOC(lib, "fr");
            // The table reports the language asked for ("fr"), even though the family was added
            // with "en".
            Assert.Equal("fr", toc.lang);
            Assert.Equal(lib, toc.Libraries.Single().InternalName);
            Assert.Equal("sub", toc.Categories.Single().SubCategories.Single().InternalName);
            TOCFamily family = toc.Families.Single();
            Assert.NotEqual(revision, family.RevisionId);
            Assert.Equal(set.GetFamilyByGuid(lib, familyId).RevisionId, family.RevisionId);
            Assert.Equal(otherId, family.FromSource);
            Assert.Equal(srcRevision, family.SourceRevisionId);
            Assert.True(family.SourceActive && family.SourceActiveSpecified);
        }
    }
}
