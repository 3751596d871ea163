using System.Collections.Generic;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalGroup
{
    public class UserConditionalGroupWithDefinitionsVM : UserConditionalGroupVM
    {
        public UserConditionalGroupWithDefinitionsVM()
        {
        }

        /// <summary>
        /// Hides the base property with "new" but reads and writes the base list, so code holding
        /// a UserConditionalGroupVM reference and ConditionsDisplay see the same list.
        /// </summary>
        public new List<UserConditionDefinitionVM> ConditionDefinitions
        {
            get => base.ConditionDefinitions;
            set => base.ConditionDefinitions = value;
        }

        public List<UserConditionalDataAccessLevelVM> DataAccessLevels { get; set; }
    }
}
