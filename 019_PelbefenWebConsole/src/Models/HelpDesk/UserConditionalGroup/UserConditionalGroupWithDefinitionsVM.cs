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
        /// Hides the base property with "new". Code holding a UserConditionalGroupVM reference
        /// reads the base list, which is null unless set separately, so ConditionsDisplay sees the
        /// base list.
        /// </summary>
        public new List<UserConditionDefinitionVM> ConditionDefinitions { get; set; }

        public List<UserConditionalDataAccessLevelVM> DataAccessLevels { get; set; }
    }
}
