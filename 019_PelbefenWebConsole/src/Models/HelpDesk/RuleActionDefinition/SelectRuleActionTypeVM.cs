/*
 * Backs the modal where the user picks a rule action type. The full constructor turns the DTO list
 * into RuleActionTypeVMs and remembers the module and business object. The parameterless one
 * leaves ActionTypes null for model binding.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.HelpDesk.RuleActionType;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class SelectRuleActionTypeVM : ModalContentVM
    {
        public List<RuleActionTypeVM> ActionTypes { get; set; }
        /// <summary>
        /// Nullable, so no selection binds as null and fails Required.
        /// </summary>
        [Display(Name = "Action type")]
        [Required(ErrorMessage = "Action type is required!")]
        public int? SelectedActionTypeId { get; set; }
        public MHModule Module { get; set; }
        public int? BusinessObject { get; set; }

        public SelectRuleActionTypeVM()
            :base("RuleActionDefinitions/SelectActionType")
        {
            
        }
        /// <summary>
        /// Both constructors pass the same view path to the base modal.
        /// </summary>
        public SelectRuleActionTypeVM(List<RuleActionTypeDto> ruleActionTypes, MHModule module, int? businessObject)
            :base("RuleActionDefinitions/SelectActionType")
        {
            Module = module;
            BusinessObject = businessObject;
            ActionTypes = new List<RuleActionTypeVM>();
            // Maps one view model per DTO, in order. An empty list gives an empty ActionTypes, and
            // a null list throws on ForEach.
            ruleActionTypes.ForEach(x => ActionTypes.Add(new RuleActionTypeVM(x)));
        }
    }
}
