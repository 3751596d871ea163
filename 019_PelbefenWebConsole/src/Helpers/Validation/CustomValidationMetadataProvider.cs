using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;

namespace Pelbefen.Web.Console.Helpers.Validation
{
    /// <summary>
    /// Marks a property carrying <see cref="TranslationRequiredAttribute"/> as required in its model
    /// metadata, as MVC does by itself only for [Required].
    /// </summary>
    public class CustomValidationMetadataProvider : IValidationMetadataProvider
    {
        public void CreateValidationMetadata(ValidationMetadataProviderContext context)
        {
            if (context.Attributes.OfType<TranslationRequiredAttribute>().Any())
            {
                context.ValidationMetadata.IsRequired = true;
            }
        }
    }
}
