/*
 * Adds an issue e-mail notification template whose body is the Content constant below, then
 * commits it. Subject is given in four languages, but Content is passed to Translation.Create as a
 * single text. Its English column headers are therefore the only wording supplied for the table.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Adds an e-mail notification template that lists the assets related to an issue, using the
    /// $IssueAssets list section that IssueAction.ReplaceTextPlaceholderFields_IssueAssets renders.
    /// </summary>
    public partial class NotificationTemplateIssueAssetCIRelationListDataSeeder
    {
        /// <summary>
        /// The HTML starts with a fixed header row, outside the list section. Inside the
        /// $IssueAssets.Begin and $IssueAssets.End section sit a $Row and an $AlternativeRow
        /// variant. The two differ only in the grey background and share the {IssueAsset.Name},
        /// {IssueAsset.InventoryNo} and {IssueAsset.Type} fields, so a column added to one should
        /// be added to both.
        /// </summary>
        private const string Content =
            "<p>{IssueNumber} - {IssueSubject}</p>" +
            "<table style=\"width:800px;border-collapse:collapse\">" +
            "<tr><th style=\"text-align:left\">Name</th><th style=\"text-align:left\">Inventory no.</th><th style=\"text-align:left\">Type</th></tr>" +
            "$IssueAssets.Begin" +
            "$Row.Begin<tr><td>{IssueAsset.Name}</td><td>{IssueAsset.InventoryNo}</td><td>{IssueAsset.Type}</td></tr>$Row.End" +
            "$AlternativeRow.Begin<tr style=\"background-color:#f2f2f2\"><td>{IssueAsset.Name}</td><td>{IssueAsset.InventoryNo}</td><td>{IssueAsset.Type}</td></tr>$AlternativeRow.End" +
            "$IssueAssets.End" +
            "</table>";

        public async Task SeedDataAsync(DAOContext context)
        {
            // The id is drawn first so that both translation keys can carry it.
            var id = Guid.NewGuid();
            await context.NotificationTemplateRepository.AddAsync(new NotificationTemplate
            {
                Id = id,
                DralaDexId = context.DralaDexId,
                NotificationType = (int)NotificationType.EMail,
                Name = context.UserLanguage == LanguageCode.PL_PL ? "Lista zasobów powiązanych ze zgłoszeniem" : "List of assets related to the issue",
                Subject = Translation.Create($"NotificationTemplate_{id}_Subject",
                    "Assets related to the issue {IssueNumber}", "Zasoby powiązane ze zgłoszeniem {IssueNumber}",
                    "Mit dem Ticket {IssueNumber} verbundene Anlagen", "Activos relacionados con el ticket {IssueNumber}"),
                Content = Translation.Create($"NotificationTemplate_{id}_Content", Content),
                Module = (int)MHModule.HelpDesk,
                BusinessObject = (int)BusinessObjectType.Issue,
            });

            await context.CommitAsync();
        }
    }
}
