/*
 * Decides whether the issue's author or reporter has a relation to any document of a given
 * document type, and compares the answer with an expected boolean. The params class reads the
 * person choice and document type from the left operand JSON, and the expected result from the
 * right operand JSON. CheckConditionAsync gets the person's id from the issue repository by issue
 * id, then asks the document relation repository whether such a relation exists. A missing person
 * choice, person id or document type makes the condition false.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
    using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Entities.Models;
    using Pelbefen.Domain.Entities.HelpDdesk;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    /// <summary>
    /// Integer codes stored in PersonAssignToIssueInContext that choose whose relations are
    /// checked.
    /// </summary>
    public enum IssueExistsDocumentToPersonRelationConditionPersonForAssignTypeEnum
    {
        IssueAuthor = 0,
        IssueReporter = 1
    }

    public class ExistsDocumentToPersonRelationConditionParams : ConditionParams
    {
        /// <summary>
        /// Person type
        /// </summary>
        public int? PersonAssignToIssueInContext { get; set; }

        /// <summary>
        /// Document type
        /// </summary>
        public Guid? DocumentTypeId { get; set; }

        /// <summary>
        /// Expected bool result
        /// </summary>
        public bool ResultValue { get; set; }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public ExistsDocumentToPersonRelationConditionParams() : base()
        {
        }

        /// <summary>
        /// Constructor base params condition
        /// </summary>
        /// <param name="c">Base condition</param>
        public ExistsDocumentToPersonRelationConditionParams(ConditionParams c) : base(c)
        {
            // Both operands are JSON objects deserialized into this same class, and only the
            // fields belonging to each operand are copied.
            var leftOperandParams = JsonConvert.DeserializeObject<ExistsDocumentToPersonRelationConditionParams>(c.LeftOperandValue);
            PersonAssignToIssueInContext = leftOperandParams.PersonAssignToIssueInContext;
            DocumentTypeId = leftOperandParams.DocumentTypeId;

            var rightOperandParams = JsonConvert.DeserializeObject<ExistsDocumentToPersonRelationConditionParams>(c.RightOperandValue);
            this.ResultValue = rightOperandParams.ResultValue;
        }
    }

    /// <summary>
    /// Issue condition
    /// </summary>
    public class IssueExistsDocumentToPersonRelationCondition : IssueCondition, ISubjectCondition
    {
        /// <summary>
        /// Database context
        /// </summary>
        private readonly DAOContext context;
        /// <summary>
        /// Parsed params kept for CheckConditionAsync.
        /// </summary>
        private ExistsDocumentToPersonRelationConditionParams _params { get; set; }

        /// <summary>
        /// Constructor with params
        /// </summary>
        /// <param name="issue">Analysed issue from data source</param>
        /// <param name="_params">Params param</param>
        /// <param name="context">Database context</param>
        public IssueExistsDocumentToPersonRelationCondition(Issue issue, ExistsDocumentToPersonRelationConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this._params = _params;
        }

        /// <summary>
        /// Check condition
        /// </summary>
        public bool CheckCondition()
        {
            return this.CheckConditionAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Check condition
        /// </summary>
        public async Task<bool> CheckConditionAsync()
        {
            Guid? personId = null;
            // Without a person choice the result is false, whatever ResultValue says.
            if (_params.PersonAssignToIssueInContext == null) return false;
            // The stored int is cast to the enum. A value other than 0 or 1 leaves personId null
            // and so gives false.
            if ((IssueExistsDocumentToPersonRelationConditionPersonForAssignTypeEnum)_params.PersonAssignToIssueInContext == IssueExistsDocumentToPersonRelationConditionPersonForAssignTypeEnum.IssueAuthor)
                personId = await context.IssueRepository.GetIssueAuthorId(issue.Id);
            else if ((IssueExistsDocumentToPersonRelationConditionPersonForAssignTypeEnum)_params.PersonAssignToIssueInContext == IssueExistsDocumentToPersonRelationConditionPersonForAssignTypeEnum.IssueReporter)
                personId = await context.IssueRepository.GetIssueReporterId(issue.Id);
            // A missing person or document type returns false even when ResultValue is false. For
            // example, with no reporter and ResultValue false, the answer is false, not true.
            if (!personId.HasValue) return false;
            if (!_params.DocumentTypeId.HasValue) return false;
            var existsRelation = await context.DocumentRelationRepository.AnyDocumentToPersonRelationForDocumentType(_params.DocumentTypeId.Value, personId.Value);
            // If ResultValue is true, the relation must exist; if it is false, the relation must
            // be absent.
            if (_params.ResultValue)
                return existsRelation;
            else
                return !existsRelation;
        }
    }
}
