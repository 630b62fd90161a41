/*
 * Declares the Win32 constants, structures and P/Invoke signatures needed to send an HTTP request
 * through WinINet, inspect the server's certificate chain with Crypt32, and enumerate or delete
 * WinINet cache entries. Nothing here holds state. A caller opens a session with InternetOpen,
 * connects with InternetConnect, and creates and sends a request with HttpOpenRequest and
 * HttpSendRequest. It may then query the certificate chain or read the body, and it closes every
 * handle with InternetCloseHandle. The structures mirror native layouts so that pointers returned
 * by the native calls can be read with Marshal.PtrToStructure.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Runtime.InteropServices.ComTypes;

namespace Zentato.AuthorizationClient.Native
{
    internal class WinINetNative
    {
        #region Internet Connect Constants

        public const int INTERNET_OPEN_TYPE_PRECONFIG = 0x0; //use Internet Explorer settings
        public const int INTERNET_OPEN_TYPE_DIRECT = 0x1; // use direct connection to the Internet (no proxy server)
        public const int INTERNET_OPEN_TYPE_PROXY = 0x3; //pass requests to a proxy
        public const int INTERNET_OPEN_TYPE_PRECONFIG_WITH_NO_AUTOPROXY = 0x4; //use Internet Explorer settings without AutoProxy
               
        /// <summary>
        /// Option number for InternetQueryOption or InternetSetOption that reads or changes a
        /// handle's proxy settings.
        /// </summary>
        public const int INTERNET_OPTION_PROXY = 38;
        /// <summary>
        /// Default ports for InternetConnect; 443 goes together with INTERNET_FLAG_SECURE on the
        /// request for HTTPS.
        /// </summary>
        public const int INTERNET_DEFAULT_HTTP_PORT = 80;
        public const int INTERNET_DEFAULT_HTTPS_PORT = 443;
        /// <summary>
        /// Value for InternetConnect's dwService that selects the HTTP service.
        /// </summary>
        public const int INTERNET_SERVICE_HTTP = 3;

        public const int INTERNET_FLAG_SECURE = 0x00800000;    // use PCT/SSL if applicable (HTTP)

        #endregion

        #region INTERNET_OPTION

        // query the trusted certification authority list sent by the server when the 
        // HTTP connection was established. 
        public const int INTERNET_OPTION_SERVER_CERT_CHAIN_CONTEXT = 105;
        /// <summary>
        /// Option for InternetSetOption whose value is an error mask. The mask constant below is
        /// typed UInt64 to fit that import's ref UInt64 buffer.
        /// </summary>
        public const int INTERNET_OPTION_ERROR_MASK = 62;

        #endregion

        #region INTERNET_ERROR_MASK_

        // combine security flag bits to cause InternetErrorDlg to return ERROR_SUCCESS when the user 
        // has said to ignore security problems with the certificate 
        public const UInt64 INTERNET_ERROR_MASK_COMBINED_SEC_CERT = 0x00000002;

        #endregion

        #region INTERNET_ERROR Constants

        /// <summary>
        /// WinINet error codes are offsets from this base: 12032 is INTERNET_ERROR_BASE + 32 and
        /// 12045 is + 45. They are read through Marshal.GetLastWin32Error after a failed call,
        /// which works because the imports set SetLastError.
        /// </summary>
        public const int INTERNET_ERROR_BASE = 12000;
        public const int ERROR_INTERNET_FORCE_RETRY = 12032;
        public const int ERROR_INTERNET_SEC_CERT_DATE_INVALID = 12037;
        /// <summary>
        /// The certificate and client-certificate errors here are the codes that InternetErrorDlg
        /// can present before a request is sent again.
        /// </summary>
        public const int ERROR_INTERNET_SEC_CERT_CN_INVALID = 12038;
        public const int ERROR_INTERNET_CLIENT_AUTH_CERT_NEEDED = 12044;
        public const int ERROR_INTERNET_SEC_CERT_ERRORS = 12055;
        public const int ERROR_INTERNET_INVALID_CA = 12045;

        #endregion

        #region InternetErrorDlg

        /// <summary>
        /// Flags for InternetErrorDlg, combined with a bitwise OR. CHANGE_OPTIONS lets the dialog
        /// store the user's choice on the request handle, and GENERATE_DATA makes it gather the
        /// data it needs from that handle.
        /// </summary>
        public const int FLAGS_ERROR_UI_FLAGS_CHANGE_OPTIONS = 0x2;
        public const int FLAGS_ERROR_UI_FLAGS_GENERATE_DATA = 0x4;

        // error codes returned by Win32 functions
        public const int ERROR_SUCCESS = 0x0;
        /// <summary>
        /// InternetErrorDlg returns ERROR_SUCCESS, ERROR_CANCELLED or ERROR_INTERNET_FORCE_RETRY;
        /// the last means the request should be sent again.
        /// </summary>
        public const int ERROR_CANCELLED = 1223; // The operation was canceled by the user.
        public const int ERROR_INVALID_HANDLE = 0x6;  // The handle is invalid.

        #endregion

        #region Cert Trust Status Constants

        /// <summary>
        /// Error bits tested against CERT_TRUST_STATUS.dwErrorStatus. Several can be set at once,
        /// so test with a bitwise AND: 0x21, for example, means both not time valid (0x1) and
        /// untrusted root (0x20).
        /// </summary>
        public const int CERT_TRUST_NO_ERROR = 0;
        public const int CERT_TRUST_IS_NOT_TIME_VALID = 0x00000001;
        public const int CERT_TRUST_IS_REVOKED = 0x00000004;
        public const int CERT_TRUST_IS_NOT_SIGNATURE_VALID = 0x00000008;
        public const int CERT_TRUST_IS_NOT_VALID_FOR_USAGE = 0x00000010;
        public const int CERT_TRUST_IS_UNTRUSTED_ROOT = 0x00000020;
        public const int CERT_TRUST_REVOCATION_STATUS_UNKNOWN = 0x00000040;
        public const int CERT_TRUST_IS_CYCLIC = 0x00000080;
        public const int CERT_TRUST_INVALID_EXTENSION = 0x00000100;
        public const int CERT_TRUST_INVALID_POLICY_CONSTRAINTS = 0x00000200;
        public const int CERT_TRUST_INVALID_BASIC_CONSTRAINTS = 0x00000400;
        public const int CERT_TRUST_INVALID_NAME_CONSTRAINTS = 0x00000800;
        public const int CERT_TRUST_HAS_NOT_SUPPORTED_NAME_CONSTRAINT = 0x00001000;
        public const int CERT_TRUST_HAS_NOT_DEFINED_NAME_CONSTRAINT = 0x00002000;
        public const int CERT_TRUST_HAS_NOT_PERMITTED_NAME_CONSTRAINT = 0x00004000;
        public const int CERT_TRUST_HAS_EXCLUDED_NAME_CONSTRAINT = 0x00008000;
        /// <summary>
        /// These upper error bits start at 0x01000000, leaving 0x00010000 to 0x00080000 to the
        /// chain-level errors below, which live in the same dwErrorStatus field.
        /// </summary>
        public const int CERT_TRUST_IS_OFFLINE_REVOCATION = 0x01000000;
        public const int CERT_TRUST_NO_ISSUANCE_CHAIN_POLICY = 0x02000000;
        public const int CERT_TRUST_IS_EXPLICIT_DISTRUST = 0x04000000;
        public const int CERT_TRUST_HAS_NOT_SUPPORTED_CRITICAL_EXT = 0x08000000;

        #endregion

        #region Cert Chain Status Constants

        /// <summary>
        /// Chain-level error bits, also read from dwErrorStatus and combined with the certificate
        /// errors above using the same bitwise tests.
        /// </summary>
        public const int CERT_TRUST_IS_PARTIAL_CHAIN = 0x00010000;
        public const int CERT_TRUST_CTL_IS_NOT_TIME_VALID = 0x00020000;
        public const int CERT_TRUST_CTL_IS_NOT_SIGNATURE_VALID = 0x00040000;
        public const int CERT_TRUST_CTL_IS_NOT_VALID_FOR_USAGE = 0x00080000;

        #endregion

        #region Cert Info Status Constants

        /// <summary>
        /// Info bits belong to dwInfoStatus, not dwErrorStatus, so
        /// CERT_TRUST_HAS_EXACT_MATCH_ISSUER can reuse 0x1 from CERT_TRUST_IS_NOT_TIME_VALID
        /// without a clash; the field being tested decides the meaning.
        /// </summary>
        public const int CERT_TRUST_HAS_EXACT_MATCH_ISSUER = 0x00000001;
        public const int CERT_TRUST_HAS_KEY_MATCH_ISSUER = 0x00000002;
        public const int CERT_TRUST_HAS_NAME_MATCH_ISSUER = 0x00000004;
        public const int CERT_TRUST_IS_SELF_SIGNED = 0x00000008;

        public const int CERT_TRUST_HAS_PREFERRED_ISSUER = 0x00000100;
        public const int CERT_TRUST_HAS_ISSUANCE_CHAIN_POLICY = 0x00000200;
        public const int CERT_TRUST_HAS_VALID_NAME_CONSTRAINTS = 0x00000400;
        public const int CERT_TRUST_IS_PEER_TRUSTED = 0x00000800;
        public const int CERT_TRUST_HAS_CRL_VALIDITY_EXTENDED = 0x00001000;
        public const int CERT_TRUST_IS_FROM_EXCLUSIVE_TRUST_STORE = 0x00002000;
        #endregion

        #region Cert Chain Context Info Status Constants

        /// <summary>
        /// Read from the chain context's dwInfoStatus. It has the same value as
        /// CERT_TRUST_IS_PARTIAL_CHAIN and is told apart only by the field it appears in.
        /// </summary>
        public const int CERT_TRUST_IS_COMPLEX_CHAIN = 0x00010000;

        #endregion

        #region Cert Name Constants

        /// <summary>
        /// Arguments to CertGetNameString: the simple display type goes in dwType, and the issuer
        /// flag in dwFlags returns the issuer's name instead of the subject's.
        /// </summary>
        public const int CERT_NAME_SIMPLE_DISPLAY_TYPE = 4;
        public const int CERT_NAME_ISSUER_FLAG = 0x1;

        #endregion

        #region Structures

        /// <summary>
        /// Two 32-bit halves of a count of 100-nanosecond intervals. The full value is
        /// ((long)dwHighDateTime &lt;&lt; 32) | (uint)dwLowDateTime, where the uint cast keeps a
        /// negative low half from setting the high bits; DateTime.FromFileTimeUtc converts it.
        /// </summary>
        public struct FILETIME
        {
            public int dwLowDateTime;
            public int dwHighDateTime;
        }

        //The CTL_USAGE structure is used to specify usage of an extended key.
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
        public struct CTL_USAGE
        {
            /// <summary>
            /// Number of string pointers in the array at rgpszUsageIdentifier.
            /// </summary>
            public int cUsageIdentifier;
            public IntPtr rgpszUsageIdentifier;
        }

        // The CTL_INFO structure contains an encoded CTL.
        [StructLayout(LayoutKind.Sequential)]
        public struct CTL_INFO
        {
            public int dwVersion;
            public CTL_USAGE SubjectUsage;
            public BLOB ListIdentifier;
            public BLOB SequenceNumber;
            public FILETIME ThisUpdate;
            public FILETIME NextUpdate;
            public CRYPT_ALGORITHM_IDENTIFIER SubjectAlgorithm;
            /// <summary>
            /// cCTLEntry counts CTL_ENTRY structures stored one after another at rgCTLEntry, so
            /// entry i starts at rgCTLEntry plus i times Marshal.SizeOf(typeof(CTL_ENTRY)).
            /// </summary>
            public int cCTLEntry;
            public IntPtr rgCTLEntry;
            public int cExtension;
            public IntPtr rgExtension;
        }

        // The CTL_ENTRY structure contains one CTL entry.
        [StructLayout(LayoutKind.Sequential)]
        public struct CTL_ENTRY
        {
            public BLOB SubjectIdentifier;
            /// <summary>
            /// cAttribute counts the CRYPT_ATTRIBUTE structures stored at rgAttribute.
            /// </summary>
            public int cAttribute;
            public IntPtr rgAttribute;
        }

        // The CERT_CHAIN_CONTEXT structure contains all simple chains from 
        // a connection to the root.
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_CHAIN_CONTEXT
        {
            /// <summary>
            /// rgpChain points to cChain pointers, each to a CERT_SIMPLE_CHAIN, so chain i is read
            /// with Marshal.ReadIntPtr(rgpChain, i * IntPtr.Size) followed by PtrToStructure.
            /// </summary>
            public int cbSize;
            /// <summary>
            /// Summary trust status for the whole context, tested with the same error and info bits
            /// as the individual elements.
            /// </summary>
            public CERT_TRUST_STATUS TrustStatus;
            public int cChain;
            public IntPtr rgpChain;
            public int cLowerQualityChainContext;
	        public IntPtr rgpLowerQualityChainContext;
            /// <summary>
            /// bool fields in these structures marshal as the 4-byte Win32 BOOL by default, which
            /// keeps the following fields at their native offsets.
            /// </summary>
            public bool fHasRevocationFreshnessTime;
            public int dwRevocationFreshnessTime;
        }

        // The CERT_SIMPLE_CHAIN structure contains a certificate chain from 
        // one CA certification to another.
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_SIMPLE_CHAIN
        {
            public int cbSize;
            public CERT_TRUST_STATUS TrustStatus;
            /// <summary>
            /// rgpElement is again an array of cElement pointers, each to a CERT_CHAIN_ELEMENT;
            /// element 0 is the end certificate, and the others lead toward the root.
            /// </summary>
            public int cElement;
            public IntPtr rgpElement;
            /// <summary>
            /// pTrustListInfo may be zero, so check it before reading a CERT_TRUST_LIST_INFO
            /// through it.
            /// </summary>
            public IntPtr pTrustListInfo;
            public bool fHasRevocationFreshnessTime;
            public int dwRevocationFreshnessTime;
        }

        // The CERT_CHAIN_ELEMENT structure contains information about each element 
        // in a simple chain.
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_CHAIN_ELEMENT
        {
            public int cbSize;
            /// <summary>
            /// Points to the CERT_CONTEXT of this element's certificate, which is the handle
            /// CertGetNameString takes.
            /// </summary>
            public IntPtr pCertContext;
            public CERT_TRUST_STATUS TrustStatus;
            /// <summary>
            /// pRevocationInfo may be zero; when it is set, it points to a CERT_REVOCATION_INFO.
            /// </summary>
            public IntPtr pRevocationInfo;
            public IntPtr pIssuanceUsage;
            public IntPtr pApplicationUsage;
            public string pwszExtendedErrorInfo;
        }

        // The CERT_REVOCATION_INFO structure contains information about 
        // the revocation of the certificate.
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_REVOCATION_INFO
        {
            public int cbSize;
            public int dwRevocationResult;
            public string pszRevocationOid;
            public IntPtr pvOidSpecificInfo;
            public bool fHasFreshnessTime;
            public int dwFreshnessTime;
        }

        // The CERT_TRUST_LIST_INFO structure specifies a list of trusted 
        // certificates from which the object was derived.
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_TRUST_LIST_INFO
        {
            public int cbSize;
            /// <summary>
            /// These point to a CTL_ENTRY and a CTL_CONTEXT as declared in this class.
            /// </summary>
            public IntPtr pCtlEntry;
            public IntPtr pCtlContext;
        };

        // The CERT_CONTEXT structure contains the result of an encoded certificate
        // encoded and decoded.
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_CONTEXT
        {
            public int dwCertEncodingType;
            /// <summary>
            /// pbCertEncoded and cbCertEncoded give the encoded certificate bytes; Marshal.Copy
            /// into a byte[cbCertEncoded] gets them into managed memory.
            /// </summary>
            public IntPtr pbCertEncoded;
            public int cbCertEncoded;
            /// <summary>
            /// Points to the decoded CERT_INFO for this certificate.
            /// </summary>
            public IntPtr pCertInfo;
            public IntPtr hCertStore;
        }

        // The CTL_CONTEXT structure contains the decoded CTL.
        [StructLayout(LayoutKind.Sequential)]
        public struct CTL_CONTEXT
        {
            public int dwMsgAndCertEncodingType;
            public IntPtr pbCtlEncoded;
            public int cbCtlEncoded;
            /// <summary>
            /// Points to the decoded CTL_INFO.
            /// </summary>
            public IntPtr pCtlInfo;
            public IntPtr hCertStore;
            public IntPtr hCryptMsg;
            public IntPtr pbCtlContent;
            public int cbCtlContent;
        }

        // The CERT_TRUST_STATUS structure contains trust information about
        // a certificate in a chain.
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_TRUST_STATUS
        {
            /// <summary>
            /// dwErrorStatus holds the error groups above and dwInfoStatus the info groups; an
            /// error status of zero equals CERT_TRUST_NO_ERROR.
            /// </summary>
            public int dwErrorStatus;
            public int dwInfoStatus;
        }

        /// <summary>
        /// Algorithm and bit string of a certificate's public key, embedded in CERT_INFO.
        /// </summary>
        [ StructLayout(LayoutKind.Sequential) ]
        public struct CERT_PUBLIC_KEY_INFO 
        {
            public CRYPT_ALGORITHM_IDENTIFIER Algorithm;
            public CRYPT_BIT_BLOB PublicKey;
        }

        // The CERT_INFO structure contains certificate information.
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_INFO 
        {
            public int dwVersion;
            /// <summary>
            /// The serial number blob holds its bytes in little-endian order, so they must be
            /// reversed to show the serial in the usual order.
            /// </summary>
            public BLOB SerialNumber;
            public CRYPT_ALGORITHM_IDENTIFIER SignatureAlgorithm;
            public BLOB Issuer;
            /// <summary>
            /// NotBefore and NotAfter bound the validity period and are converted like the FILETIME
            /// above.
            /// </summary>
            public FILETIME NotBefore;
            public FILETIME NotAfter;
            public BLOB Subject;
            public CERT_PUBLIC_KEY_INFO SubjectPublicKeyInfo;
            public CRYPT_BIT_BLOB IssuerUniqueId;
            public CRYPT_BIT_BLOB SubjectUniqueId;
            /// <summary>
            /// cExtension counts the CERT_EXTENSION structures stored consecutively at rgExtension.
            /// </summary>
            public int cExtension;
            public IntPtr rgExtension;
        }

        // The CRYPT_ATTRIBUTE structure provides information about an attribute.
        [StructLayout(LayoutKind.Sequential)]
        public struct CRYPT_ATTRIBUTE 
        {
            public string pszObjId;
            /// <summary>
            /// cValue counts the BLOB structures stored at rgValue.
            /// </summary>
            public int cValue;
            public IntPtr rgValue;
        }

        // The CRYPT_ALGORITHM_IDENTIFIER structure specifies an object identifier (OID)
        // that identifies a cryptographic algorithm and associated parameters.
        [StructLayout(LayoutKind.Sequential)]
        public struct CRYPT_ALGORITHM_IDENTIFIER 
        {
            public string pszObjId;
            public BLOB Parameters;
        }

        // The CERT_EXTENSION structure contains extended information associated 
        // with a certificate.
        [StructLayout(LayoutKind.Sequential)]
        public struct CERT_EXTENSION 
        {
            public string pszObjId;
            /// <summary>
            /// fCritical marks an extension that a verifier must understand in order to accept the
            /// certificate.
            /// </summary>
            public bool fCritical;
            public BLOB Value;
        }

        // The BLOB structure stores arbitrary data. It is useful for passing 
        // arbitrary data structures and for representing signatures, encrypted
        // data and so forth.
        [StructLayout(LayoutKind.Sequential)]
        public struct BLOB 
        {
            /// <summary>
            /// cbData is the byte count at pbData; Marshal.Copy of cbData bytes from pbData gives a
            /// managed array.
            /// </summary>
            public int cbData;
            public IntPtr pbData;
        }

        // The CRYPT_BIT_BLOB structure stores arbitrary data whose length is not
        // necessarily an integral number of bytes. 
        [ StructLayout(LayoutKind.Sequential) ]
        public struct CRYPT_BIT_BLOB 
        {
            public int cbData;
            public IntPtr pbData;
            /// <summary>
            /// cUnusedBits counts the bits in the last byte that are not part of the value; for
            /// example, cbData 2 with cUnusedBits 3 carries 13 bits.
            /// </summary>
            public int cUnusedBits;
        }

        #endregion

        #region From Wininet.h

        /// <summary>
        /// Returns the root session handle, or zero on failure with the error available from
        /// GetLastWin32Error; dwAccessType takes one of the INTERNET_OPEN_TYPE_* values.
        /// </summary>
        [DllImport("Wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr InternetOpen(
          [MarshalAs(UnmanagedType.LPTStr)]
          string lpszAgent,
          int dwAccessType,
          [MarshalAs(UnmanagedType.LPTStr)]
          string lpszProxyName,
          [MarshalAs(UnmanagedType.LPTStr)]
          string lpszProxyBypass,
          int dwFlags);

        /// <summary>
        /// Closes any WinINet handle, and a nonzero return means success; request and connection
        /// handles are closed before the session handle.
        /// </summary>
        [DllImport("Wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr InternetCloseHandle(
          IntPtr hInternet);

        /// <summary>
        /// nServerPort is Int16, so ports above 32767 must be passed through an unchecked cast;
        /// dwService takes INTERNET_SERVICE_HTTP.
        /// </summary>
        [DllImport("Wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr InternetConnect(
          IntPtr hInternet,
          [MarshalAs(UnmanagedType.LPTStr)]
          string lpszServerName,
          Int16 nServerPort,
          [MarshalAs(UnmanagedType.LPTStr)]
          string lpszUsername,
          [MarshalAs(UnmanagedType.LPTStr)]
          string lpszPassword,
          int dwService,
          int dwFlags,
          ref int dwContext);

        /// <summary>
        /// lplpszAcceptTypes takes IntPtr.Zero when no accept types are sent; dwFlags may carry
        /// INTERNET_FLAG_SECURE for HTTPS.
        /// </summary>
        [DllImport("Wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr HttpOpenRequest(
          IntPtr hConnect,
          [MarshalAs(UnmanagedType.LPTStr)]
          string lpszVerb,
          [MarshalAs(UnmanagedType.LPTStr)]
          string lpszObjectName,
          [MarshalAs(UnmanagedType.LPTStr)]
          string lpszVersion,
          [MarshalAs(UnmanagedType.LPTStr)]
          string lpszReferer,
          IntPtr lplpszAcceptTypes,
          int dwFlags,
          ref int dwContext);

        /// <summary>
        /// On failure, for instance a certificate error, the code in GetLastWin32Error can be
        /// passed to InternetErrorDlg before the request is sent again.
        /// </summary>
        [DllImport("Wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool HttpSendRequest(
          IntPtr hRequest,
          [MarshalAs(UnmanagedType.LPTStr)]
          string lpszHeaders,
          int dwHeadersLength,
          IntPtr lpOptional,
          int dwOptionalLength);

        /// <summary>
        /// The ref UInt64 buffer takes the error-mask constant declared above when the option is
        /// INTERNET_OPTION_ERROR_MASK.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true)]
        public static extern bool InternetSetOption(IntPtr hInternet,
                                                    int dwOption,
                                                    ref UInt64 lpBuffer,
                                                    int dwBufferLength);

        /// <summary>
        /// With INTERNET_OPTION_SERVER_CERT_CHAIN_CONTEXT, lpBuffer receives a pointer to a
        /// CERT_CHAIN_CONTEXT and lpdwBufferLength starts as IntPtr.Size. The chain is released
        /// with CertFreeCertificateChain once it has been read.
        /// </summary>
        [DllImport("Wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetQueryOption(
          IntPtr hInternet, 
          int dwOption,
          ref IntPtr lpBuffer,
          ref int lpdwBufferLength);

        /// <summary>
        /// dwError is the code from the failed HttpSendRequest, and dwFlags combines the
        /// FLAGS_ERROR_UI_FLAGS_* values.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true)]
        public static extern int InternetErrorDlg(IntPtr hWnd,
                                                  IntPtr hRequest,
                                                  int dwError,
                                                  int dwFlags,
                                                  IntPtr lppvData);

        /// <summary>
        /// Reports in dwNumberOfBytesAvailable how many bytes can be read now; a true return with
        /// zero bytes means the body has ended.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true)]
        public static extern bool InternetQueryDataAvailable(
                                                             IntPtr hFile,
                                                             ref int dwNumberOfBytesAvailable,
                                                             int dwFlags,
                                                             IntPtr dwContext);

        /// <summary>
        /// lpBuffer must be unmanaged memory of at least dwNumberOfBytesToRead bytes; keep reading
        /// until the call succeeds with zero bytes read.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true)]
        public static extern bool InternetReadFile(
                                                   IntPtr hFile,
                                                   IntPtr lpBuffer,
                                                   int dwNumberOfBytesToRead,
                                                   ref int dwNumberOfBytesRead);

        #endregion

        #region From Crypt32.h

        //  The CertFreeCertificateChain function releases a certificate chain context (CERT_CHAIN_CONTEXT)
        [DllImport("Crypt32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern void CertFreeCertificateChain(
            IntPtr pChainContext);

        //  The CertGetNameString function obtains the subject or issuer name from a certificate
        [DllImport("Crypt32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int CertGetNameString(
          IntPtr pCertContext,
          int dwType,
          int dwFlags,
          IntPtr pvTypePara,
          StringBuilder pszNameString,
          int cchNameString);

        #endregion

        #region From WinInet.h (cache)

        // This structure is used to get and set cache entries.
        [StructLayout(LayoutKind.Explicit, Size = 80, CharSet = CharSet.Ansi)]
        public struct INTERNET_CACHE_ENTRY_INFOA
        {
            /// <summary>
            /// Offsets advance by 4 for every IntPtr, so this layout matches the native structure
            /// only where pointers are 4 bytes wide. The 80-byte Size covers only the fixed part,
            /// because the native call writes the strings after it in the same buffer.
            /// </summary>
            [FieldOffset(0)]
            public uint dwStructSize;
            [FieldOffset(4)]
            public IntPtr lpszSourceUrlName;
            [FieldOffset(8)]
            public IntPtr lpszLocalFileName;
            [FieldOffset(12)]
            public uint CacheEntryType;
            [FieldOffset(16)]
            public uint dwUseCount;
            [FieldOffset(20)]
            public uint dwHitRate;
            [FieldOffset(24)]
            public uint dwSizeLow;
            [FieldOffset(28)]
            public uint dwSizeHigh;
            /// <summary>
            /// FILETIME fields take 8 bytes each, which gives offsets 32, 40, 48 and 56 and puts
            /// lpHeaderInfo at 64.
            /// </summary>
            [FieldOffset(32)]
            public System.Runtime.InteropServices.ComTypes.FILETIME LastModifiedTime;
            [FieldOffset(40)]
            public System.Runtime.InteropServices.ComTypes.FILETIME ExpireTime;
            [FieldOffset(48)]
            public System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
            [FieldOffset(56)]
            public System.Runtime.InteropServices.ComTypes.FILETIME LastSyncTime;
            [FieldOffset(64)]
            public IntPtr lpHeaderInfo;
            [FieldOffset(68)]
            public uint dwHeaderInfoSize;
            [FieldOffset(72)]
            public IntPtr lpszFileExtension;
            [FieldOffset(76)]
            public uint dwReserved; 
            /// <summary>
            /// dwReserved and dwExemptDelta share offset 76, mirroring a native union, so writing
            /// one overwrites the other.
            /// </summary>
            [FieldOffset(76)]
            public uint dwExemptDelta;
        } 

        /// <summary>
        /// The ANSI entry points are bound explicitly, so the pattern is marshaled as an ANSI string
        /// (LPStr). If the buffer is too small, the call fails and the size argument is updated to
        /// the size required.
        /// </summary>
        [DllImport("wininet", EntryPoint = "FindFirstUrlCacheEntryA", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr FindFirstUrlCacheEntry([MarshalAs(UnmanagedType.LPStr)] string lpszUrlSearchPattern, IntPtr lpFirstCacheEntryInfo, ref int lpdwFirstCacheEntryInfoBufferSize);

        /// <summary>
        /// Each call overwrites the buffer with the next entry. A false return with
        /// ERROR_NO_MORE_ITEMS ends the enumeration, and a too-small buffer fails and reports the
        /// size it needs, as for the first call.
        /// </summary>
        [DllImport("wininet", EntryPoint = "FindNextUrlCacheEntryA", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool FindNextUrlCacheEntry(IntPtr hFind, IntPtr lpNextCacheEntryInfo, ref int lpdwNextCacheEntryInfoBufferSize);

        /// <summary>
        /// Takes a pointer to an ANSI URL, such as lpszSourceUrlName read from an entry buffer, so
        /// no managed string is marshaled.
        /// </summary>
        [DllImport("wininet", EntryPoint = "DeleteUrlCacheEntryA", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool DeleteUrlCacheEntry(IntPtr lpszUrlName);

        #endregion
    }
}
