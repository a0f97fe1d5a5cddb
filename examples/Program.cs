/*
 * Runs one library through its life: an admin session creates two libraries, a domain with a
 * nested category and a family with two aspects, then edits the library's details and links the
 * family to the other library. An anonymous session then prints what it finds. Each write comes
 * before the read that shows it, the family GUID ties the steps together, and the library listing
 * is fetched again after a deletion.
 */
using System;
using System.Linq;
using System.Text;

using ProxyContent.Content;
using ProxyContent.KnowledgeLibrary;
using ProxyContent.TransferInterface;
using RCServerProxies;

namespace Example
{
    /// <summary>
    /// The library's short example: it plays the caller's part, writing through SetUtil and reading
    /// through a GetUtil held as IGetContent, against the server stand-in of stubs/.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Lists only the libraries in the session's current partition. It takes the read
        /// interface, so either session can be passed.
        /// </summary>
        private static void PrintLibraries(IGetContent get)
        {
            foreach (KnowledgeLibrary lib in get.GetLibrariesByCurPartition())
                Console.WriteLine("Library in " + get.GetCurPartition() + ": " + lib.Name + " (id " + lib.Id + ")");
        }

        public static void Main()
        {
            SetUtil set = new SetUtil();
            // The arguments are user, password, vault and host. Administrator with an empty
            // password at localhost is the one standard sign-in that ConnectionManager.LogIn
            // accepts.
            set.SignIn("Administrator", "", "", "localhost");
            Console.WriteLine("Administrator is an admin: " + set.IsCCAdmin());

            Guid familyId = Guid.NewGuid();
            set.CreateLibrary("Fasteners", Guid.NewGuid());
            set.CreateLibrary("Standard Parts", Guid.NewGuid());
            // The domain must exist before AddCategories names it, or the server's lookup of
            // Mechanical throws.
            set.AddCategoryDomain("Fasteners", new Domain { Name = "Mechanical", IsVisible = true });
            Category hexBolts = new Category { InternalName = "HexBolts", DisplayName1 = "Hex bolts" };
            set.AddCategories("Fasteners", new[] { new Category { InternalName = "Bolts", DisplayName1 = "Bolts", Subcategories = new[] { hexBolts } } }, "Mechanical");
            FamilyAspect[] aspects = { new FamilyAspect { AspectName = "Table", Format = "xml", Index = "0" }, new FamilyAspect { AspectName = "Image", Format = "png", Index = "0" } };
            // Blobs pair with aspects by position: the XML text belongs to Table and the 64 zero
            // bytes belong to Image.
            byte[][] blobs = { Encoding.UTF8.GetBytes("<table><row size=\"M8\"/></table>"), new byte[64] };
            // Guid.Empty as the source library adds the family with no source link; the link is
            // made later through UpdateDerivedFamilyLink.
            set.AddFamily("Fasteners", "en-US", familyId, Guid.Empty, Guid.Empty, Guid.Empty, false, aspects, blobs);
            // Details are replaced as a whole, so the current ones are read first and only the
            // display name and version are changed before writing back.
            LibraryInfo info = set.GetLibraryInfo("Fasteners");
            info.DisplayName = "Fasteners (metric)";
            info.DisplayVersion = "2.0";
            set.UpdateLibraryInfo("Fasteners", info);
            // Source links take the numeric library id, not the GUID the library was created with.
            // Single throws unless exactly one library has this name.
            long sourceId = set.GetAllLibraries().Single(l => l.Name == "Standard Parts").Id;
            // The server also gives the family a new revision id when it relinks it, so afterwards
            // the family's revision differs from the one AddFamily gave it.
            set.UpdateDerivedFamilyLink("Fasteners", familyId, sourceId, Guid.NewGuid(), true);

            IGetContent get = new GetUtil();
            get.AnoymousSignIn("localhost");
            PrintLibraries(get);
            info = get.GetLibraryInfo("Fasteners");
            Console.WriteLine("Details: " + info.DisplayName + ", version " + info.DisplayVersion + ", partition " + info.EffectivePartitionId);
            foreach (Domain domain in get.GetCategoryDomains("Fasteners"))
                Console.WriteLine("Domain: " + domain.Name + (domain.IsVisible ? "" : " (hidden)"));
            // Only top-level categories come back; Hex bolts is reached through the Subcategories
            // of Bolts.
            foreach (Category category in get.GetCategories("Fasteners", "Mechanical", "en-US"))
                Console.WriteLine("Category: " + category.DisplayName1 + " > " + string.Join(", ", category.Subcategories.Select(c => c.DisplayName1)));

            TableOfContents toc = get.GetTOC("Fasteners", "en-US");
            foreach (TOCCategory category in toc.Categories)
                Console.WriteLine("Contents category: " + category.InternalName + " > " + string.Join(", ", category.SubCategories.Select(c => c.InternalName)));
            foreach (TOCFamily family in toc.Families)
                Console.WriteLine("Contents family: " + family.InternalName + ", revision " + family.RevisionId + ", from library " + family.FromSource + " revision " + family.SourceRevisionId + (family.SourceActive ? " (active)" : ""));
            foreach (TOCLibrary lib in toc.Libraries)
                Console.WriteLine("Contents library: " + lib.InternalName + " (" + lib.DisplayName + ")");

            Family read = get.GetFamilyByGuid("Fasteners", familyId);
            Console.WriteLine("Family: " + read.FamilyId + ", revision " + read.RevisionId);
            FamilyAspect[] readAspects = get.GetAllFamilyAspects("Fasteners", familyId, out byte[][] data);
            for (int i = 0; i < readAspects.Length; i++)
                Console.WriteLine("Aspect: " + readAspects[i].AspectName + " (" + readAspects[i].Format + "), " + data[i].Length + " bytes");

            set.DeleteLibrary("Standard Parts");
            PrintLibraries(get);
            get.Dispose();
            set.Dispose();
        }
    }
}
