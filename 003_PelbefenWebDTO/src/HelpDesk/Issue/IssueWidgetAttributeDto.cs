/*
 * Describes widget attributes as labelled values, where each value can carry display conditions
 * and nested sub-attributes. IssueWidgetAttributeDto groups them under an id with an active flag.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.Text.Json.Serialization;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using FormAttributeConditionDto = Pelbefen.Web.DTO.Core.FormAttributeCondition.FormAttributeConditionDto;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class IssueWidgetAttributeValueDto
    {
        public string Label { get; set; }
        public string Value { get; set; }
        public string ValueDisplayTemplate { get; set; }
        public int? OrderIndex { get; set; }
        public AttributeDataType DataType{ get; set; }
        public List<FormAttributeConditionDto> Conditions { get; set; }
        /// <summary>
        /// SubAttributes starts as an empty list, as does Attributes, so the tree can be walked
        /// without null checks unless a caller assigns null; Conditions has no initializer and
        /// stays null until set.
        /// </summary>
        public List<IssueWidgetAttributeValueDto> SubAttributes { get; set; } = new List<IssueWidgetAttributeValueDto>();
    }
    public class IssueWidgetAttributeDto: BaseDto
    {
        public Guid Id { get; set; }
        public bool IsActive { get; set; }
        public List<IssueWidgetAttributeValueDto> Attributes { get; set; } = new List<IssueWidgetAttributeValueDto>();
    }
}
