/*
 * Display models for one configuration item in an access permission comparison. The constructor
 * projects every attribute value in the DTO into an attribute view model, carrying its label,
 * value, change status and current relation value. It then copies the item's id, name, change
 * status and approval status. AttributeValuesGrouped regroups the attribute values by label on
 * every read. The second class extends the shared attribute display value with a change status and
 * the current relation value.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class AccessPermisssionCompareCIVM : BaseDto
    {
        public Guid ConfigurationItemId { get; set; }
        public string ConfigurationItemName { get; set; }
        public List<AccessPermisssionCompareCIAttributeValueVM> AttributeValues { get; set; }
        /// <summary>
        /// Values sharing a label end up in one group. AttributeValues must be non-null when this
        /// is read.
        /// </summary>
        public IEnumerable<IGrouping<string, AccessPermisssionCompareCIAttributeValueVM>> AttributeValuesGrouped => AttributeValues.GroupBy(x => x.Label);
        public AccessPermissinoStatus? ChangeStatus { get; set; }

        public ApprovalStatus? ApprovalStatus { get; set; }

        public AccessPermisssionCompareCIVM()
        {
        }

        public AccessPermisssionCompareCIVM(AccessPermissionCompareCIDto dto)
        {
            AttributeValues = dto.AttributeValues.Select(x =>
                new AccessPermisssionCompareCIAttributeValueVM(x.Label, x.Value, x.ChangeStatus, x.CurrentRelationValue)).ToList();
            ChangeStatus = dto.ChangeStatus;
            ApprovalStatus = dto.ApprovalStatus;
            ConfigurationItemId = dto.ConfigurationItemId;
            ConfigurationItemName = dto.ConfigurationItemName;
        }
    }

    public class AccessPermisssionCompareCIAttributeValueVM : AttributeDisplayValueVM
    {
        public AccessPermissinoStatus? ChangeStatus { get; set; }

        public string CurrentRelationValue { get; set; }

        public AccessPermisssionCompareCIAttributeValueVM()
        {
        }

        /// <summary>
        /// The label and value go to the base display model. Only status and current relation value
        /// are stored here.
        /// </summary>
        public AccessPermisssionCompareCIAttributeValueVM(string label, string value, AccessPermissinoStatus? status, string currentValue) : base(label, value)
        {
            ChangeStatus = status;
            CurrentRelationValue = currentValue;
        }
    }
}
