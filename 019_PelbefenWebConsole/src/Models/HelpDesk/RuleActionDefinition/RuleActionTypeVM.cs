/*
 * Wraps one rule action type for a modal view, pairing its enum id with a translated name. The DTO
 * constructor is the only place that name gets set.
 */
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class RuleActionTypeVM: ModalContentVM
    {
        /// <summary>
        /// Set from the DTO's integer ActionCode by a plain cast, so a code with no matching member
        /// still becomes an enum value.
        /// </summary>
        public Pelbefen.Shared.RuleActionTypeEnum Id { get; set; }
       
        /// <summary>
        /// Private, so only the constructors can set it, and it is not bound from a form.
        /// </summary>
        string NameTranslated { get; set; }
        /// <summary>
        /// Read-only, so it shows the translated name but cannot be posted back.
        /// </summary>
        [Display(Name = "Name")]
        public string DisplayName
        {
            get
            {
                return NameTranslated;
            }
        }
        public RuleActionTypeVM()
            :base("RuleActionTypes/RuleActionTypeView")
        {
            
        }
        /// <summary>
        /// Implicitly chains to ModalContentVM's parameterless constructor, not the view-path one
        /// used above.
        /// </summary>
        public RuleActionTypeVM(Web.DTO.HelpDesk.RuleActionType.RuleActionTypeDto ruleActionTypeDto)
        {
            Id = (Shared.RuleActionTypeEnum)ruleActionTypeDto.ActionCode;
            NameTranslated = ruleActionTypeDto.NameTranslated;
        }
    }
}
