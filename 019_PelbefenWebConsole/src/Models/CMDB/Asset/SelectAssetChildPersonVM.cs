/*
 * Person picker modal for assigning assets. It carries the asset ids, an assignee type, optional
 * structure ids, location and cost center text, and five inheritance and validation flags.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class SelectAssetChildPersonVM : SelectPersonVM
    {
        public SelectAssetChildPersonVM() : base("Assets/SelectAssetChildPersonView") { }

        public AssestAssigneePersonType Type { get; set; }

        /// <summary>
        /// These flags only carry settings into the view; no logic in this class reads them.
        /// </summary>
        public bool InheritingPersonOrgStructureWhenAssigningAssetEnabled { get; set; }
        public bool InheritingPersonLocStructureWhenAssigningAssetEnabled { get; set; }
        public bool InheritingPersonLocationWhenAssigningAssetEnabled { get; set; }
        public bool InheritingPersonCostCenterWhenAssigningAssetEnabled { get; set; }
        public bool ValidateRequiredAssetAttributesOnAssigningAssetEnabled { get; set; }

        /// <summary>
        /// Unlike SelectAssetsVM.AssetIds, this list has no Required attribute, so a null list
        /// passes validation.
        /// </summary>
        [Display(Name = "Assets")]
        public List<Guid> AssetIds { get; set; }
        [Display(Name = "Organizational structure")]
        public Guid? OrganizationalStructureId { get; set; }
        [Display(Name = "Location structure")]
        public Guid? LocationStructureId { get; set; }
        /// <summary>
        /// nameof(Location) yields the text "Location", the same label a string literal would give.
        /// </summary>
        [Display(Name = nameof(Location))]
        public string Location { get; set; }
        [Display(Name = "Cost center")]
        public string CostCenter { get; set; }
    }
}
