/*
 * View model for a SAML credential: four required endpoint and audience strings, an optional
 * tenant id, and signing-certificate data. The certificate data is split between stored fields
 * (file id, password) and upload-only fields.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.Settings.Credentials
{
    public class SamlCredentialDataVM : CredentialDataVM
    {
        public string? TenantId { get; set; }

        [Required]
        public string Issuer { get; set; }

        [Required]
        public string SingleSignOnDestination { get; set; }

        [Required]
        public string AllowedAudienceUris { get; set; }

        [Required]
        public string AssertionConsumerServiceUrl { get; set; }

        public string? SignatureValidationCertificateFileId { get; set; }

        public string? SignatureValidationCertificatePassword { get; set; }

        /// <summary>
        /// The uploaded file, its name and its size carry JsonIgnore, so Newtonsoft serialization
        /// of this model keeps only the certificate file id and password.
        /// </summary>
        [JsonIgnore]
        public IFormFile? SignatureValidationCertificateFile { get; set; }

        [JsonIgnore]
        public string? SignatureValidationCertificateFileName { get; set; }

        [JsonIgnore]
        public long SignatureValidationCertificateFileSize { get; set; }
    }
}
