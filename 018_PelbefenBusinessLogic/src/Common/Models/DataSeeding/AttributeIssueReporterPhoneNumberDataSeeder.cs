/*
 * Creates the reporter phone number attribute definition for help desk issues as a single-line
 * text string, then adds it and commits. There is no ExistsBySystemCode check, so each call adds
 * one.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;


public class AttributeIssueReporterPhoneNumberDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The module is HelpDesk and the object type is Issue, where the person seeders use CMDB
        // and Person.
        AttributeDefinition attributeDefinition = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.HelpDesk, BusinessObjectType.Issue, Shared.AttributeDataType.String, Shared.AttributeControlType.SingleLineText, Shared.SystemAttributeCode.IssueReporterPhoneNumber, "IssueReporterPhoneNumber", "Numer telefonu zgłaszającego", "Reporter phone number", "Telefonnummer des Reporters", "Número de teléfono del reportante", false, true, true, false);

        await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
        await context.CommitAsync();
    }
}
