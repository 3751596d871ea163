/*
 * Configures linking the person picked from the issue context to assets, using a protocol id and a
 * list of attribute pairs for field mapping. The two select lists are JsonIgnore and FromJson does
 * not restore them, so they stay null until UpdateSourceAttributes and UpdateDestinationAttributes
 * run on the deserialized model.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AssignPersonToAssetsBasedOnIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.AssignPersonToAssetsBasedOnIssue;

        [Display(Name = "Person assign to issue in context")]
        public int? PersonAssignToIssueInContext { get; set; }

        [Display(Name = "Protocol")]
        public Guid? SelectedProtocolId { get; set; }

        [Display(Name = "Fields mapping")]
        public List<DataSourceAttributePairVM>? Mappings { get; set; }

        [JsonIgnore]
        public SelectList? SourceAttributeList { get; private set; }
        [JsonIgnore]
        public SelectList? DestinationAttributeList { get; private set; }


        public override AssignPersonToAssetsBasedOnIssueParamsVM FromJson(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<AssignPersonToAssetsBasedOnIssueParamsVM>(value);
        }

        /// <summary>
        /// Keeps only Reference attributes and turns each into an option with its id as value and
        /// its translated label as text. An input with no Reference attribute yields an empty list,
        /// not null.
        /// </summary>
        public void UpdateSourceAttributes(List<AttributeDefinitionDto> attributes)
        {
            var ret = new List<SelectListItem>();
            foreach (var attr in attributes.Where(x => x.DataType == AttributeDataType.Reference))
            {
                ret.Add(new SelectListItem(attr.LabelTranslated, attr.Id.ToString()));
            }

            SourceAttributeList = new SelectList(ret, "Value", "Text");
        }

        /// <summary>
        /// Applies the same Reference-only filter to the destination side, replacing any earlier
        /// DestinationAttributeList.
        /// </summary>
        public void UpdateDestinationAttributes(List<AttributeDefinitionDto> attributes)
        {
            var ret = new List<SelectListItem>();
            foreach (var attr in attributes.Where(x => x.DataType == AttributeDataType.Reference))
            {
                ret.Add(new SelectListItem(attr.LabelTranslated, attr.Id.ToString()));
            }
            DestinationAttributeList = new SelectList(ret, "Value", "Text");
        }
    }
}
