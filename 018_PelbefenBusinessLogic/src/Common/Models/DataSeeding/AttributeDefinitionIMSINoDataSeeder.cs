/*
 * Adds a CMDB asset attribute for the IMSI number. It is a single-line text value, built by a
 * local factory rather than by AttributeDefinition.CreateSystem. The seeder returns early when an
 * attribute id already exists for this system code. Otherwise it builds the definition, queues it
 * and commits.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionIMSINoDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // A found id ends the run with no add and no commit.
            if ((await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetIMSINo)).HasValue)
                return;

            // The Polish label goes first here, but the factory reorders it when building the
            // translation.
            var attribute = CreateTelMessageParamDefinition(context,
                                                            "AssetIMSINo",
                                                            "Numer IMSI",
                                                            "IMSI number",
                                                            "IMSI-Nummer",
                                                            "Número IMSI",
                                                            AttributeDataType.String,
                                                            SystemAttributeCode.AssetIMSINo,
                                                            AttributeControlType.SingleLineText,
                                                            true);
            await context.AttributeDefinitionDAORepository.AddAsync(attribute);
            await context.CommitAsync();
        }

        /// <summary>
        /// The module and business object are fixed to CMDB and Asset, and Required and UserDefined
        /// to false. Unique is not set. The translation key is "AttributeDefinition_" + name +
        /// "_Label", for example "AttributeDefinition_AssetIMSINo_Label". Labels go to
        /// Translation.CreateSystem as English, Polish, German, Spanish.
        /// </summary>
        private static AttributeDefinition CreateTelMessageParamDefinition(DAOContext context, string name, string label, string labelEn, string labelDe, string labelEs, AttributeDataType dataType, Guid code, AttributeControlType controlType, bool availableForForm = true)
        {
            return new AttributeDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                DataType = dataType,
                Name = name,
                Label = Translation.CreateSystem("AttributeDefinition_" + name + "_Label", labelEn, label, labelDe, labelEs),
                Required = false,
                UserDefined = false,
                Module = (int)MHModule.CMDB,
                BusinessObject = (int)BusinessObjectType.Asset,
                SystemAttributeCode = code,
                ControlType = controlType,
                AvailableForForm = availableForForm,
            };
        }
    }
}
