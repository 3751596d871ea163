/*
 * Flattens a configuration item into one grid row. The type, asset, person, document and
 * organization appear as name strings, next to formatted structure and relation text and nested
 * virtual infrastructure and asset summaries. Values and Relations are string-to-string maps that
 * start empty rather than null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Virtualization;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem
{
    public class ConfigurationItemGridInlineDto : BaseDto
    {        
        public Guid Id { get; set; }
     
        public string? CITypeName { get; set; }
        public Guid? CITypeIconFileResourceId { get; set; }
        /// <summary>
        /// The type icon comes both as a file resource id and as a string.
        /// </summary>
        public string? CITypeIcon { get; set; }
        public string Name { get; set; } = null!;
        public string? Description { get; set; }
        public string? AssetName { get; set; }
        public string? PersonFullName { get; set; }
        public string? DocumentName { get; set; }
        public string? OrganizationName { get; set; }
        public string? OrganizationalStructuresFormatted { get; set; }
        /// <summary>
        /// A plain string here, kept apart from LocationStructureFullPathName further down.
        /// </summary>
        public string? LocationStructure { get; set; }
        public bool Disabled { get; set; } = false;
        public string? RelationsFormatted { get; set; }
        public DateTime? DeploymentDate { get; set; }

        public VInfrastructureElementDto? VInfrastructureElement { get; set; }
        public AssetGridInlineDto? Asset { get; set; }

        public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> Relations { get; set; } = new Dictionary<string, string>();

        public string? OrganizationalStructureFullPathName { get; set; }
        public string? LocationStructureFullPathName { get; set; }
    }
}
