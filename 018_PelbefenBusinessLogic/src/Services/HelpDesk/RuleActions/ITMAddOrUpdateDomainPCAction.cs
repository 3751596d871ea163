/*
 * A rule action that adds nothing to ITMBaseAction: its constructor passes the subject id,
 * parameters, data context and rule identifiers to the base constructor, and then sets the
 * parameters once more.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Users;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.Dtos;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class ITMAddOrUpdateDomainPCAction : ITMBaseAction
{
    // constructor
    public ITMAddOrUpdateDomainPCAction(Guid subjectId, ITMActionParams _params, DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
    {
        // The constructor argument has the same name as the inherited _params member, so "this."
        // is needed to assign to the member rather than to the argument itself.
        this._params = _params;
    }
}
