/*
 * Adds the HelpDesk issue due date attribute under the system code IssueDueDateSLA, as a date-time
 * value with a date-time control. This CreateSystem call passes seven label strings, not four. It
 * then checks the code and saves the attribute only when the code is missing.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionIssueDueDateManualDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // After the Polish, English, German and Spanish labels come French, Vietnamese and
            // Dutch.
            var attribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.HelpDesk, BusinessObjectType.Issue, AttributeDataType.DateTime, AttributeControlType.DateTime,
                SystemAttributeCode.IssueDueDateSLA, "IssueDueDateSLA", "Termin realizacji SLA", "Due date SLA", "SLA-Fälligkeitsdatum", "Fecha de vencimiento del SLA", "Date d'échéance du SLA", "Ngày đến hạn SLA", "SLA-vervaldatum", false, true, true, false);
            // Value unwraps the nullable code set by CreateSystem. When the attribute exists,
            // neither AddAsync nor CommitAsync runs.
            var isAvailable = await context.AttributeDefinitionDAORepository.ExistsBySystemCode(attribute.SystemAttributeCode.Value);

            if (!isAvailable)
            {
                await context.AttributeDefinitionDAORepository.AddAsync(attribute);
                await context.CommitAsync();
            }
        }
    }
}
