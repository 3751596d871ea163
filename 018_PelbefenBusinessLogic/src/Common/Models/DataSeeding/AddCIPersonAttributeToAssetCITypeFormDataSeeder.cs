/*
 * Finds the asset CI type with the Person system code, takes the first asset CI form definition
 * for it, and adds the CIPerson attribute to that form unless one of its form attributes already
 * has that system attribute code. If the Person type or its form is not found, the method returns
 * without writing anything.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Dodaje atrybut CIPerson do formularza typu AssetCIType Person, jesli formularz go jeszcze nie zawiera.
    /// </summary>
    public class AddCIPersonAttributeToAssetCITypeFormDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var personCIType = (await context.AssetCITypesRepository.GetBySystemTypeCodeAsync(SystemAssetCITypeCode.Person, null)).Data.FirstOrDefault();
            // Stopping here when there is no Person type means the form query below always runs
            // with a real type Id.
            if (personCIType == null) return;
            
            var formDef = (await context.FormDefinitionRepository.GetAllAssetCIFormDefinition(new Web.DTO.Core.FormDefinition.Queries.GetAssetCIFormDefinitionListQuery()
            {
                AssetCITypeId = personCIType.Id
            })).Data.FirstOrDefault();

            if (formDef != null)
            {
                // AddWith("Attribute") asks for each form attribute's Attribute relation, so its
                // SystemAttributeCode can be read inside the Any check.
                var hasCIPerson = (await context.FormAttributeRepository.GetAllAsync(formDef.Id, new DataQuery().AddWith("Attribute"))).Data.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.CIPerson);

                if (!hasCIPerson)
                {
                    var ciPersonAttrDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIPerson);

                    // The new form attribute takes its label key from the CIPerson definition and
                    // joins the form's Id with the definition's Id under the context's DralaDexId.
                    var formAttribute = FormAttribute.Create(
                        context.DralaDexId,
                        ciPersonAttrDef.Label.Key,
                        formDef.Id,
                        ciPersonAttrDef.Id,
                        0,
                        1,
                        true,
                        null,
                        null,
                        null);

                    await context.FormAttributeRepository.AddAsync(formAttribute);
                    // The commit runs only on this branch, so a run that adds nothing writes
                    // nothing.
                    await context.CommitAsync();
                }
            }
        }
    }
}
