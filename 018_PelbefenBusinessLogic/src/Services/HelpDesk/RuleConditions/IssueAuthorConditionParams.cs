/*
 * Holds the parameters of an issue author condition, whose list of person ids is read from the
 * JSON in the base RightOperandValue.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAuthorConditionParams : ConditionParams
    {
        public List<Guid>? PersonIds { get; set; }

        public IssueAuthorConditionParams() { }

        public IssueAuthorConditionParams(ConditionParams c) : base(c)
        {
            // PersonIds stays null when the JSON object has no PersonIds value, so anything that
            // reads it must handle null.
            var oap = JsonConvert.DeserializeObject<IssueAuthorConditionParams>(c.RightOperandValue);
            PersonIds = oap.PersonIds;
        }
    }
}
