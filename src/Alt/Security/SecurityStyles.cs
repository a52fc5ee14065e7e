namespace Alt.Security
{
    /// <summary>
    /// 加解密方向
    /// </summary>
    public enum EDStyle
    {
        /// <summary>
        /// Members take values by declaration order, so reordering changes any stored number.
        /// </summary>
        Encrypt,
        Decrypt
    }

    /// <summary>
    /// 哈希算法类型
    /// </summary>
    public enum HashStyle
    {
        MD5,
        SHA1,
        SHA256,
        SHA384,
        SHA512
    }

    /// <summary>
    /// 对称加密算法类型
    /// </summary>
    public enum SAStyle
    {
        DES,
        RC2,
        Rijndael,
        TripleDES
    }
}
