/*
 * Template root whose GetKeys gathers every attribute key from all categories in order, eagerly
 * into a new list, keeping duplicates.
 */
namespace Pelbefen.Web.DTO.Settings.ConfigurationTemplates
{
    public class ConfigurationTemplateDto : Common.BaseDto
    {
        public Guid Id { get; set; }
        public List<string> GetKeys()
        {
            return Categories.SelectMany(x => x.GetKeys()).ToList();
        }
        public List<ConfigurationCategoryTemplateDto> Categories { get; set; } = new List<ConfigurationCategoryTemplateDto>();
    }
}
