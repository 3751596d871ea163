/*
 * Checks whether a document's type is, or is not, in a configured set of type ids, both for a
 * single document and as a filter on document queries. The params object reads the id list from
 * the JSON in RightOperandValue, and the condition copies it while passing operator and left
 * operand to DocumentCondition. CheckConditionAsync uses the document's own DocumentTypeId when
 * its id is the default Guid and otherwise asks the repository. The two query methods apply the
 * same membership test to DocumentTypeId.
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
    public class DocumentTypeConditionParams : ConditionParams
    {
        public List<Guid> DocumentTypeIds { get; set; }

        public DocumentTypeConditionParams()
        {
        }

        public DocumentTypeConditionParams(ConditionParams c) : base(c)
        {
            var thisObject = Newtonsoft.Json.JsonConvert.DeserializeObject<DocumentTypeConditionParams>(c.RightOperandValue);
            DocumentTypeIds = thisObject.DocumentTypeIds;
        }
    }

    public class DocumentTypeCondition : DocumentCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        public List<Guid> documentTypeIds { get; private set; }

        public DocumentTypeCondition(Document document,
           DocumentTypeConditionParams _params,
           DAOContext context
          ) : base(document, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;

            documentTypeIds = _params.DocumentTypeIds;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            Guid? documentTypeId = null;

            // An unsaved document, marked by a default Guid id, supplies its type directly;
            // otherwise the stored type is read by id.
            if (document.Id == default(Guid))
            {
                documentTypeId = document.DocumentTypeId;
            }
            else
            {
                documentTypeId = await context.DocumentRepository.GetDocumentTypeIdByDocumentId(document.Id);
            }

            // A document with no type fails both IN and NOT IN.
            if (!documentTypeId.HasValue)
            {
                return false;
            }

            // Upper-casing makes the operator match case-insensitive. For example, ids {A,B} and
            // type B give true for IN and false for NOT IN.
            if (_operator.ToUpper() == "IN")
            {

                return documentTypeIds.Contains(documentTypeId.Value);
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return !documentTypeIds.Contains(documentTypeId.Value);
            }

            return false;
        }

        public override IQueryable<DataAccess.Entities.Models.DocumentEF> GetDataQueryOnTrue(IQueryable<DataAccess.Entities.Models.DocumentEF> q)
        {
            // The filter tests DocumentTypeId directly. Any operator other than IN or NOT IN
            // returns the query unfiltered.
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(x => documentTypeIds.Contains(x.DocumentTypeId));
                return q;
            }

            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => !documentTypeIds.Contains(x.DocumentTypeId));
                return q;
            }
            return q;
        }
        /// <summary>
        /// Returns the complement of GetDataQueryOnTrue by swapping the two membership filters.
        /// </summary>
        public override IQueryable<DataAccess.Entities.Models.DocumentEF> GetDataQueryOnFalse(IQueryable<DataAccess.Entities.Models.DocumentEF> q)
        {

            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(x => !documentTypeIds.Contains(x.DocumentTypeId));
                return q;
            }

            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(x => documentTypeIds.Contains(x.DocumentTypeId));
                return q;
            }
            return q;
        }
    }
}
