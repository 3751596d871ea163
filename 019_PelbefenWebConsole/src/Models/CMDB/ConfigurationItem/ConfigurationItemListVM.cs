/*
 * Holds one configuration item as shown in lists and pickers, with its text fields, icon and
 * marked flag.
 */
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem
{
    public class ConfigurationItemListVM
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string DisplayValue { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
        public Guid? CITypeIconFileResourceId { get; set; }
        public bool Marked { get; set; }

        public ConfigurationItemListVM()
        {
        }

        public ConfigurationItemListVM(ConfigurationItemListDto dto)
        {
            this.Id = dto.Id;
            // Marked items get a "[✓] " prefix on Name and DisplayName, but not on DisplayValue.
            // For example, a marked "Server" becomes "[✓] Server". Marked keeps the flag itself so
            // the prefix need not be parsed.
            this.Name = dto.Marked ? "[✓] " + dto.Name : dto.Name;
            this.DisplayName = dto.Marked ? "[✓] " + dto.DisplayName : dto.DisplayName;
            this.DisplayValue = dto.DisplayValue;
            this.Description = dto.Description;
            this.Icon = dto.Icon;
            this.Marked = dto.Marked;
            this.CITypeIconFileResourceId = dto.CITypeIconFileResourceId;
        }
    }
}
