/*
 * Condition parameters whose right operand holds a JSON object carrying a Values list of strings.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueReporterParamsConditionParams : ConditionParams
    {
        public List<string> Values { get; set; }

        /// <summary>
        /// Parameterless constructor, which the JSON deserializer can use to build an instance.
        /// </summary>
        public IssueReporterParamsConditionParams()
        {}
        
        public IssueReporterParamsConditionParams(ConditionParams c) : base(c)
        {
            // Copies the base parameters from c, then reads Values from the JSON in
            // c.RightOperandValue; for example, {"Values":["a","b"]} yields a and b.
            this.Values = JsonConvert.DeserializeObject<IssueReporterParamsConditionParams>(c.RightOperandValue).Values;
        }
    }
}
