/*
 * Holds a configuration item for editing. Each optional link, such as asset, person, user group,
 * document, organization and the two structures, comes as a nullable id paired with a display
 * text. This lets current choices be shown without expanding related objects. License inventory
 * and virtual infrastructure links are ids only.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem
{
    public class ConfigurationItemToEditDto : BaseDto
    {        
        public Guid Id { get; set; }
        public Guid CITypeId { get; set; }
        public string Name { get; set; } = null!;
        /// <summary>
        /// Declared non-null but starts null, as does Name.
        /// </summary>
        public string DisplayValue { get; set; } = null!;
        public string? Description { get; set; }

        public Guid? AssetId { get; set; }
        public string? AssetDisplayValue { get; set; }

        public Guid? PersonId { get; set; }
        public string? PersonFullName { get; set; }

        public Guid? UserGroupId { get; set; }
        public string? UserGroupDisplayName { get; set; }

        public Guid? DocumentId { get; set; }
        public string? DocumentDisplayName { get; set; }

        public Guid? OrganizationId { get; set; }
        public string? OrganizationName { get; set; }

        public Guid? LocationStructureId { get; set; }
        public string? LocationStructureFullPathName { get; set; }

        public Guid? OrganizationalStructureId { get; set; }
        public string? OrganizationalStructureFullPathName { get; set; }

        public Guid? LicenseInventoryId { get; set; }
        public Guid? VInfrastructureElementId { get; set; }


        /// <summary>
        /// Defaults to false, so an item built without this field reads as not disabled.
        /// </summary>
        public bool Disabled { get; set; } = false;
        public DateTime? DeploymentDate { get; set; }
        public string? ObjectId { get; set; }
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public List<AttributeValueDto> AttributeValues { get; set; } = new List<AttributeValueDto>();

    }
}
