/*
 * Decides whether a document is, or is not, in one named department, both for a single document
 * and as a filter on a document query. The params object takes the department from the JSON in
 * RightOperandValue, and the condition copies it while passing operator and left operand to
 * DocumentCondition. CheckConditionAsync looks the department up by document id, while the two
 * query methods put the same comparison into the IQueryable so the data source evaluates it.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class DocumentDepartmentConditionParams : ConditionParams
    {
        public string Department { get; set; }

        public DocumentDepartmentConditionParams()
        {
        }

        public DocumentDepartmentConditionParams(ConditionParams c) : base(c)
        {
            // The right operand is itself a serialized params object; only its Department is kept
            // here, while the operator and operands come through base(c).
            var thisObject = Newtonsoft.Json.JsonConvert.DeserializeObject<DocumentDepartmentConditionParams>(c.RightOperandValue);
            Department = thisObject.Department;
        }
    }

    public class DocumentDepartmentCondition : DocumentCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        private UserConditionalGroupCheckMode _checkMode;

        private string _department = "";

        public DocumentDepartmentCondition(Document document,
           DocumentDepartmentConditionParams _params,
           DAOContext context) : base(document, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;

            _department = _params.Department;
        }

        /// <summary>
        /// Synchronous entry point for ISubjectCondition; it blocks the calling thread until
        /// CheckConditionAsync finishes.
        /// </summary>
        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            var docDepartment = await context.DocumentRepository.GetDocumentDepartment(document.Id);

            // Operator matching ignores case, so "eq" behaves like "EQ"; any operator other than
            // EQ or NOT EQ makes the condition false.
            if (_operator.Equals("EQ", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return docDepartment == _department;
            }
            if (_operator.Equals("NOT EQ", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return docDepartment != _department;
            }

            return false;
        }

        /// <summary>
        /// Returns the rows for which the condition fails, mirroring GetDataQueryOnTrue: EQ keeps
        /// other departments and NOT EQ keeps the matching one. An unknown operator leaves the
        /// query unfiltered.
        /// </summary>
        public override IQueryable<DataAccess.Entities.Models.DocumentEF> GetDataQueryOnFalse(IQueryable<DataAccess.Entities.Models.DocumentEF> q)
        {
            if (_operator.Equals("EQ", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return q.Where(x => x.Department != _department);
            }
            if (_operator.Equals("NOT EQ", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return q.Where(x => x.Department == _department);
            }
            return q;
        }

        public override IQueryable<DataAccess.Entities.Models.DocumentEF> GetDataQueryOnTrue(IQueryable<DataAccess.Entities.Models.DocumentEF> q)
        {
            if (_operator.Equals("EQ", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return q.Where(x => x.Department == _department);
            }
            if (_operator.Equals("NOT EQ", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return q.Where(x => x.Department != _department);
            }

            return q;
        }
    }
}
