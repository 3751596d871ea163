/*
 * Lightweight item entry: id, name, display texts, icon and a Marked flag. Name, DisplayName,
 * DisplayValue and Icon start null despite their non-null types.
 */
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem
{
    public class ConfigurationItemListDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = null!;
        public string DisplayName { get; set; } = null!;
        public string DisplayValue { get; set; } = null!;
        public string? Description { get; set; }
        public string Icon { get; set; } = null!;
        public Guid? CITypeIconFileResourceId { get; set; }
        public bool Marked { get; set; }

    }

}
