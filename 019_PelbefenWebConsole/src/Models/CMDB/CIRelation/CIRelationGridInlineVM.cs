/*
 * Holds one CI relation as a flat grid row. The constructor copies a CIRelationGridInlineDto field
 * by field, wraps the relation type, both configuration items and every approval in their own grid
 * view models, and converts the stored dates to local time. The computed members at the end build
 * text and flags from the copied values on every read, so they follow later changes to the
 * settable properties. RelationDisplayName reads parent -> relation type -> child and leaves empty
 * text where a part or its name is missing. CIRelationGridVM refers to these properties through
 * nameof when it builds its grid columns.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelation
{
    public class CIRelationGridInlineVM
    {
        /// <summary>
        /// dto.CreatingApprovals and dto.DisablingApprovals must not be null, since both are
        /// enumerated below. The nested view models are built straight from the dto's relation type
        /// and configuration items.
        /// </summary>
        public CIRelationGridInlineVM(CIRelationGridInlineDto dto)
        {
            Id = dto.Id;
            ConfigurationItemRelationType = new CIRelationTypeGridInlineVM(dto.ConfigurationItemRelationType);
            ParentConfigurationItem = new ConfigurationItemGridInlineVM(dto.ParentConfigurationItem);
            ChildConfigurationItem = new ConfigurationItemGridInlineVM(dto.ChildConfigurationItem);
            ParentConfigurationItemPersonDisabled = dto.ParentConfigurationItemPersonDisabled;
            ParentConfigurationItemPersonOrganization = dto.ParentConfigurationItemPersonOrganization;
            ChildConfigurationItemPersonDisabled = dto.ChildConfigurationItemPersonDisabled;
            ChildConfigurationItemPersonOrganization = dto.ChildConfigurationItemPersonOrganization;
            ParentConfigurationItemInventoryNo = dto.ParentConfigurationItemInventoryNo;
            ChildConfigurationItemInventoryNo = dto.ChildConfigurationItemInventoryNo;
            ParentConfigurationItemOrganizationalStructureFullPathName = dto.ParentConfigurationItemOrganizationalStructureFullPathName;
            ChildConfigurationItemOrganizationalStructureFullPathName = dto.ChildConfigurationItemOrganizationalStructureFullPathName;
            ParentConfigurationItemLocationStructureFullPathName = dto.ParentConfigurationItemLocationStructureFullPathName;
            ChildConfigurationItemLocationStructureFullPathName = dto.ChildConfigurationItemLocationStructureFullPathName;
            OrganizationalStructureName = dto.OrganizationalStructureName;
            LocationStructureName = dto.LocationStructureName;
            // Values and Attributes are assigned by reference, so this dictionary is the same
            // instance the dto holds.
            Values = dto.Values;
            Attributes = dto.Attributes;
            // New lists are created so each approval DTO can be wrapped in a
            // CIRelationApprovalGridInlineVM, keeping the order in which the dto enumerates them.
            CreatingApprovals = new();
            foreach (var attr in dto.CreatingApprovals)
                CreatingApprovals.Add(new CIRelationApprovalGridInlineVM(attr));
            // Same wrapping as for the creation approvals, kept in a separate list for the removal
            // side.
            DisablingApprovals = new();
            foreach (var attr in dto.DisablingApprovals)
                DisablingApprovals.Add(new CIRelationApprovalGridInlineVM(attr));
            CreatingIssueNumber = dto.CreatingIssueNumber;
            DisablingIssueNumber = dto.DisablingIssueNumber;
            CreatingIssueAuthor = dto.CreatingIssueAuthor;
            DisablingIssueAuthor = dto.DisablingIssueAuthor;
            CreatedBy = dto.CreatedBy;
            // ToLocalTime converts to the time zone of the process running this code; a value
            // whose Kind is Local is left as it is, and one whose Kind is Unspecified is treated
            // as UTC.
            CreatedDate = dto.CreatedDate.ToLocalTime();
            Disabled = dto.Disabled;
            DisabledBy = dto.DisabledBy;
            // The null-conditional keeps a missing disable date as null instead of converting it.
            DisabledDate = dto.DisabledDate?.ToLocalTime();
        }

        public Guid? Id { get; set; }

        //relation type
        public CIRelationTypeGridInlineVM ConfigurationItemRelationType { get; set; }

        //relation parent CI
        public ConfigurationItemGridInlineVM ParentConfigurationItem { get; set; }

        //relation child CI
        public ConfigurationItemGridInlineVM ChildConfigurationItem { get; set; }

        //parent person disabled status
        public bool? ParentConfigurationItemPersonDisabled { get; set; }

        //parent person organization
        public string ParentConfigurationItemPersonOrganization { get; set; }

        //child person disabled status
        public bool? ChildConfigurationItemPersonDisabled { get; set; }

        // child person organization
        public string ChildConfigurationItemPersonOrganization { get; set; }

        // parent CI inventory number
        public string ParentConfigurationItemInventoryNo { get; set; }

        // child CI inventory number
        public string ChildConfigurationItemInventoryNo { get; set; }

        //parent CI organizational structure name - full path
        public string ParentConfigurationItemOrganizationalStructureFullPathName { get; set; }

        //child CI organizational structure name - full path
        public string ChildConfigurationItemOrganizationalStructureFullPathName { get; set; }

        //parent CI location structure name - full path
        public string ParentConfigurationItemLocationStructureFullPathName { get; set; }

        //child CI location structure name - full path
        public string ChildConfigurationItemLocationStructureFullPathName { get; set; }

        //organizational structure name
        [Display(Name = "Organizational structure")]
        public string OrganizationalStructureName { get; set; }

        //location structure name
        [Display(Name = "Location structure")]
        public string LocationStructureName { get; set; }

        //attributes string to show in grid
        [Display(Name = "Attributes")]
        public string Attributes { get; set; }

        //list of attributes values
        public Dictionary<string, string> Values { get; set; }

        //creating approvals
        public List<CIRelationApprovalGridInlineVM> CreatingApprovals { get; set; }

        //disabling approvals
        public List<CIRelationApprovalGridInlineVM> DisablingApprovals { get; set; }

        //issue number creating
        [Display(Name = "Issue - creation")]
        public string CreatingIssueNumber { get; set; }

        //issue number disabling
        [Display(Name = "Issue - removal")]
        public string DisablingIssueNumber { get; set; }

        //issue author creating
        [Display(Name = "Issue author - creation")]
        public string CreatingIssueAuthor { get; set; }

        //issue author disabling
        [Display(Name = "Issue author - removal")]
        public string DisablingIssueAuthor { get; set; }

        [Display(Name = "Created by")]
        public string CreatedBy { get; set; }

        [Display(Name = "Created date")]
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// The grid shows IsActive, which is derived from this flag, rather than this property
        /// itself.
        /// </summary>
        public bool Disabled { get; set; }

        [Display(Name = "Disabled by")]
        public string? DisabledBy { get; set; }

        /// <summary>
        /// Null when the dto has no disable date; otherwise local time, like CreatedDate.
        /// </summary>
        [Display(Name = "Disabled date")]
        public DateTime? DisabledDate { get; set; }

        //computed grid fields
        public string RelationDisplayName => $"{ParentConfigurationItem?.Name} -> {ConfigurationItemRelationType?.Name} -> {ChildConfigurationItem?.Name}";

        /// <summary>
        /// Empty string when the list is null or has no entries. Otherwise each approval's ToString
        /// is joined by a bare comma, e.g. approvals rendering as "A" and "B" give "A,B". The text
        /// is rebuilt on every read.
        /// </summary>
        [Display(Name = "Approvals - creation")]
        public string CreatingApprovalsFormatted => CreatingApprovals == null || CreatingApprovals.Count() == 0 ? "" : string.Join(',', CreatingApprovals.Select(x => x.ToString()).ToList());

        /// <summary>
        /// Same rule as the creation list, applied to the removal approvals.
        /// </summary>
        [Display(Name = "Approvals - removal")]
        public string DisablingApprovalsFormatted => DisablingApprovals == null || DisablingApprovals.Count() == 0 ? "" : string.Join(',', DisablingApprovals.Select(x => x.ToString()).ToList());

        /// <summary>
        /// Inverse of Disabled: a row whose Disabled is false reports true here.
        /// </summary>
        [Display(Name = "Active")]
        public bool IsActive => !Disabled;
    }
}
