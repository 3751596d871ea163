/*
 * Tests whether the person tied to an issue, either its author or its reporter, has any
 * subordinates in the person repository. The params class reads one integer selector from the JSON
 * in RightOperandValue: 0 picks the author and any other value picks the reporter.
 * CheckConditionAsync uses the issue's in-memory ids. The two query methods filter IssueEF rows
 * through the same repository's HasSubordinates call. The operator stored by the base class is not
 * read here.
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
    public class IssuePersonHasAnySubordinatesConditionParams : ConditionParams
    {
        public int PersonAssignToIssueInContext { get; set; }

        public IssuePersonHasAnySubordinatesConditionParams()
        {

        }

        public IssuePersonHasAnySubordinatesConditionParams(ConditionParams c) : base(c)
        {
            // The whole object is deserialized and only the selector is copied. If the
            // PersonAssignToIssueInContext property is missing, it stays at 0, which selects the
            // author.
            var p = JsonConvert.DeserializeObject<IssuePersonHasAnySubordinatesConditionParams>(c.RightOperandValue);
            this.PersonAssignToIssueInContext = p.PersonAssignToIssueInContext;
        }
    }
    public class IssuePersonHasAnySubordinatesCondition : IssueCondition, ISubjectCondition
    {
        /// <summary>
        /// Kept whole because the query methods read the selector again.
        /// </summary>
        private IssuePersonHasAnySubordinatesConditionParams _params;
        private DAOContext _context;

        public IssuePersonHasAnySubordinatesCondition(Issue issue, IssuePersonHasAnySubordinatesConditionParams @params, DAOContext context) : base(issue, @params.Operator, @params.LeftOperandValue)
        {
            _params = @params;
            _context = context;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public Task<bool> CheckConditionAsync()
        {
            // 0 means the author; 1, 2 or any other value means the reporter.
            var person = _params.PersonAssignToIssueInContext == 0 ? issue.AuthorId : issue.ReporterId;
            if (!person.HasValue)
            {
                // When that person is not set, the condition fails and an already completed task
                // is returned.
                return Task.FromResult(false);
            }            
            // The repository task is returned directly, so the method needs no async state
            // machine.
            return _context.PersonDAORepository.HasSubordinatesAsync(person.Value);
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (_params.PersonAssignToIssueInContext == 0)
            {
                // Issues without an author are dropped from both the true and the false query.
                q = q.Where(x => x.Author != null);
                return q.Where(x => _context.PersonDAORepository.HasSubordinates(x.Author.Id));
            }
            else
            {
                q = q.Where(x => x.Reporter != null);
                return q.Where(x => _context.PersonDAORepository.HasSubordinates(x.Reporter.Id));
            }
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (_params.PersonAssignToIssueInContext == 0)
            {
                q = q.Where(x => x.Author != null);
                // Negates the same per-issue repository check that GetDataQueryOnTrue uses.
                return q.Where(x => !_context.PersonDAORepository.HasSubordinates(x.Author.Id));
            }
            else
            {
                q = q.Where(x => x.Reporter != null);
                return q.Where(x => !_context.PersonDAORepository.HasSubordinates(x.Reporter.Id));
            }
        }
    }
}
