/*
 * Selects the DomainControllerDataAccessLevel type for the parameter handling inherited from
 * BasicDataAccessLevelParamsVM, with no settings of its own.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class DomainControllerDataAccessLevelParamsVM : BasicDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.DomainControllerDataAccessLevel;
    }
}
