/*
 * Supplies only its access level type; everything else is inherited from
 * BasicDataAccessLevelParamsVM.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class WidgetDefinitionDataAccessLevelParamsVM : BasicDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.WidgetDefinitionDataAccessLevel;
    }
}
