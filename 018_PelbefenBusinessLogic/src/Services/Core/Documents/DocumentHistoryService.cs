/*
 * Builds DocumentHistory records that describe attribute changes on documents. GetIssueHistory
 * turns each AttributeChange into an entry through the entity's factory. It then uses
 * DocumentAttributeValueMapper to replace raw stored values with display text and to move id-like
 * values into the id fields. PrepareIssueHistoryDO instead builds one entry directly from the
 * given ids and texts, stamping date and author only in the columns that match the change type.
 * Neither method saves the entries.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.Core.Documents
{
	public class DocumentHistoryService
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUser;
        private readonly DocumentAttributeValueMapper valueMapper;

        public DocumentHistoryService(DAOContext context, ICallingUserService callingUser, DocumentAttributeValueMapper valueMapper)
        {
            this.context = context;
            this.callingUser = callingUser;
            this.valueMapper = valueMapper;
        }

        public async Task<List<DocumentHistory>> GetIssueHistory(Document document, List<AttributeChange> attributeChanges, List<AttributeDefinition> avalaibleAttributes)
        {
            var result = new List<DocumentHistory>();
            // Select is lazy, so each change is mapped and awaited one at a time in list order.
            // IdentityId.Value is read once per change and, unlike in PrepareIssueHistoryDO, it is
            // not wrapped in a try.
            foreach (var change in attributeChanges.Select(c => MapAttributeChange(document, c, callingUser.IdentityId.Value, avalaibleAttributes)))
            {
                result.Add(await change);
            }
            return result;
        }

        #region private
        private async Task<DocumentHistory> MapAttributeChange(Document document, AttributeChange change, Guid userId, List<AttributeDefinition> avalaibleAttributes)
        {
            var entry = DocumentHistory.FromDocumentHistoryAttributeChange(
                document: document,
                change: change,
                changeAuthorIdentityId: userId,
                avalaibleAttributes: avalaibleAttributes);

            // First throws if the entry's attribute is not in avalaibleAttributes, so callers must
            // pass every attribute that the changes reference.
            var attribute = avalaibleAttributes.First(a => a.Id == entry.AttributeDefinitionId);

            // Only entries without an id are resolved. If the mapper returns text for the stored
            // value, that value is treated as an id: a Guid string becomes OldValueId and its
            // display text replaces OldValueText. Blank text gives a null id, and non-Guid text
            // makes new Guid throw FormatException.
            if (entry.OldValueId == null)
            {
                var oldValueText = await valueMapper
                    .GetAttributeValueText(attribute, entry.OldValueText);

                if (oldValueText != null)
                {
                    entry.OldValueId = string.IsNullOrWhiteSpace(entry.OldValueText)
                        ? (Guid?)null
                        : new Guid(entry.OldValueText);
                    entry.OldValueText = oldValueText;
                }
            }

            // The new value goes through the same resolution as the old one.
            if (entry.NewValueId == null)
            {
                var newValueText = await valueMapper
                    .GetAttributeValueText(attribute, entry.NewValueText);

                if (newValueText != null)
                {
                    entry.NewValueId = string.IsNullOrWhiteSpace(entry.NewValueText)
                        ? (Guid?)null
                        : new Guid(entry.NewValueText);
                    entry.NewValueText = newValueText;
                }
            }

            return entry;
        }
        #endregion

        #region public
        public async Task<DocumentHistory> PrepareIssueHistoryDO(Guid documentId, Guid attributeSystemCode, Guid? oldId, string oldText, Guid? newId, string newText, AttributeChangeType changeType)
        {
            Guid? userId = null;
            // A failure while reading the caller's identity is swallowed, so the author fields
            // stay null instead of the entry failing.
            try
            {
                userId = callingUser.IdentityId.Value;
            }
            catch (Exception)
            {
                userId = null;
            }

            // attribute.Id is read below without a null check, so the system code must match an
            // existing definition.
            var attribute = await context.AttributeDefinitionDAORepository.GetBySystemCode(attributeSystemCode);

            // At most one date/author pair is filled. For example, Update sets ModifiedAt to local
            // DateTime.Now and ModifiedById to userId and leaves the create and remove fields
            // null; a change type other than Create, Delete or Update fills none.
            var history = new DocumentHistory()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                DocumentId = documentId,
                AttributeDefinitionId = attribute.Id,
                OldValueText = oldText,
                OldValueId = oldId,
                NewValueText = newText,
                NewValueId = newId,
                CreatedDate = (changeType == AttributeChangeType.Create) ? DateTime.Now : (DateTime?)null,
                RemovedDate = (changeType == AttributeChangeType.Delete) ? DateTime.Now : (DateTime?)null,
                ModifiedAt = (changeType == AttributeChangeType.Update) ? DateTime.Now : (DateTime?)null,
                CreatedById = (changeType == AttributeChangeType.Create) ? userId : (Guid?)null,
                RemovedById = (changeType == AttributeChangeType.Delete) ? userId : (Guid?)null,
                ModifiedById = (changeType == AttributeChangeType.Update) ? userId : (Guid?)null
            };

            return history;
        }
        #endregion
    }
}
