/*
 * Checks whether a document's status is, or is not, among a configured set of status ids, both for
 * a single document and as a filter on document queries. The params object reads the status id
 * list from the JSON in RightOperandValue, and the condition copies it. CheckConditionAsync takes
 * the status from the in-memory document when it has no id yet and otherwise reads it from the
 * repository. The query methods express the same test on DocumentStatusId.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class DocumentStatusConditionParams : ConditionParams
    {
        public List<Guid> DocumentStatusIds { get; set; }

        public DocumentStatusConditionParams()
        {
        }

        public DocumentStatusConditionParams(ConditionParams c) : base(c)
        {
            var thisObject = Newtonsoft.Json.JsonConvert.DeserializeObject<DocumentStatusConditionParams>(c.RightOperandValue);
            DocumentStatusIds = thisObject.DocumentStatusIds;
        }
    }

    public class DocumentStatusCondition : DocumentCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        public List<Guid> documentStatusIds { get; private set; }

        public DocumentStatusCondition(Document document,
           DocumentStatusConditionParams _params,
           DAOContext context
          ) : base(document, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;

            documentStatusIds = _params.DocumentStatusIds;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            Guid? documentStatusId = null;

            // A default Guid id is treated as an unsaved document, whose status is taken from the
            // object itself rather than from the repository.
            if (document.Id == default(Guid))
            {
                documentStatusId = document.DocumentStatusId;
            }
            else
            {
                documentStatusId = await context.DocumentRepository.GetDocumentStatusIdByDocumentId(document.Id);
            }

            // A document without a status fails IN and passes NOT IN.
            if (!documentStatusId.HasValue)
            {
                return _operator.ToUpper() == "NOT IN";
            }

            // Operators are upper-cased first, so "in" and "not in" also match; an unrecognised
            // operator yields false.
            if (_operator.ToUpper() == "IN")
            {

                return documentStatusIds.Contains(documentStatusId.Value);
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !documentStatusIds.Contains(documentStatusId.Value);
            }

            return false;
        }

        
        public override IQueryable<DataAccess.Entities.Models.DocumentEF> GetDataQueryOnTrue(IQueryable<DataAccess.Entities.Models.DocumentEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                // HasValue is tested first, so documents without a status are left out by IN and,
                // through the negation, kept by NOT IN. This matches the null case in
                // CheckConditionAsync.
                q = q.Where(x => x.DocumentStatusId.HasValue && documentStatusIds.Contains(x.DocumentStatusId.Value));
                return q;
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => !(x.DocumentStatusId.HasValue && documentStatusIds.Contains(x.DocumentStatusId.Value)));
                return q;
            }
            return q;
        }


        /// <summary>
        /// Returns the complement of GetDataQueryOnTrue: IN keeps documents whose status is missing
        /// or not listed, and NOT IN keeps those with a listed status.
        /// </summary>
        public override IQueryable<DataAccess.Entities.Models.DocumentEF> GetDataQueryOnFalse(IQueryable<DataAccess.Entities.Models.DocumentEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(x => !(x.DocumentStatusId.HasValue && documentStatusIds.Contains(x.DocumentStatusId.Value)));
                return q;
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => x.DocumentStatusId.HasValue && documentStatusIds.Contains(x.DocumentStatusId.Value));
                return q;
            }
            return q;
        }
    }
}
