// Stand-in for the NetSparkleUpdater update framework: checks DSA signatures of the appcast and the
// update file against a public key.
using System.IO;
using System.Security.Cryptography;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;

namespace NetSparkleUpdater.SignatureVerifiers
{
    /// <summary>
    /// The public key is a DSA key as XML, as the updater's key tool writes it, given directly or
    /// in a file beside the program; a key that cannot be read leaves none, and without a key no
    /// signature passes (Strict, the only mode). A signature is the base64 DSA signature of the
    /// SHA-1 hash of the data.
    /// </summary>
    public class DSAChecker : ISignatureVerifier
    {
        private readonly DSA? _publicKey;

        public DSAChecker(SecurityMode securityMode, string? publicKey = null, string? publicKeyFile = null)
        {
            if (publicKey == null && publicKeyFile != null)
            {
                string path = Path.Combine(AppContext.BaseDirectory, publicKeyFile);
                if (File.Exists(path))
                    publicKey = File.ReadAllText(path);
            }
            if (!string.IsNullOrWhiteSpace(publicKey))
            {
                try
                {
                    var key = DSA.Create();
                    key.FromXmlString(publicKey.Trim());
                    _publicKey = key;
                }
                catch (Exception e) when (e is CryptographicException or FormatException)
                {
                    // An unreadable key leaves _publicKey null, so VerifySignature refuses everything.
                }
            }
        }

        public ValidationResult VerifySignature(string? signature, byte[] data)
        {
            if (_publicKey == null)
                return ValidationResult.Invalid;
            if (string.IsNullOrWhiteSpace(signature))
                return ValidationResult.Invalid;
            try
            {
                return _publicKey.VerifyData(data, Convert.FromBase64String(signature.Trim()), HashAlgorithmName.SHA1)
                    ? ValidationResult.Valid
                    : ValidationResult.Invalid;
            }
            catch (FormatException)
            {
                return ValidationResult.Invalid;
            }
        }
    }
}
