/*
 * Edit model for a file repository whose type-specific settings are carried as one JSON string in
 * Configuration. DeserializeConfiguration fills PathConfiguration or S3Configuration from that
 * string according to Type, and decrypts the S3 secret key. SerializeConfiguration writes the
 * matching object back into Configuration. ApplyModelErrors replaces the default validation of
 * both nested objects with checks on only the fields the selected Type needs. It therefore has to
 * run on the bound model before ModelState validity is read.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding.Validation;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using System.Linq;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.Console.Models.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.FileRepository
{
    public class FileRepositoryVM : ModalContentVM, IErrorModelApplicable
    {
        public FileRepositoryVM() : base("Configuration/EditableFileRepository")
        {
        }

        public Guid Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string Name { get; set; }

        /// <summary>
        /// Raw JSON of the type-specific settings. The nested configuration objects match it only
        /// after one of the serialize methods has run.
        /// </summary>
        public string Configuration { get; set; }

        [Display(Name = "File repository type")]
        public FileRepositoryType Type { get; set; }

        [Display(Name = "Default")]
        public bool Default { get; set; }

        public PhysicalPathConfigurationVM PathConfiguration { get; set; }

        public S3ConfigurationVM S3Configuration { get; set; }

        public void ApplyModelErrors(ModelStateDictionary modelState, IStringLocalizer localizer)
        {
            var RequiredMessage = localizer["This field is required!"].Value;
            // Entries from default validation of both nested objects are dropped so that the
            // unused one cannot make the model invalid. For example, an empty Path no longer
            // blocks saving while Type is S3.
            modelState.Remove("PathConfiguration");
            modelState.Remove("S3Configuration");
            // ToList copies the matching keys first, because removing entries from the dictionary
            // while enumerating Keys would throw.
            foreach (var key in modelState.Keys.Where(k => k.StartsWith("PathConfiguration.") || k.StartsWith("S3Configuration.")).ToList())
            {
                modelState.Remove(key);
            }

            // Only the fields of the selected type are checked again, each with the same localized
            // required message.
            if (Type == FileRepositoryType.DIR)
            {
                ParameterValidationExtension.ValidateParameter("Path", PathConfiguration?.Path, modelState, RequiredMessage);
            }

            if (Type == FileRepositoryType.S3)
            {
                ParameterValidationExtension.ValidateParameter("BucketName", S3Configuration?.BucketName, modelState, RequiredMessage);
                ParameterValidationExtension.ValidateParameter("AccessKey", S3Configuration?.AccessKey, modelState, RequiredMessage);
            }                
        }

        public void DeserializeConfiguration()
        {
            if (Type == FileRepositoryType.DIR)
            {
                PathConfiguration = JsonConvert.DeserializeObject<PhysicalPathConfigurationVM>(Configuration);
            }

            // S3 also needs a non-null Configuration, so a repository with no stored settings
            // keeps S3Configuration as it was.
            if(Type == FileRepositoryType.S3 && Configuration != null)
            {
                S3Configuration = JsonConvert.DeserializeObject<S3ConfigurationVM>(Configuration);
                // Only a non-null secret is passed to Decrypt, because a missing key has nothing
                // to decrypt.
                if (S3Configuration?.SecretAccessKey != null) { 
                    S3Configuration.SecretAccessKey = SecretCryptography.Decrypt(S3Configuration.SecretAccessKey);
                }
            }
        }

        public void SerializeConfiguration()
        {
            if (Type == FileRepositoryType.DIR)
            {
                Configuration = JsonConvert.SerializeObject(PathConfiguration);  
            }

            // A null S3Configuration leaves Configuration unchanged instead of writing JSON null.
            if (Type == FileRepositoryType.S3 && S3Configuration != null)
            {
                Configuration = JsonConvert.SerializeObject(S3Configuration);
            }
        }
    }

    public class PhysicalPathConfigurationVM
    {
        [Display(Name = "Path")]
        [Required(ErrorMessage = "Path is required!")]
        public string Path { get; set; }

        public PhysicalPathConfigurationVM()
        {

        }
    }

    public class S3ConfigurationVM
    {
        [Display(Name = "Instance address")]
        public string InstanceAddress { get; set; }

        [Required]
        [Display(Name = "Bucket")]
        public string BucketName { get; set; }

        [Display(Name = "Region")]
        public string? Region { get; set; }

        [Required]
        [Display(Name = "Access key")]
        public string AccessKey { get; set; }

        /// <summary>
        /// ValidateNever turns model validation off for this property, so an empty secret does not
        /// make the model invalid.
        /// </summary>
        [ValidateNever]
        [Display(Name = "Secret access key")]
        public string SecretAccessKey { get; set; }
    }
}
