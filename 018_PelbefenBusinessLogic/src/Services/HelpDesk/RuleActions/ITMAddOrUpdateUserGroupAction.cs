/*
 * Derives from ITMBaseAction and adds nothing but a constructor, so it keeps the base class's
 * behaviour, including how its request body is built.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

internal class ITMAddOrUpdateUserGroupAction : ITMBaseAction
{
    public ITMAddOrUpdateUserGroupAction(Guid subjectId, ITMActionParams _params, Pelbefen.DataAccess.Core.Context.DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
    {
        this._params = _params;
    }
}
