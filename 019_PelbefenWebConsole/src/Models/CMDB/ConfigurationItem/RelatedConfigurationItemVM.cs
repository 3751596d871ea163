/*
 * Holds a configuration item seen from another item through a relation. It carries the relation
 * name, CI type, names of linked asset, document and organization, formatted structures and extra
 * display values.
 */
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem
{
    public class RelatedConfigurationItemVM
    {
        /// <summary>
        /// Copies each field one-to-one from the DTO.
        /// </summary>
        public RelatedConfigurationItemVM(RelatedConfigurationItemDto dto)
        {
            RelationName = dto.RelationName;
            CITypeName = dto.CITypeName;
            CITypeIconFileResourceId = dto.CITypeIconFileResourceId;
            CITypeIcon = dto.CITypeIcon;
            Id = dto.Id;
            Name = dto.Name;
            Description = dto.Description;
            AssetName = dto.AssetName;
            DocumentName = dto.DocumentName;
            OrganizationName = dto.OrganizationName;
            OrganizationalStructuresFormatted = dto.OrganizationalStructuresFormatted;
            // Assigns the DTO's dictionary itself, so both objects share one instance.
            Values = dto.Values;
        }

        /// <summary>
        /// The Display names give the labels used for these four fields in views.
        /// </summary>
        [Display(Name = "Relation")]
        public string RelationName { get; set; }
        [Display(Name = "CI type")]
        public string CITypeName { get; set; }
        public Guid? CITypeIconFileResourceId { get; set; }
        public string CITypeIcon { get; set; }
        public Guid Id { get; set; }
        [Display(Name = "Name")]
        public string Name { get; set; }
        [Display(Name = "Description")]
        public string Description { get; set; }
        public string AssetName { get; set; }
        public string DocumentName { get; set; }
        public string OrganizationName { get; set; }
        public string OrganizationalStructuresFormatted { get; set; }

        public Dictionary<string, string> Values { get; set; }
    }
}
