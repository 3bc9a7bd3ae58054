// Stand-in for the CefSharp browser library (renderer not rebuilt): the load error codes the sign-in browser names.
namespace CefSharp
{
    /// <summary>
    /// Why a load failed. None and Aborted (-3) keep the values the callers rely on; the other codes only need to be
    /// told apart, so this stand-in numbers them itself. The stand-in browser raises ConnectionRefused,
    /// NameNotResolved, TimedOut, SslProtocolError, InvalidUrl and Failed.
    /// </summary>
    public enum CefErrorCode
    {
        None = 0,
        Aborted = -3,
        /// <summary>
        /// From here each member is one more than the one before it, so CacheChecksumMismatch is
        /// -999 and CacheRace -997. In CefSharp these codes carry Chromium's net error numbers
        /// instead (Failed -2, TimedOut -7, ConnectionRefused -102). A value of this enum therefore
        /// matches CefSharp's by name, not by number.
        /// </summary>
        CacheLockTimeout = -1000,
        CacheChecksumMismatch, CacheChecksumReadFailure, CacheRace, CacheCreateFailure, CacheOpenFailure,
        CacheOperationNotSupported, CacheWriteFailure, CacheReadFailure, CacheMiss,
        ProxyAuthRequestedWithNoConnection, Http2CompressionError, Http2FrameSizeError, Http2FlowControlError,
        Http2InadequateTransportSecurity, QuicHandshakeFailed, ResponseHeadersTruncated, QuicProtocolError,
        IncompleteChunkedEncoding, ContentLengthMismatch, Http2PingFailed, Http2ServerRefusedStream,
        ResponseHeadersMultipleLocation, ResponseHeadersMultipleContentDisposition, PacNotInDhcp,
        IncompleteHttp2Headers, ResponseHeadersMultipleContentLength, ResponseBodyTooBigToDrain,
        UndocumentedSecurityLibraryStatus, MisconfiguredAuthEnvironment, UnexpectedSecurityLibraryStatus,
        MissingAuthCredentials, EncodingDetectionFailed, UnsupportedAuthScheme, InvalidAuthCredentials,
        Http2ProtocolError, NoSupportedProxies, UnrecognizedFtpDirectoryListingFormat, EncodingConversionFailed,
        SynReplyNotReceived, NetworkIoSuspended, ContentDecodingFailed, MalformedIdentity,
        RequestRangeNotSatisfiable, PacScriptFailed, ResponseHeadersTooBig, EmptyResponse, UnexpectedProxyAuth,
        MethodNotSupported, InvalidChunkedEncoding, InvalidResponse, UnsafePort, UnsafeRedirect,
        TooManyRedirects, UnknownUrlScheme, DisallowedUrlScheme, InvalidUrl, CertEnd,
        CertNameConstraintViolation, CertWeakKey, CertNonUniqueName, CertWeakSignatureAlgorithm, CertInvalid,
        CertRevoked, CertUnableToCheckRevocation, CertNoRevocationMechanism, CertContainsErrors,
        CertAuthorityInvalid, CertDateInvalid, CertCommonNameInvalid, SslClientAuthCertBadFormat,
        SocketSendBufferSizeUnchangeable, SocketReceiveBufferSizeUnchangeable, SocketSetSendBufferSizeError,
        SocketSetReceiveBufferSizeError, SslUnrecognizedNameAlert, SslServerCertChanged,
        WsThrottleQueueTooLarge, SslDecryptErrorAlert, ClientAuthCertTypeUnsupported,
        SslPinnedKeyNotInCertChain, SslBadPeerPublicKey, SslHandshakeNotCompleted, AddressInUse,
        WsProtocolError, MsgTooBig, SslClientAuthSignatureFailed, HttpsProxyTunnelResponseRedirect,
        TemporarilyThrottled, NetworkAccessDenied, NameResolutionFailed, ProxyCertificateInvalid,
        SslClientAuthCertNoPrivateKey, SslClientAuthPrivateKeyAccessDenied, PreconnectMaxSocketLimit,
        MandatoryProxyConfigurationFailed, ProxyConnectionFailed, ProxyAuthRequested, SslBadRecordMacAlert,
        SslDecompressionFailureAlert, WinsockUnexpectedWrittenBytes, SslNoRenegotiation, AlpnNegotiationFailed,
        SocksConnectionHostUnreachable, SocksConnectionFailed, HostResolverQueueTooLarge, ConnectionTimedOut,
        BadSslClientAuthCert, ProxyAuthUnsupported, SslRenegotiationRequested, SslVersionOrCipherMismatch,
        NoSslVersionsEnabled, TunnelConnectionFailed, SslClientAuthCertNeeded, AddressUnreachable,
        AddressInvalid, SslProtocolError, InternetDisconnected, NameNotResolved, ConnectionFailed,
        ConnectionAborted, ConnectionRefused, ConnectionReset, ConnectionClosed, SocketIsConnected,
        BlockedByAdministrator, NetworkChanged, BlockedByClient, FileVirusInfected, FileNoSpace,
        FilePathTooLong, FileExists, SocketNotConnected, UploadFileChanged, OutOfMemory, InsufficientResources,
        NotImplemented, AccessDenied, Unexpected, FileTooBig, TimedOut, FileNotFound, InvalidHandle,
        InvalidArgument, Failed, IoPending, InsecureResponse, NoPrivateKeyForCert, AddUserCertFailed,
        Pkcs12ImportBadPassword, Pkcs12ImportFailed, ImportCaCertNotCa, ImportCertAlreadyExists,
        ImportCaCertFailed, ImportServerCertFailed, Pkcs12ImportInvalidMac, Pkcs12ImportInvalidFile,
        Pkcs12ImportUnsupported, KeyGenerationFailed, PrivateKeyExportFailed, SelfSignedCertGenerationFailed,
        CertDatabaseChanged, DnsMalformedResponse, DnsServerRequiresTcp, DnsServerFailed, DnsTimedOut,
        DnsCacheMiss, DnsSearchEmpty, DnsSortError, DnsSecureResolverHostnameResolutionFailed, DnsNameHttpsOnly,
        DnsRequestCancelled, DnsNoMatchingSupportedAlpn, DnsSecureProbeRecordInvalid,
    }
}
