/*
 * Adds one system attribute definition for an issue's last comment date in the HelpDesk module and
 * commits it.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueLastCommentDateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // DateTime data shown through a single-line text control. The names come Polish first,
            // then English, German, Spanish, French, Vietnamese and Dutch, unlike the
            // English-first order used for widget titles. Four positional flags follow the names.
            await context.AttributeDefinitionDAORepository.AddAsync(AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.HelpDesk,
                BusinessObjectType.Issue,
                AttributeDataType.DateTime,
                AttributeControlType.SingleLineText,
                SystemAttributeCode.IssueLastCommentDate,
                "IssueLastCommentDate",
                "Data ostatniego komentarza", "Last comment date", "Datum des letzten Kommentars", "Fecha del último comentario", "Date du dernier commentaire", "Ngày bình luận cuối cùng", "Laatste reactiedatum", false, false, true, false));
            await context.CommitAsync();
        }
    }
}
