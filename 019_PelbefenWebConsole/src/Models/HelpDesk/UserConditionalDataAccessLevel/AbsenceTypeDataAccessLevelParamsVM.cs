/*
 * Tags the absence type access level and otherwise relies entirely on
 * BasicDataAccessLevelParamsVM, whose members are not redefined here.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class AbsenceTypeDataAccessLevelParamsVM : BasicDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.AbsenceTypeDataAccessLevel;
    }
}
