/*
 * Node in a configuration template tree that holds child categories and attributes; GetKeys
 * flattens them into attribute keys.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.ConfigurationTemplates
{
    public class ConfigurationCategoryTemplateDto
    {
        public string? NameTranslated { get; set; }
        public ConfigurationCategoryTemplateTag? Tag { get; set; }
        /// <summary>
        /// Depth-first and lazy: each child's keys come before this category's own. A category with
        /// attribute k1 and a child holding k2 yields k2, then k1. Duplicates and null keys pass
        /// through, and a new category yields nothing because both lists start empty.
        /// </summary>
        public IEnumerable<string> GetKeys()
        {
            foreach (var x in Children)
            {
                foreach (var key in x.GetKeys())
                {
                    yield return key;
                }
            }
            foreach (var attribute in Attributes)
            {
                yield return attribute.Key;
            }
        }
        public List<ConfigurationCategoryTemplateDto> Children { get; set; } = new List<ConfigurationCategoryTemplateDto>();
        public List<ConfigurationAttributeTemplateDto> Attributes { get; set; } = new List<ConfigurationAttributeTemplateDto>();
    }
}
