/*
 * Adds write access to the reading proxy in GetUtil. A permission check decides whether the
 * signed-in user may edit Content Center libraries. Other calls create and delete libraries, add
 * domains, categories and families, and update library and link data. It reuses the inherited
 * m_conn, GetContentService and CURRENT_PARTITION, converts client objects with
 * Conversion.ClientToServer before sending them, and wraps server exceptions through
 * ProxyExceptionUtil like its base class.
 */
using System;

using Autodesk.DataManagement.Client.Framework.Vault.Library;

using ProxyContent;
using ProxyContent.KnowledgeLibrary;
using ProxyContent.Content;
using ProxyContent.TransferInterface;

namespace RCServerProxies
{
    public class SetUtil : GetUtil, ISetContent
    {
        // Admin settings permission ids (values that can affect admin permissions in future releases)
        public enum VSAdminPermission : long
        {
            eLibraryInfoUpdate = 69,
            eContentPublish = 72,
            eContentCategoryAdd = 73,
            eLibraryCreate = 96,
            eLibraryDelete = 97
        }

        public SetUtil()
            : base()
        {
        }

        /// <summary>
        /// Starts a countdown at the number of required permission ids and decrements it for each
        /// returned permission whose Id matches one; reaching zero returns true. Example: a user
        /// holding all five ids reaches zero on the fifth match, while a user holding four never
        /// does and gets false. A repeated matching Id counts again. Any exception, including a
        /// failed service call, is swallowed and gives false.
        /// </summary>
        public bool IsCCAdmin()
        {
            try
            {
                // Get permission list for connected user
                Autodesk.Connectivity.WebServices.Permis[] adminPermissions = m_conn.WebServiceManager.AdminService.GetPermissionsByUserId(m_conn.UserID);

                // Check if content creation members have sufficient permission for making content center edits
                int numNecessaryPerms = 5;
                foreach (Autodesk.Connectivity.WebServices.Permis perm in adminPermissions)
                {
                    if ((perm.Id == (long)VSAdminPermission.eLibraryInfoUpdate) ||
                        (perm.Id == (long)VSAdminPermission.eContentCategoryAdd) ||
                        (perm.Id == (long)VSAdminPermission.eContentPublish) ||
                        (perm.Id == (long)VSAdminPermission.eLibraryCreate) ||
                        (perm.Id == (long)VSAdminPermission.eLibraryDelete))
                        numNecessaryPerms--;

                    if (numNecessaryPerms == 0)
                        return true; // User is CC admin
                }
            }
            catch { }
            return false;
        }

        public void CreateLibrary(string libName, Guid libGuid)
        {
            try
            {
                // New libraries are always placed in CURRENT_PARTITION.
                m_conn.WebServiceManager.KnowledgeLibraryService.AddKnowledgeLibrary(libName, libGuid, CURRENT_PARTITION);
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public void DeleteLibrary(string libName)
        {
            try
            {
                m_conn.WebServiceManager.KnowledgeLibraryService.DeleteLibraryByName(libName);
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public void AddCategoryDomain(string libName, Domain domain)
        {
            try
            {
                // Only the domain's Name and the negation of IsVisible are sent; Id and Version
                // are not used.
                GetContentService(libName).AddCategoryDomain(domain.Name, !domain.IsVisible);
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public void AddCategories(string libName, Category[] categories, string domainName)
        {
            try
            {
                GetContentService(libName).AddCategories(domainName, Conversion.ClientToServer(categories));
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public void AddFamily(string libName, string lang, Guid familyId, Guid srcLibraryId, Guid srcFamilyId, Guid srcRevisionId, bool srcActive, FamilyAspect[] aspects, byte[][] aspectBlobs)
        {
            try
            {
                // The aspect headers are converted, while aspectBlobs is passed as given; the lang
                // and the Guid arguments go straight to the server.
                GetContentService(libName).AddFamilyFromLibrary(lang, familyId, srcLibraryId, srcFamilyId, srcRevisionId, srcActive, Conversion.ClientToServer(aspects), aspectBlobs);
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public void UpdateLibraryInfo(string libName, LibraryInfo info)
        {
            try
            {
                // info must be non-null: ClientToServer maps null to null, but the next line reads
                // info.EffectivePartitionId. The effective partition is sent in a second call
                // after the main update, each on a service freshly tagged for the same library. If
                // the first call throws, the second is not made.
                GetContentService(libName).UpdateLibraryInfo(Conversion.ClientToServer(info));
                GetContentService(libName).UpdateLibraryEffecPartitionId(info.EffectivePartitionId);
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public void UpdateDerivedFamilyLink(string libName, Guid familyId, long srcLibraryId, Guid srcRevisionId, bool active)
        {
            try
            {
                // srcLibraryId is a numeric id here, unlike the Guid taken by AddFamily.
                GetContentService(libName).UpdateDerivedFamilyLink_BumpRevision(familyId, srcLibraryId, srcRevisionId, active);
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }
    }
}
