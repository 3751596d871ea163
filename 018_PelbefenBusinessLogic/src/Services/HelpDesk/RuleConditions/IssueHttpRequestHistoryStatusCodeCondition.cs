/*
 * Compares the status code of an issue's most recent HTTP request history entry against values
 * from the rule's JSON right operand. The params class unpacks that JSON into FirstValue,
 * SecondOperator and SecondValue. The condition then either tests equality against FirstValue or
 * checks two bounds that must both hold. Only the single-issue check is evaluated; both query
 * methods return null.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueHttpRequestHistoryStatusCodeConditionParams : ConditionParams
    {
        public int FirstValue { get; set; }

        public string SecondOperator { get; set; }

        public int SecondValue { get; set; }

        public IssueHttpRequestHistoryStatusCodeConditionParams() : base() { }

        public IssueHttpRequestHistoryStatusCodeConditionParams(ConditionParams c) : base(c)
        {
            // The parameterless constructor lets the deserializer build this inner instance, and
            // its three values are then copied onto this object.
            var _params = JsonConvert.DeserializeObject<IssueHttpRequestHistoryStatusCodeConditionParams>(c.RightOperandValue);
            this.FirstValue = _params.FirstValue;
            this.SecondOperator = _params.SecondOperator;
            this.SecondValue = _params.SecondValue;
        }
    }

    public class IssueHttpRequestHistoryStatusCodeCondition : IssueCondition, ISubjectCondition
    {
        private readonly IssueHttpRequestHistoryStatusCodeConditionParams _params;
        private readonly DAOContext _context;

        public IssueHttpRequestHistoryStatusCodeCondition(Issue issue, IssueHttpRequestHistoryStatusCodeConditionParams @params, DAOContext context) : base(issue, @params.Operator, @params.LeftOperandValue)
        {
            _params = @params;
            _context = context;
        }


        public bool CheckCondition()
        {
            return this.CheckConditionAsync().GetAwaiter().GetResult();
        }
        public async Task<bool> CheckConditionAsync()
        {
            var last_status_code = await _context.IssueHttpRequestHistoryRepository.GetLastStatusCodeForIssue(this.issue.Id);
            // A missing entry shows up as 0, the int default, and makes the condition false rather
            // than being compared.
            if (last_status_code == default)
                return false;

            int code = last_status_code;
            // The equality operators use FirstValue only; SecondOperator and SecondValue are
            // ignored.
            if (_operator == "=")
            {
                return code == _params.FirstValue;
            }
            else if (_operator == "!=")
            {
                return code != _params.FirstValue;
            }

            // Für die anderen Operatoren: prüfen ob Bedingung für status code passt

            var firstConditionMet = Compare(code, ReverseOperator(_operator), _params.FirstValue);
            var secondConditionMet = Compare(code, _params.SecondOperator, _params.SecondValue);

            // _operator is read as FirstValue op code, hence the reversal. Example: operator "<",
            // FirstValue 400, SecondOperator "<" and SecondValue 500 give code > 400 and code <
            // 500, so 404 matches and 500 does not.
            return firstConditionMet && secondConditionMet;
        }

        /// <summary>
        /// Swaps the sides of a comparison so that FirstValue op code can be tested as code op'
        /// FirstValue. Symmetric and unknown operators pass through unchanged.
        /// </summary>
        private string ReverseOperator(string op)
        {
            switch (op)
            {
                case ">": return "<";
                case "<": return ">";
                case ">=": return "<=";
                case "<=": return ">=";
                case "=": return "=";
                case "!=": return "!=";
                default: return op;
            }
        }

        /// <summary>
        /// Any operator outside the six listed makes this comparison false, and with it the whole
        /// range check.
        /// </summary>
        private bool Compare(int left, string op, int right)
        {
            switch (op)
            {
                case ">": return left > right;
                case "<": return left < right;
                case ">=": return left >= right;
                case "<=": return left <= right;
                case "=": return left == right;
                case "!=": return left != right;
                default: return false;
            }
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            return null;
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            return null;
        }
    }
}
