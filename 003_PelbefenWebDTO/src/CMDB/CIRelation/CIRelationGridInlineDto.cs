/*
 * Flattens one relation between two configuration items into a single grid row. Parent and child
 * item summaries are nested. Each side's person status, inventory number and full structure paths
 * are repeated as flat fields, so a grid can bind to them directly. Attribute data comes both as
 * one Attributes string and, in Values, keyed per column. Creation and disabling each carry an
 * issue number, an issue author and a list of approval entries.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.CIRelation
{
    public class CIRelationGridInlineDto : BaseDto
    {
        /// <summary>
        /// Nullable here, unlike the non-nullable Id of CIRelationDto.
        /// </summary>
        public Guid? Id { get; set; }
        public CIRelationTypeGridInlineDto? ConfigurationItemRelationType { get; set; }

        public ConfigurationItemGridInlineDto? ParentConfigurationItem { get; set; }

        public ConfigurationItemGridInlineDto? ChildConfigurationItem { get; set; }

        public bool? ParentConfigurationItemPersonDisabled { get; set; }
        public string? ParentConfigurationItemPersonOrganization { get; set; }

        public bool? ChildConfigurationItemPersonDisabled { get; set; }
        public string? ChildConfigurationItemPersonOrganization { get; set; }

        public string? ParentConfigurationItemInventoryNo { get; set; }
        public string? ChildConfigurationItemInventoryNo { get; set; }

        public string? ParentConfigurationItemOrganizationalStructureFullPathName { get; set; }
        public string? ChildConfigurationItemOrganizationalStructureFullPathName { get; set; }

        public string? ParentConfigurationItemLocationStructureFullPathName { get; set; }
        public string? ChildConfigurationItemLocationStructureFullPathName { get; set; }

        public string? OrganizationalStructureName { get; set; }
        public string? LocationStructureName { get; set; }

        public string? Attributes { get; set; }

        // Além disso, precisa dos valores individuais para cada coluna de atributo
        public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();

        public string ? CreatingIssueNumber { get; set; }
        public string? DisablingIssueNumber { get; set; }

        public string? CreatingIssueAuthor { get; set; }
        public string? DisablingIssueAuthor { get; set; }

        /// <summary>
        /// Both approval lists start empty, so a row with no approvals yields zero entries rather
        /// than null.
        /// </summary>
        public List<CIRelationApprovalGridInlineDto> CreatingApprovals { get; set; } = new List<CIRelationApprovalGridInlineDto>();
        public List<CIRelationApprovalGridInlineDto> DisablingApprovals { get; set; } =new List<CIRelationApprovalGridInlineDto>();

        public string? CreatedBy { get; set; }
        /// <summary>
        /// Not nullable, unlike DisabledDate, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public bool Disabled { get; set; } = false;
        public string? DisabledBy { get; set; }
        public DateTime? DisabledDate { get; set; }
    }
}
