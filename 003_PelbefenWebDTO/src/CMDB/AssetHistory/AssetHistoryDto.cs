/*
 * One history entry for an asset. It names the affected attribute definition, keeps the old and
 * new values both as text and as Guid ids, and records created, modified and removed timestamps
 * with the id of the user behind each. The asset, the definition and the three user ids each have
 * a matching DTO property that can carry the loaded object, while the old and new value ids have
 * none.
 */
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserIdentity;
using System;

namespace Pelbefen.Web.DTO.CMDB.AssetHistory
{
    public class AssetHistoryDto : BaseDto
    {
        public Guid Id { get; set; }

        public Guid AssetId { get; set; }

        public Guid? AttributeDefinitionId { get; set; }
        public string OldValueText { get; set; }
        public string NewValueText { get; set; }
        public Guid? OldValueId { get; set; }
        public Guid? NewValueId { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? RemovedDate { get; set; }
        public DateTime? ModifiedAt { get; set; }
        public Guid? CreatedById { get; set; }
        public Guid? RemovedById { get; set; }
        public Guid? ModifiedById { get; set; }
        public AssetDto Asset { get; set; }
        public AttributeDefinitionDto AttributeDefinition { get; set; }
        public UserIdentityDto CreatedBy { get; set; }
        public UserIdentityDto RemovedBy { get; set; }
        public UserIdentityDto ModifiedBy { get; set; }
    }
}
