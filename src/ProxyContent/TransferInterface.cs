/*
 * Splits the proxy into a read contract and a write contract that extends it, so a write session
 * can also read while a read session has no way to change anything. Libraries are addressed by
 * name and families by GUID.
 */
using System;

using ProxyContent.Content;

namespace ProxyContent.TransferInterface
{
    using KnowledgeLibrary = ProxyContent.KnowledgeLibrary.KnowledgeLibrary;
    using LibraryInfo = ProxyContent.KnowledgeLibrary.LibraryInfo;

    /// <summary>
    /// Read side of the content proxy: sign-in, sign-out through Dispose, and the read calls.
    /// </summary>
    public interface IGetContent : IDisposable
    {
        void SignIn(string userName, string userPassword, string knowledgeVault, string remoteHost);
        void AnoymousSignIn(string remoteHost);
        void WASignIn(string knowledgeVault, string remoteHost);
        string GetCurPartition();
        KnowledgeLibrary[] GetAllLibraries();
        KnowledgeLibrary[] GetLibrariesByCurPartition();
        LibraryInfo GetLibraryInfo(string libName);
        TableOfContents GetTOC(string libName, string lang);
        Domain[] GetCategoryDomains(string libName);
        Category[] GetCategories(string libName, string domainName, string lang);
        /// <summary>
        /// aspectData comes back as a parallel array: aspectData[i] is the content of the i-th
        /// returned aspect.
        /// </summary>
        FamilyAspect[] GetAllFamilyAspects(string libName, Guid familyId, out byte[][] aspectData);
        Family GetFamilyByGuid(string libName, Guid familyId);
        /// <summary>
        /// Picks one aspect by its name and its string index together, and returns its content
        /// through aspectData.
        /// </summary>
        FamilyAspect GetFamilyAspect(string libName, Guid familyId, string aspectName, string index, out byte[] aspectData);
        bool IsUnmigratedLegacyLibrary(string libName);
    }

    /// <summary>
    /// Write side of the content proxy. It signs in and reads through the read side.
    /// </summary>
    public interface ISetContent : IGetContent
    {
        bool IsCCAdmin();
        void CreateLibrary(string libName, Guid libGuid);
        void DeleteLibrary(string libName);
        void AddCategoryDomain(string libName, Domain domain);
        void AddCategories(string libName, Category[] categories, string domainName);
        /// <summary>
        /// aspects and aspectBlobs pair by position. Guid.Empty as srcLibraryId adds the family
        /// with no source link.
        /// </summary>
        void AddFamily(string libName, string lang, Guid familyId, Guid srcLibraryId, Guid srcFamilyId, Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs);
        void UpdateLibraryInfo(string libName, LibraryInfo info);
        /// <summary>
        /// Unlike AddFamily, this names the source library by its numeric KnowledgeLibrary.Id, not
        /// by a GUID.
        /// </summary>
        void UpdateDerivedFamilyLink(string libName, Guid familyId, long srcLibraryId, Guid srcRevisionId, bool active);
    }
}
