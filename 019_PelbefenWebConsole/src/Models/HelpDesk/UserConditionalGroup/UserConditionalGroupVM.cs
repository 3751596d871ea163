/*
 * Edits one user conditional group in a modal: name, description, check mode, module and its
 * condition definitions, plus a comma-separated summary of condition names that the group grid
 * shows.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalGroup
{
    public class UserConditionalGroupVM : ModalContentVM
    {
        public UserConditionalGroupVM()
            : base("UserConditionalGroups/EditableUserConditionalGroupView")
        {
        }

        public Guid Id { get; set; }

        /// <summary>
        /// Required by validation; Description has no such rule and may be null.
        /// </summary>
        [Required]
        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        [Display(Name = "Check mode")]
        public UserConditionalGroupCheckMode CheckMode { get; set; }

        [Display(Name = "Module")]
        public MHModule Module { get; set; }

        [Display(Name = "Conditions")]
        public string ConditionsDisplay
        {
            // Returns null when ConditionDefinitions is null and an empty string when the list is
            // empty; for names "A" and "B" it returns "A, B". The summary is rebuilt on every read
            // and has no setter.
            get { return ConditionDefinitions == null ? null : string.Join(", ", ConditionDefinitions.Select(x => x.Name)); }
        }

        public string ConditionDefinitionsJson { get; set; }

        [Display(Name = "Conditions")]
        public List<UserConditionDefinitionVM> ConditionDefinitions { get; set; }

        public List<UserConditionDefinitionForManipulationVM> ConditionDefinitionForManipulationList { get; set; }
    }
}
