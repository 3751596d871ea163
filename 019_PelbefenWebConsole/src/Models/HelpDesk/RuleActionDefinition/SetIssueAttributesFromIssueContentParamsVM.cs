/*
 * Settings for a rule action that sets issue attributes from issue content. The Subject,
 * Description and LastComment flags select content, and a list of pairs gives each target
 * attribute its patterns. Each pair has a single ValuePattern and a begin/end pattern pair, with a
 * UseRange flag. All pattern fields and the attribute id may be null.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class SetIssueAttributeFromIssueContentPairVM
    {
        public Guid? IssueAttributeId { get; set; }
        [Display(Name = "Pattern")]
        public string? ValuePattern { get; set; }
        [Display(Name = "Pattern begin")]
        public string? ValueBeginPattern { get; set; }
        [Display(Name = "Pattern end")]
        public string? ValueEndPattern { get; set; }
        [Display(Name = "Use range")]
        public bool UseRange { get; set; }
    }

    public class SetIssueAttributesFromIssueContentParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Starts empty in the constructor. JSON with a null Attributes value replaces the list
        /// with null.
        /// </summary>
        public List<SetIssueAttributeFromIssueContentPairVM> Attributes { get; set; }

        [Display(Name = "Subject")]
        public bool Subject { get; set; }
        [Display(Name = "Description")]
        public bool Description { get; set; }
        [Display(Name = "Last comment")]
        public bool LastComment { get; set; }

        public override int ActionType => (int)RuleActionTypeEnum.SetAttributesFromIssueContent;

        public override SetIssueAttributesFromIssueContentParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<SetIssueAttributesFromIssueContentParamsVM>(value);
        }

        /// <summary>
        /// Creating the list here lets AddNewPair work on a new instance.
        /// </summary>
        public SetIssueAttributesFromIssueContentParamsVM() : base()
        {
            this.Attributes = new List<SetIssueAttributeFromIssueContentPairVM>();
        }

        /// <summary>
        /// Appends a pair with every field empty and UseRange false. It throws if Attributes was
        /// set to null.
        /// </summary>
        public void AddNewPair()
        {
            this.Attributes.Add(new SetIssueAttributeFromIssueContentPairVM());
        }
    }
}
