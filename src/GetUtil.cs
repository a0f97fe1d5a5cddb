/*
 * Reads Content Center library data from a Vault server through one signed-in Connection held in
 * m_conn. A caller first calls one of the three sign-in methods, which store the connection. Every
 * method that reaches the server then goes through m_conn, so those calls need a successful
 * sign-in first. Content calls get a ContentService from GetContentService, which tags it with the
 * library name, and each server result passes through Conversion into ProxyContent types. Server
 * exceptions are rethrown wrapped by ProxyExceptionUtil, and Dispose logs the connection out.
 */
using System;

using Autodesk.DataManagement.Client.Framework.Vault.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

using ProxyContent;
using ProxyContent.KnowledgeLibrary;
using ProxyContent.Content;
using System.Security.Principal;
using ProxyContent.TransferInterface;

namespace RCServerProxies
{
    public class GetUtil : IGetContent, IDisposable
    {
        /// <summary>
        /// Partition id sent when creating libraries and when listing libraries by partition.
        /// GetCurPartition returns it unchanged.
        /// </summary>
        internal const string CURRENT_PARTITION = "AI2025";

        /// <summary>
        /// Set only by a successful sign-in and cleared by Dispose; also used by SetUtil.
        /// </summary>
        protected Connection m_conn = null;

        public GetUtil()
        {
        }

        /// <summary>
        /// Sets the KnowledgeLibraryHeader on the service before returning it, so the following
        /// content call acts on the library named libName. Callers fetch it again for each call so
        /// the header always matches the library at hand.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.ContentService GetContentService(string libName)
        {
            Autodesk.Connectivity.WebServices.ContentService content = m_conn.WebServiceManager.ContentService;
            content.KnowledgeLibraryHeaderValue = new Autodesk.Connectivity.WebServices.KnowledgeLibraryHeader();
            content.KnowledgeLibraryHeaderValue.KnowledgeLibrary = libName;
            return content;
        }

        /// <summary>
        /// Logs out only a live connection, then drops the reference. A second Dispose finds m_conn
        /// null and does nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_conn != null && m_conn.IsConnected)
                ConnectionManager.LogOut(m_conn);
            m_conn = null;
        }

        public void SignIn(string userName, string userPassword, string knowledgeVault, string remoteHost)
        {
            LogInResult result = ConnectionManager.LogIn(remoteHost, knowledgeVault, userName, userPassword, AuthenticationFlags.Standard, null);
            if (result.Success)
            {
                m_conn = result.Connection;
                return;
            }

            // On failure, a server exception takes precedence over the error messages. If neither
            // is present, the method returns without throwing and m_conn keeps its previous value.
            if (result.Exception != null)
                throw ProxyExceptionUtil.GetWrappedServerException(result.Exception);
            else if (result.ErrorMessages.Count > 0)
            {
                // Each message is followed by a newline, so messages A and B become "A\nB\n".
                string errMsg = string.Empty;
                foreach (string msg in result.ErrorMessages.Values)
                    errMsg += msg + "\n";
                throw new Exception(errMsg);
            }
        }

        public void AnoymousSignIn(string remoteHost)
        {
            // Anonymous login passes an empty vault, user and password. Failure handling matches
            // SignIn.
            LogInResult result = ConnectionManager.LogIn(remoteHost, "", "", "", AuthenticationFlags.Anonymous, null);
            if (result.Success)
            {
                m_conn = result.Connection;
                return;
            }

            if (result.Exception != null)
                throw ProxyExceptionUtil.GetWrappedServerException(result.Exception);
            else if (result.ErrorMessages.Count > 0)
            {
                string errMsg = string.Empty;
                foreach (string msg in result.ErrorMessages.Values)
                    errMsg += msg + "\n";
                throw new Exception(errMsg);
            }
        }

        public void WASignIn(string knowledgeVault, string remoteHost)
        {
            // Windows authentication sends the current Windows account name with an empty
            // password.
            LogInResult result = ConnectionManager.LogIn(remoteHost, knowledgeVault, WindowsIdentity.GetCurrent().Name, "", AuthenticationFlags.WindowsAuthentication, null);
            if (result.Success)
            {
                m_conn = result.Connection;
                return;
            }

            if (result.Exception != null)
                throw ProxyExceptionUtil.GetWrappedServerException(result.Exception);
            else if (result.ErrorMessages.Count > 0)
            {
                string errMsg = string.Empty;
                foreach (string msg in result.ErrorMessages.Values)
                    errMsg += msg + "\n";
                throw new Exception(errMsg);
            }
        }

        public string GetCurPartition()
        {
            return CURRENT_PARTITION;
        }

        public KnowledgeLibrary[] GetAllLibraries()
        {
            try
            {
                // The server call and the conversion both sit inside the try, so a fault in either
                // is wrapped. Conversion also drops libraries with empty names.
                return Conversion.ServerToClient(m_conn.WebServiceManager.KnowledgeLibraryService.GetAllKnowledgeLibraries());
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public KnowledgeLibrary[] GetLibrariesByCurPartition()
        {
            try
            {
                // Same as GetAllLibraries, but the server filters by CURRENT_PARTITION.
                return Conversion.ServerToClient(m_conn.WebServiceManager.KnowledgeLibraryService.FindKnowledgeLibrariesByPartitionId(CURRENT_PARTITION));
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public LibraryInfo GetLibraryInfo(string libName)
        {
            // A null or empty name returns an empty LibraryInfo without contacting the server.
            if (string.IsNullOrEmpty(libName))
                return new LibraryInfo();
            try
            {
                return Conversion.ServerToClient(GetContentService(libName).GetLibraryInfo());
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public TableOfContents GetTOC(string libName, string lang)
        {
            try
            {
                // lang is passed through to the server call, which returns the table of contents
                // for that language.
                return Conversion.ServerToClient(GetContentService(libName).GetTableOfContents2(lang));
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public Domain[] GetCategoryDomains(string libName)
        {
            try
            {
                return Conversion.ServerToClient(GetContentService(libName).GetCategoryDomains());
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public Category[] GetCategories(string libName, string domainName, string lang)
        {
            try
            {
                return Conversion.ServerToClient(GetContentService(libName).GetCategories(domainName, lang));
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public FamilyAspect[] GetAllFamilyAspects(string libName, Guid familyId, out byte[][] aspectData)
        {
            try
            {
                // aspectData is filled by the server call together with the aspect headers. If the
                // call throws, the caller gets the wrapped exception and no data.
                return Conversion.ServerToClient(GetContentService(libName).GetAllFamilyAspects(familyId, out aspectData));
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public Family GetFamilyByGuid(string libName, Guid familyId)
        {
            try
            {
                // The family Guid is sent as the server's moniker.
                return Conversion.ServerToClient(GetContentService(libName).GetFamilyByMoniker(familyId));
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public FamilyAspect GetFamilyAspect(string libName, Guid familyId, string aspectName, string index, out byte[] aspectData)
        {
            try
            {
                return Conversion.ServerToClient(GetContentService(libName).GetFamilyAspect(familyId, aspectName, index, out aspectData));
            }
            catch (Exception e)
            {
                throw ProxyExceptionUtil.GetWrappedServerException(e);
            }
        }

        public bool IsUnmigratedLegacyLibrary(string libName)
        {
            // Always reports false without contacting the server.
            return false;
        }
    }
}
