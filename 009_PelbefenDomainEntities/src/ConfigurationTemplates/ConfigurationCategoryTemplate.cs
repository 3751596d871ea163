/*
 * Forms a tree of configuration categories, each holding child categories and attribute templates.
 * Conversion and key listing both recurse through the children, so one call on a category covers
 * its whole subtree.
 */
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.ConfigurationTemplates
{
    public class ConfigurationCategoryTemplate
    {
        public ConfigurationCategoryTemplate(Translation name, ConfigurationCategoryTemplateTag? tag = default)
        {
            this.Name = name;
            Tag = tag;
        }
        public Translation Name { get; set; }
        public ConfigurationCategoryTemplateTag? Tag { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so ToDto and GetKeys can iterate them without
        /// checks.
        /// </summary>
        public List<ConfigurationCategoryTemplate> Children { get; set; } = new List<ConfigurationCategoryTemplate>();
        public List<ConfigurationAttributeTemplate> Attributes { get; set; } = new List<ConfigurationAttributeTemplate>();


        /// <summary>
        /// Converts the whole subtree with the same language code, so the result mirrors the tree's
        /// shape.
        /// </summary>
        internal ConfigurationCategoryTemplateDto ToDto(LanguageCode languageCode)
        {
            return new ConfigurationCategoryTemplateDto
            {
                NameTranslated = Name.GetText(languageCode),
                Tag = Tag,
                Children = Children.ConvertAll(x => x.ToDto(languageCode)),
                Attributes = Attributes.ConvertAll(x => x.ToDto(languageCode))
            };
        }

        /// <summary>
        /// Yields keys lazily, depth-first, with all descendant keys before this category's own.
        /// For example, a child holding key "a" and an own attribute "b" give the order a, b.
        /// Duplicate keys across categories are kept.
        /// </summary>
        public IEnumerable<string> GetKeys()
        {
            foreach (var child in Children)
            {
                foreach (var key in child.GetKeys())
                {
                    yield return key;
                }
            }
            foreach (var key in Attributes)
            {
                yield return key.Key;
            }
        }
    }
}
