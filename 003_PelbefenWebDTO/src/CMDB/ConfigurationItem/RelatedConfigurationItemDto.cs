/*
 * Describes an item reached through a relation. It holds the relation name, the type name and
 * icon, and the item's own id, name and description. It also holds the names of the linked asset,
 * document and organization, formatted structures, and a per-column Values map that starts empty.
 */
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem
{
    public class RelatedConfigurationItemDto : BaseDto
    {
        public string? RelationName { get; set; }
        public string? CITypeName { get; set; }
        public Guid? CITypeIconFileResourceId { get; set; }
        public string? CITypeIcon { get; set; }
        public Guid Id { get; set; }
        public string Name { get; set; } = null!;
        public string? Description { get; set; }
        public string? AssetName { get; set; }
        public string? DocumentName { get; set; }
        public string? OrganizationName { get; set; }
        public string? OrganizationalStructuresFormatted { get; set; }    

        public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();
    }
}
