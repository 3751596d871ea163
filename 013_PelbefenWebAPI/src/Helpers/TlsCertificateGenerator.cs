using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Pelbefen.Web.API.Helpers
{
    /// <summary>
    /// Makes the self-signed TLS certificate that the default HTTPS endpoint uses until an
    /// administrator configures a certificate of their own.
    /// </summary>
    public static class TlsCertificateGenerator
    {
        /// <summary>
        /// Writes a new PFX file (RSA 2048, server authentication, valid for localhost, the machine
        /// name and the loopback addresses) to the given path and returns its random password.
        /// </summary>
        public static string Create(string certificatePath)
        {
            var directory = System.IO.Path.GetDirectoryName(certificatePath);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            using var rsa = RSA.Create(2048);
            var request = new CertificateRequest($"CN={Environment.MachineName}", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

            var subjectAlternativeNames = new SubjectAlternativeNameBuilder();
            subjectAlternativeNames.AddDnsName("localhost");
            subjectAlternativeNames.AddDnsName(Environment.MachineName);
            subjectAlternativeNames.AddIpAddress(IPAddress.Loopback);
            subjectAlternativeNames.AddIpAddress(IPAddress.IPv6Loopback);
            request.CertificateExtensions.Add(subjectAlternativeNames.Build());
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, false));
            // 1.3.6.1.5.5.7.3.1 = TLS Web Server Authentication
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));

            var notBefore = DateTimeOffset.UtcNow.AddDays(-1);
            using var certificate = request.CreateSelfSigned(notBefore, notBefore.AddYears(5));

            var password = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24));
            File.WriteAllBytes(certificatePath, certificate.Export(X509ContentType.Pfx, password));
            return password;
        }
    }
}
