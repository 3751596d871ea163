/*
 * Adds one send-email rule action for asset management and commits it. Its name is sample text in
 * the current user's language, and its parameters hold a grouped email template that lists assets.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Adds a new rule action with parametrized mail message body with asset list
    /// </summary>
    public class SimpleNotificationTemplateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            LanguageCode userLanguage = context.UserLanguage;
            // Only English, Polish and German set a name text. For any other language, Name keeps
            // the value it is initialized with here.
            string initialRuleText = "";
            if (userLanguage == LanguageCode.EN_US)
            {
                initialRuleText = "Sample email message with a list of assets";
            }
            else if (userLanguage == LanguageCode.PL_PL)
            {
                initialRuleText = "Przykładowa wiadomość email z listą zasobów";
            }
            else if (userLanguage == LanguageCode.DE_DE)
            {
                initialRuleText = "Beispiel-E-Mail-Nachricht mit einer Liste von Vermögenswerten";
            }

            // The Parameters JSON is the same for every language. To uses the {AssetManagedBy}
            // placeholder and the Subject is fixed text. Contents is an HTML header table followed
            // by a block between $Assets.Begin and $Assets.End, whose $Row and $AlternativeRow
            // parts hold the same asset name, model, serial and inventory cells with different
            // background colours. IsGrouped is true. DralaDexId is taken from the context, as in
            // the permission seeders.
            var newRuleAction = new RuleActionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ActionCode = (int)Pelbefen.Shared.RuleActionTypeEnum.SendEmail,
                Name = initialRuleText,
                Parameters = "{\"To\":\"@{AssetManagedBy};\",\"Subject\":\"Wiadomość email z listą zasobów\",\"Contents\":\"<table style=\\\"width:800px;border-style:none;background-color:#cccccc;border-width:0px;\\\"><tbody><tr style=\\\"height:30px;\\\"><td style=\\\"border-style:none;width:25%;background-color:#edecec;text-align:left;vertical-align:middle;\\\"><strong>Nazwa</strong></td><td style=\\\"border-style:none;width:25%;background-color:#edecec;text-align:left;vertical-align:middle;\\\"><strong>Model</strong></td><td style=\\\"border-style:none;width:25%;background-color:#edecec;text-align:left;vertical-align:middle;\\\"><strong>S/N</strong></td><td style=\\\"border-style:none;width:25%;background-color:#edecec;text-align:left;vertical-align:middle;\\\"><strong>Nr inw.</strong></td></tr></tbody></table>$Assets.Begin $Row.Begin <table style=\\\"width:800px;background-color:#FBFBFB;\\\"><tbody><tr style=\\\"height:30px;\\\"><td style=\\\"width:25%;\\\">{AssetName}</td><td style=\\\"width:25%;\\\">{AssetModel}</td><td style=\\\"width:25%;\\\">{AssetSerialNo}</td><td style=\\\"width:25%;\\\">{AssetInventoryNo}</td></tr></tbody></table>$Row.End $AlternativeRow.Begin <table style=\\\"width:800px;background-color:#F2F2F2;\\\"><tbody><tr style=\\\"height:30px;\\\"><td style=\\\"width:25%;\\\">{AssetName}</td><td style=\\\"width:25%;\\\">{AssetModel}</td><td style=\\\"width:25%;\\\">{AssetSerialNo}</td><td style=\\\"width:25%;\\\">{AssetInventoryNo}</td></tr></tbody></table>$AlternativeRow.End $Assets.End\",\"IsGrouped\":true}",
                Module = (int)Pelbefen.Shared.Common.MHModule.AssetManagement
            };

            // The Id is a new GUID on every run, so running the seeder twice adds two separate
            // actions.
            await context.RuleActionDefinitionRepository.AddAsync(newRuleAction);
            await context.CommitAsync();
        }
    }
}
