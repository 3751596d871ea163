/*
 * Holds the parameters of a condition on who last changed an issue's category. These are a list of
 * person ids and an optional flag for a system author, both unpacked from the JSON right operand
 * of the general condition params.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Entities.Models;
using System.Runtime.CompilerServices;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueLastCategoryChangeAuthorConditionParams : ConditionParams
    {
        public List<Guid> PersonIds { get; set; }
        public bool? LastAuthorIsSystem { get; set; }

        public IssueLastCategoryChangeAuthorConditionParams() : base() {}

        public IssueLastCategoryChangeAuthorConditionParams(ConditionParams c) : base(c)
        {
            // The two values are read from a separately deserialized instance and copied onto this
            // one.
            var _params = JsonConvert.DeserializeObject<IssueLastCategoryChangeAuthorConditionParams>(c.RightOperandValue);
            PersonIds = _params.PersonIds;
            LastAuthorIsSystem = _params.LastAuthorIsSystem;
        }
    }
}
