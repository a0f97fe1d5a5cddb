using System;

namespace ProxyContent
{
    public static class ProxyExceptionUtil
    {
        /// <summary>
        /// The exception the proxies throw on a server failure: it carries the server's message and
        /// keeps the server's exception as InnerException.
        /// </summary>
        public static Exception GetWrappedServerException(Exception e)
        {
            return new Exception(e.Message, e);
        }
    }
}
