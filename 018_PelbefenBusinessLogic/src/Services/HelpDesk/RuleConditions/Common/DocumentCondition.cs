/*
 * Abstract base for rule conditions on documents. Its constructor accepts only a Document, so the
 * typed view below is non-null whenever a non-null document was passed.
 */
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common
{
    public abstract class DocumentCondition : SubjectCondition
    {
        /// <summary>
        /// Should narrow q to the documents for which the condition is true.
        /// </summary>
        public abstract IQueryable<DocumentEF> GetDataQueryOnTrue(IQueryable<DocumentEF> q);

        /// <summary>
        /// Counterpart of the true filter, for documents where the condition is false.
        /// </summary>
        public abstract IQueryable<DocumentEF> GetDataQueryOnFalse(IQueryable<DocumentEF> q);

        protected Document? document => subject as Document;

        public DocumentCondition(Document document, string _operator, string leftOperandValue) : base(document, _operator, leftOperandValue)
        {
        }
    }
}
