/*
 * Registers one system attribute definition for CI types in the asset management module and saves
 * it with a single commit, all inside SeedDataAsync.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Dodanie systemowego atrybutu typu CI
    /// </summary>
    public class CIAttributesDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The attribute is a dictionary-valued multi-select on the AssetCISecurity business
            // object, with Polish, English, German and Spanish labels after its code name.
            var attributeCIType = AttributeDefinition.CreateSystem(
                    context.DralaDexId,
                    MHModule.AssetManagement,
                    BusinessObjectType.AssetCISecurity,
                    AttributeDataType.DictionaryValue,
                    AttributeControlType.MultiSelect,
                    SystemAttributeCode.CIType,
                    "CIType",
                    "Typ CI",
                    "CI type",
                    "CI-Typ",
                    "Tipo de CI",
                    false,
                    true, //isSystem
                    true,  //isActive
                    false);

            await context.AttributeDefinitionDAORepository.AddAsync(attributeCIType);

            await context.CommitAsync();
        }
    }
}
