/*
 * Adds the five system attribute definitions for the cost center business object in the Structures
 * module: name, description, number, subnumber and attachments. It then commits them in one call.
 * No existing definitions are checked first, so every run adds all five again.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class CostCenterAttributeDefinitionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Each call passes the tenant id, module, object type, data type, control type, system
            // attribute code and a key. These are followed by four display names in the order
            // Polish, English, German, Spanish, and then four flags. The first flag is true only
            // for name and number. Attachments is the only entry that uses the Reference data type
            // with an Upload control.
            var models = new[]
            {
                AttributeDefinition.CreateSystem(context.DralaDexId,   MHModule.Structures,     BusinessObjectType.CostCenter, AttributeDataType.String,        AttributeControlType.SingleLineText, SystemAttributeCode.CostCenterName,                "CostCenterName",                   "Nazwa", "Name", "Name", "Nombre", true, true, true, false),
                AttributeDefinition.CreateSystem(context.DralaDexId,   MHModule.Structures,     BusinessObjectType.CostCenter, AttributeDataType.String,        AttributeControlType.MultiLineText, SystemAttributeCode.CostCenterDescription,         "CostCenterDescription",            "Opis", "Description", "Beschreibung", "Descripción", false, true, true, false),
                AttributeDefinition.CreateSystem(context.DralaDexId,   MHModule.Structures,     BusinessObjectType.CostCenter, AttributeDataType.String,        AttributeControlType.SingleLineText, SystemAttributeCode.CostCenterNumber,              "CostCenterNumber",                 "Numer", "Number", "Nummer", "Número", true, true, true, false),
                AttributeDefinition.CreateSystem(context.DralaDexId,   MHModule.Structures,     BusinessObjectType.CostCenter, AttributeDataType.String,        AttributeControlType.SingleLineText, SystemAttributeCode.CostCenterSubNumber,           "CostCenterSubNumber",              "Podnumer", "Subnumber", "Unternummer", "Subnúmero", false, true, true, false),
                AttributeDefinition.CreateSystem(context.DralaDexId,   MHModule.Structures,     BusinessObjectType.CostCenter, AttributeDataType.Reference,    AttributeControlType.Upload, SystemAttributeCode.CostCenterAttachments, "CostCenterAttachments", "Załączniki", "Attachments", "Anhänge", "Archivos adjuntos", false, true, true, false)
            };

            // All five are added to the context before the single commit, so they are saved
            // together.
            foreach (var model in models)
            {
                await context.AttributeDefinitionDAORepository.AddAsync(model);
            }

            await context.CommitAsync();
        }
    }
}
