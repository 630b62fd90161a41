/*
 * Wraps raw WinINet calls for sign-out work: FileCache.Clear calls SendRequest to hit logout
 * addresses and calls ClearIECache when either request fails. SendRequest opens a session, a
 * connection and a secure request in turn, throws at the first step that fails, and closes
 * whatever handles were opened. ClearIECache walks the URL cache and deletes every entry whose
 * source URL contains a given host, swallowing any exception. Neither method keeps state between
 * calls; each call owns its own handles and buffer.
 */
namespace Zentato.AuthorizationClient.Native
{
    using System;
    using System.Runtime.InteropServices;
    using System.ComponentModel;

    /// <summary>
    /// The internal browser.
    /// </summary>
    internal sealed class InternalBrowser
    {
        /// <summary>
        /// Sends the http/https request.
        /// </summary>
        /// <param name="server">
        /// The server.
        /// </param>
        /// <param name="httpVerb">
        /// The http verb.
        /// </param>
        /// <param name="address">
        /// The address.
        /// </param>
        /// <exception cref="Exception">
        /// </exception>
        public void SendRequest(string server, string httpVerb, string address)
        {
            // Handles start at zero so the finally block can tell which opens succeeded and close
            // only those.
            var hInternet = IntPtr.Zero;
            var hConnect = IntPtr.Zero;
            var hRequest = IntPtr.Zero;

            try
            {
                // INTERNET_OPEN_TYPE_PRECONFIG takes proxy settings from the system configuration,
                // so the proxy name and bypass list are left null.
                hInternet = WinINetNative.InternetOpen(
                    "AuthorizationClient",
                    WinINetNative.INTERNET_OPEN_TYPE_PRECONFIG,
                    null,
                    null,
                    0);

                if (hInternet == IntPtr.Zero)
                {
                    // The Win32 error is read right after the failed call, and both the message
                    // and the inner Win32Exception carry it.
                    throw new Exception(
                        "InternetOpen error #" + Marshal.GetLastWin32Error(),
                        new Win32Exception(Marshal.GetLastWin32Error()));
                }

                var err = 0;
                // The port is fixed at 443, so server must be a bare host name; FileCache.Clear
                // passes Uri.Host.
                hConnect = WinINetNative.InternetConnect(
                    hInternet,
                    server,
                    443,
                    null,
                    null,
                    WinINetNative.INTERNET_SERVICE_HTTP,
                    0,
                    ref err);

                if (hConnect == IntPtr.Zero)
                {
                    throw new Exception(
                        "InternetConnect error #" + Marshal.GetLastWin32Error(),
                        new Win32Exception(Marshal.GetLastWin32Error()));
                }

                // address is the object path sent to that host, such as the query string built in
                // FileCache.Clear, and INTERNET_FLAG_SECURE sends it over TLS to match port 443.
                hRequest = WinINetNative.HttpOpenRequest(
                    hConnect,
                    httpVerb,
                    address,
                    null,
                    null,
                    IntPtr.Zero,
                    WinINetNative.INTERNET_FLAG_SECURE,
                    ref err);

                if (hRequest == IntPtr.Zero)
                {
                    throw new Exception(
                        "HttpOpenRequest error #" + Marshal.GetLastWin32Error(),
                        new Win32Exception(Marshal.GetLastWin32Error()));
                }

                // The request is sent with no extra headers and no body, and the response is never
                // read, so success only means the send completed.
                if (!WinINetNative.HttpSendRequest(hRequest, null, 0, IntPtr.Zero, 0))
                {
                    throw new Exception(
                        "HttpOpenRequest error #" + Marshal.GetLastWin32Error(),
                        new Win32Exception(Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                // Handles are closed in the reverse order of opening: request, then connection,
                // then session.
                if (hRequest != IntPtr.Zero)
                {
                    WinINetNative.InternetCloseHandle(hRequest);
                }

                if (hConnect != IntPtr.Zero)
                {
                    WinINetNative.InternetCloseHandle(hConnect);
                }

                if (hInternet != IntPtr.Zero)
                {
                    WinINetNative.InternetCloseHandle(hInternet);
                }
            }
        }

        /// <summary>
        /// Delete the cookies cache entries.
        /// </summary>
        /// <param name="url">
        /// The url.
        /// </param>
        public void ClearIECache(string url)
        {
            try
            {
                var host = new Uri(url).Host;
                var cacheEntryInfoBufferSizeInitial = 0;
                var cacheEntryInfoBufferSize = 0;
                var cacheEntryInfoBuffer = IntPtr.Zero;
                var nextFound = false;

                WinINetNative.INTERNET_CACHE_ENTRY_INFOA internetCacheEntry;
                // With no buffer this call fails as a size query and writes the needed byte count
                // into cacheEntryInfoBufferSizeInitial.
                var result = WinINetNative.FindFirstUrlCacheEntry(null, IntPtr.Zero, ref cacheEntryInfoBufferSizeInitial);
                if (result == IntPtr.Zero)
                {
                    var error = Marshal.GetLastWin32Error();
                    // These two codes are treated as an empty cache, so the method returns without
                    // deleting anything.
                    if (259 == error || 2 == error)
                    {
                        return;
                    }
                }

                // Prepare the buffer and get the cache entry.  
                cacheEntryInfoBufferSize = cacheEntryInfoBufferSizeInitial;
                cacheEntryInfoBuffer = Marshal.AllocHGlobal(cacheEntryInfoBufferSize);                
                result = WinINetNative.FindFirstUrlCacheEntry(null, cacheEntryInfoBuffer, ref cacheEntryInfoBufferSizeInitial);
                
                // The loop handles at most 1001 entries, reusing the find handle from
                // FindFirstUrlCacheEntry.
                for (var i = 0; i <= 1000; i++)
                {
                    internetCacheEntry =
                        (WinINetNative.INTERNET_CACHE_ENTRY_INFOA)
                        Marshal.PtrToStructure(
                            cacheEntryInfoBuffer,
                            typeof(WinINetNative.INTERNET_CACHE_ENTRY_INFOA));
                    var url2 = Marshal.PtrToStringAnsi(internetCacheEntry.lpszSourceUrlName);

                    // The size argument is reset to the current buffer size because each FindNext
                    // call overwrites it.
                    cacheEntryInfoBufferSizeInitial = cacheEntryInfoBufferSize;
                    if (url2.Contains(host))
                    {
                        WinINetNative.DeleteUrlCacheEntry(internetCacheEntry.lpszSourceUrlName);
                    }

                    nextFound = WinINetNative.FindNextUrlCacheEntry(
                             result,
                             cacheEntryInfoBuffer,
                             ref cacheEntryInfoBufferSizeInitial);
                    if (!nextFound)
                    {
                        var error = Marshal.GetLastWin32Error();
                        // The same two codes end the enumeration here as they do after the first
                        // find.
                        if (259 == error || 2 == error)
                        {
                            break;
                        }
                    }

                    // If FindNext failed and asked for more bytes than the buffer holds, the
                    // buffer is enlarged and the call repeated, so the next pass reads the entry
                    // that did not fit.
                    if (!nextFound 
                        && cacheEntryInfoBufferSizeInitial > cacheEntryInfoBufferSize)
                    {
                        cacheEntryInfoBufferSize = cacheEntryInfoBufferSizeInitial;
                        cacheEntryInfoBuffer = Marshal.ReAllocHGlobal(
                            cacheEntryInfoBuffer, 
                            (IntPtr)cacheEntryInfoBufferSize);

                        nextFound = WinINetNative.FindNextUrlCacheEntry(
                            result, 
                            cacheEntryInfoBuffer, 
                            ref cacheEntryInfoBufferSizeInitial);
                    }
                }

                // Any exception from the enumeration is swallowed by the catch, so a
                // cache-clearing failure never reaches FileCache.Clear.
                Marshal.FreeHGlobal(cacheEntryInfoBuffer);
            }
            catch
            {
                // ignored
            }
        }
    }
}
