/*
 * Top-level configuration template identified by an id, holding the root categories and an
 * optional validation callback. Validate wraps the supplied values in a fresh context, lets the
 * callback act on it and returns that context. GetKeys flattens every attribute key in the tree.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.ConfigurationTemplates
{
    public class ConfigurationTemplate : BaseModel
    {
        private Action<ConfigurationValidationContext>? validator;

        public List<ConfigurationCategoryTemplate> Categories { get; set; } = new List<ConfigurationCategoryTemplate>();

        public ConfigurationTemplate(Guid id, Action<ConfigurationValidationContext>? validator = null)
        {
            this.Id = id;
            this.validator = validator;
        }

        public ConfigurationTemplateDto ToDto(LanguageCode languageCode)
        {
            return new ConfigurationTemplateDto
            {
                Id = Id,
                Categories = Categories.ConvertAll(x => x.ToDto(languageCode))
            };
        }

        public ConfigurationValidationContext Validate(Dictionary<string, string> valueOfConfiguration)
        {
            var context = new ConfigurationValidationContext(valueOfConfiguration);
            // With no validator, the fresh context is returned as built.
            if (validator != null)
            {
                validator(context);
            }
            return context;
        }

        public List<string> GetKeys()
        {
            // Materializes the lazy per-category key sequences into one list, keeping category
            // order.
            return Categories.SelectMany(x => x.GetKeys()).ToList();
        }
    }
}
