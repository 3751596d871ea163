/*
 * Holds one configuration setting's definition (a key, an optional translated name and
 * description, an override flag and an optional default value) and flattens it into a transfer
 * object for one language. Translations are resolved only at conversion time, so one template can
 * serve any language.
 */
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.ConfigurationTemplates
{
    public class ConfigurationAttributeTemplate
    {
        /// <summary>
        /// Only the key is required; when omitted, the override flag defaults to true and the
        /// default value to null.
        /// </summary>
        public ConfigurationAttributeTemplate(string key, Translation? name = null, Translation? description = null, bool canOverride = true, string? defaultValue = default)
        {
            this.Name = name;
            this.Description = description;
            this.Key = key;
            this.CanOverride = canOverride;
            this.DefaultValue = defaultValue;
        }
        public Translation? Name { get; set; }
        public Translation? Description { get; set; }
        public string Key { get; set; }
        public bool CanOverride { get; set; }
        public string? DefaultValue { get; set; }

        /// <summary>
        /// Name is read with a null check, like Description, so a template built without a
        /// name converts with a null name translation.
        /// </summary>
        public ConfigurationAttributeTemplateDto ToDto(LanguageCode languageCode)
        {
            return new ConfigurationAttributeTemplateDto
            {
                NameTranslated = Name?.GetText(languageCode),
                DescriptionTranslated = Description?.GetText(languageCode),
                Key = Key,
                CanOverride = CanOverride,
                DefaultValue = DefaultValue
            };
        }
    }
}
