// Stand-in for the NetSparkleUpdater update framework: checks DSA signatures of the appcast and the
// update file against a public key.
using System.IO;
using System.Security.Cryptography;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;

namespace NetSparkleUpdater.SignatureVerifiers
{
    /// <summary>
    /// The public key is the base64 text of a DSA SubjectPublicKeyInfo, given directly or in a file
    /// beside the program; a signature is the base64 DSA signature of the SHA-1 hash of the data.
    /// </summary>
    public class DSAChecker : ISignatureVerifier
    {
        private readonly SecurityMode _securityMode;
        private readonly DSA? _publicKey;

        public DSAChecker(SecurityMode securityMode, string? publicKey = null, string? publicKeyFile = null)
        {
            _securityMode = securityMode;
            if (publicKey == null && publicKeyFile != null)
            {
                string path = Path.Combine(AppContext.BaseDirectory, publicKeyFile);
                if (File.Exists(path))
                    publicKey = File.ReadAllText(path);
            }
            if (!string.IsNullOrWhiteSpace(publicKey))
            {
                _publicKey = DSA.Create();
                _publicKey.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey.Trim()), out _);
            }
        }

        public ValidationResult VerifySignature(string? signature, byte[] data)
        {
            if (_publicKey == null)
                return _securityMode == SecurityMode.Strict ? ValidationResult.Invalid : ValidationResult.Unchecked;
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
