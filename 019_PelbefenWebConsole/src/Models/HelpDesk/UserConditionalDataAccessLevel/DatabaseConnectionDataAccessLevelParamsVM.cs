/*
 * Selects the DatabaseConnectionDataAccessLevel type for the parameter handling it inherits from
 * BasicDataAccessLevelParamsVM, adding no settings of its own.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class DatabaseConnectionDataAccessLevelParamsVM : BasicDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.DatabaseConnectionDataAccessLevel;
    }
}
