/*
 * Holds the general asset-management settings as plain properties: on/off flags for inheriting a
 * person's data when assigning assets and for returning assets to structures, two optional default
 * structure ids, and a list of attribute names; it has no logic of its own.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AssetManagement.Configuration
{
    public class AssetsGeneralConfigurationVM
    {
        public bool InheritingUsedByPersonToChildAssetsEnabled { get; set; }
        public bool InheritingPersonOrgStructureWhenAssigningAssetEnabled { get; set; }
        public bool InheritingPersonLocStructureWhenAssigningAssetEnabled { get; set; }
        public bool InheritingPersonLocationWhenAssigningAssetEnabled { get; set; } = false;
        public bool InheritingPersonCostCenterWhenAssigningAssetEnabled { get; set; } = false;
        public bool AssetsReturnToOrgStructureEnabled { get; set; }
        public bool AssetsReturnToLocStructureEnabled { get; set; }
        public Guid? AssetsReturnToOrgStructureDefaultValueId { get; set; }
        public Guid? AssetsReturnToLocStructureDefaultValueId { get; set; }
        public bool OpenDetailsAfterCreateAsset { get; set; }
        public bool ValidateRequiredAssetAttributesOnAssigningAssetEnabled { get; set; }
        /// <summary>
        /// Not initialized, so it stays null until a caller assigns a list.
        /// </summary>
        public List<string> ShowAdditionalAttributeInAssetDetails { get; set; }
    }
}
