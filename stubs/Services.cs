// Stand-in for the content server's SDK (no registry serves it): its services, acting on one
// in-memory server that lives in the process, so what one connection adds every other one reads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Connectivity.WebServices
{
    internal class StoredFamily
    {
        public TOCFamily Entry;
        public FamilyAspect[] Aspects;
        public byte[][] Blobs;
    }

    internal class StoredLibrary
    {
        public KnowledgeLibrary Header;
        public LibraryInfo Info;
        public List<Domain> Domains = new List<Domain>();
        public Dictionary<string, List<Category>> Categories = new Dictionary<string, List<Category>>();
        public Dictionary<Guid, StoredFamily> Families = new Dictionary<Guid, StoredFamily>();
    }

    internal static class Server
    {
        internal const long AdministratorId = 1;
        internal static readonly long[] AdministratorPermissions = { 69, 72, 73, 96, 97 };
        internal static readonly List<string> Accounts = new List<string>();
        internal static readonly List<StoredLibrary> Libraries = new List<StoredLibrary>();
        internal static long LastId;

        internal static long AccountId(string name)
        {
            if (!Accounts.Contains(name))
                Accounts.Add(name);
            return AdministratorId + 1 + Accounts.IndexOf(name);
        }

        internal static StoredLibrary Find(Predicate<StoredLibrary> match, object key)
        {
            StoredLibrary lib = Libraries.Find(match);
            if (lib == null)
                throw new Exception("No library " + key + " is on the server");
            return lib;
        }

        internal static StoredLibrary Find(string name)
        {
            return Find(l => l.Header.Name == name, name);
        }
    }

    public class WebServiceManager
    {
        internal WebServiceManager(long userId)
        {
            KnowledgeLibraryService = new KnowledgeLibraryService(userId);
        }

        public ContentService ContentService { get; } = new ContentService();
        public KnowledgeLibraryService KnowledgeLibraryService { get; }
        public AdminService AdminService { get; } = new AdminService();
    }

    public class AdminService
    {
        public Permis[] GetPermissionsByUserId(long userId)
        {
            // Gives a fixed list for the Administrator's id and an empty one for every other user.
            // The SDK's service instead returns the permissions the server holds for that user.
            long[] ids = userId == Server.AdministratorId ? Server.AdministratorPermissions : new long[0];
            return ids.Select(id => new Permis { Id = id }).ToArray();
        }
    }

    public class KnowledgeLibraryService
    {
        private readonly long m_userId;

        internal KnowledgeLibraryService(long userId)
        {
            m_userId = userId;
        }

        public void AddKnowledgeLibrary(string name, Guid libraryGuid, string partitionId)
        {
            if (Server.Libraries.Exists(l => l.Header.Name == name))
                throw new Exception("A library named " + name + " is already on the server");
            Server.Libraries.Add(new StoredLibrary
            {
                Header = new KnowledgeLibrary { Id = ++Server.LastId, Name = name, LibraryGuid = libraryGuid, CreateDate = DateTime.Now, CreateUserId = m_userId, PartitionId = partitionId },
                Info = new LibraryInfo { LibraryName = name, LibraryId = libraryGuid, PartitionId = partitionId, EffPartitionId = partitionId }
            });
        }

        public KnowledgeLibrary[] GetAllKnowledgeLibraries()
        {
            return Server.Libraries.Select(l => l.Header).ToArray();
        }

        public KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId(string partitionId)
        {
            return Server.Libraries.Where(l => l.Header.PartitionId == partitionId).Select(l => l.Header).ToArray();
        }

        public void DeleteLibraryByName(string name)
        {
            Server.Libraries.Remove(Server.Find(name));
        }
    }

    /// <summary>
    /// Acts on the library that KnowledgeLibraryHeaderValue names.
    /// </summary>
    public class ContentService
    {
        public KnowledgeLibraryHeader KnowledgeLibraryHeaderValue { get; set; }

        private StoredLibrary Library => Server.Find(KnowledgeLibraryHeaderValue.KnowledgeLibrary);

        public LibraryInfo GetLibraryInfo()
        {
            // Hands back the stored object itself, so a caller's edits to it change this server's
            // copy at once. The SDK's call returns a new object built from the server's reply each
            // time.
            return Library.Info;
        }

        /// <summary>
        /// Replaces the stored details but for the effective partition, which has a call of its own.
        /// </summary>
        public void UpdateLibraryInfo(LibraryInfo info)
        {
            StoredLibrary lib = Library;
            info.EffPartitionId = lib.Info.EffPartitionId;
            lib.Info = info;
        }

        public void UpdateLibraryEffecPartitionId(string partitionId)
        {
            Library.Info.EffPartitionId = partitionId;
        }

        public void AddCategoryDomain(string name, bool hidden)
        {
            StoredLibrary lib = Library;
            if (lib.Categories.ContainsKey(name))
                throw new Exception("A category domain named " + name + " is already in " + lib.Header.Name);
            lib.Domains.Add(new Domain { Id = ++Server.LastId, Name = name, IsVisible = !hidden });
            lib.Categories[name] = new List<Category>();
        }

        public Domain[] GetCategoryDomains()
        {
            return Library.Domains.ToArray();
        }

        private List<Category> CategoriesOf(string domain)
        {
            if (!Library.Categories.TryGetValue(domain, out List<Category> categories))
                throw new Exception("No category domain " + domain + " is in " + KnowledgeLibraryHeaderValue.KnowledgeLibrary);
            return categories;
        }

        public void AddCategories(string domain, Category[] categories)
        {
            CategoriesOf(domain).AddRange(categories);
        }

        public Category[] GetCategories(string domain, string lang)
        {
            return CategoriesOf(domain).ToArray();
        }

        private StoredFamily FamilyOf(Guid familyId)
        {
            if (!Library.Families.TryGetValue(familyId, out StoredFamily family))
                throw new Exception("No family " + familyId + " is in " + KnowledgeLibraryHeaderValue.KnowledgeLibrary);
            return family;
        }

        private static void Link(TOCFamily entry, long srcLibrary, Guid srcRevisionId, bool active)
        {
            entry.SrcLibrary = srcLibrary;
            entry.SrcRevisionId = srcRevisionId;
            entry.SrcActive = active;
            entry.SrcLibrarySpecified = entry.SrcRevisionIdSpecified = entry.SrcActiveSpecified = true;
        }

        /// <summary>
        /// A family whose srcLibraryId is Guid.Empty has no source link.
        /// </summary>
        public void AddFamilyFromLibrary(string lang, Guid familyId, Guid srcLibraryId, Guid srcFamilyId, Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs)
        {
            StoredLibrary lib = Library;
            TOCFamily entry = new TOCFamily { InternalName = familyId.ToString(), Library = lib.Header.Name, RevisionId = Guid.NewGuid() };
            if (srcLibraryId != Guid.Empty)
            {
                Link(entry, Server.Find(l => l.Header.LibraryGuid == srcLibraryId, srcLibraryId).Header.Id, srcRevisionId, srcActive);
                entry.SrcMoniker = srcFamilyId;
                entry.SrcMonikerSpecified = true;
            }
            lib.Families[familyId] = new StoredFamily { Entry = entry, Aspects = aspects, Blobs = aspectBlobs };
        }

        public Family GetFamilyByMoniker(Guid familyId)
        {
            return new Family { Moniker = familyId, RevisionId = FamilyOf(familyId).Entry.RevisionId };
        }

        public FamilyAspect[] GetAllFamilyAspects(Guid familyId, out byte[][] aspectBlobs)
        {
            StoredFamily family = FamilyOf(familyId);
            aspectBlobs = family.Blobs;
            // Returns the stored arrays themselves, as GetLibraryInfo does with its object.
            return family.Aspects;
        }

        public FamilyAspect GetFamilyAspect(Guid familyId, string aspectName, string index, out byte[] aspectBlob)
        {
            StoredFamily family = FamilyOf(familyId);
            int i = Array.FindIndex(family.Aspects, a => a.AspectName == aspectName && a.Index == index);
            if (i < 0)
                throw new Exception("No aspect " + aspectName + " " + index + " is in family " + familyId);
            aspectBlob = family.Blobs[i];
            return family.Aspects[i];
        }

        public void UpdateDerivedFamilyLink_BumpRevision(Guid familyId, long srcLibraryId, Guid srcRevisionId, bool active)
        {
            StoredFamily family = FamilyOf(familyId);
            Server.Find(l => l.Header.Id == srcLibraryId, srcLibraryId);
            Link(family.Entry, srcLibraryId, srcRevisionId, active);
            family.Entry.RevisionId = Guid.NewGuid();
        }

        public TableOfContents GetTableOfContents2(string lang)
        {
            StoredLibrary lib = Library;
            return new TableOfContents
            {
                lang = lang,
                Libraries = new[] { new TOCLibrary { InternalName = lib.Header.Name, DisplayName = lib.Info.DisplayName, RevisionId = lib.Info.RevisionId } },
                Categories = lib.Domains.SelectMany(d => lib.Categories[d.Name]).Select(c => ToToc(c, lib.Header.Name)).ToArray(),
                Families = lib.Families.Values.Select(f => f.Entry).ToArray()
            };
        }

        private static TOCCategory ToToc(Category category, string library)
        {
            return new TOCCategory
            {
                InternalName = category.InternalName,
                DisplayName = category.DisplayName1,
                Library = library,
                Parameters = category.CategoryParameter?.Select(ToToc).ToArray(),
                SubCategories = category.Subcategories?.Select(c => ToToc(c, library)).ToArray()
            };
        }

        private static TOCCategoryParameter ToToc(CategoryParameter parameter)
        {
            return new TOCCategoryParameter
            {
                InternalName = parameter.InternalName,
                DisplayName = parameter.DisplayName1,
                UnitType = parameter.UnitType,
                Optional = parameter.isOptional,
                OptionalSpecified = true,
                SubParameters = parameter.CategoryParameter1?.Select(ToToc).ToArray()
            };
        }
    }
}
