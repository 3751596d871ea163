/*
 * Plain data describing one configuration attribute of a template; every member except CanOverride
 * may be null.
 */
namespace Pelbefen.Web.DTO.Settings.ConfigurationTemplates
{
    public class ConfigurationAttributeTemplateDto
    {
        public string? NameTranslated { get; set; }
        public string? DescriptionTranslated { get; set; }
        public string? Key { get; set; }
        public bool CanOverride { get; set; }
        public string? DefaultValue { get; set; }
    }
}
