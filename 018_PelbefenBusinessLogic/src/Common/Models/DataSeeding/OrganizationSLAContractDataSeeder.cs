/*
 * Registers one system attribute definition for organizations, a list-typed SLA contract attribute
 * with its own control type, and commits it. A local factory fills the fixed fields and a label in
 * four languages, so the call site supplies only the names, type, code and control.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class OrganizationSLAContractDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // availableForForm is left out here, so it takes its default of true.
            var sysAttr = CreateAttribute(
                "OrganizationSLAContract",
                "Contract SLA",
                "Umowa SLA",
                "Vertrags-SLA",
                "Acuerdo de SLA",
                AttributeDataType.List,
                SystemAttributeCode.OrganizationSLAContracts,
                AttributeControlType.OrganizationContractsSLA);

            // The attribute is only staged here and is written by the CommitAsync that follows.
            await context.AttributeDefinitionDAORepository.AddAsync(sysAttr);

            await context.CommitAsync();

            // Local factory. Every attribute it builds is optional, not user-defined and an
            // organization attribute (Structures, Organization). The caller sets only the names,
            // the type, the code and the control.
            AttributeDefinition CreateAttribute(
                string name,
                string labelEn,
                string labelPl,
                string labelDe,
                string labelEs,
                AttributeDataType dataType,
                Guid code,
                AttributeControlType controlType,
                bool availableForForm = true)
            {
                // Each call gets a new Guid Id and the context's DralaDexId. The label key is an
                // interpolated string with no placeholders, so every attribute built here shares
                // that one translation key. The labels are passed in English, Polish, German and
                // Spanish order.
                return new AttributeDefinition
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    DataType = dataType,
                    Name = name,
                    Label = Translation.CreateSystem($"AttributeDefinition_OrganizationSysytem_Label", labelEn, labelPl, labelDe, labelEs),
                    Required = false,
                    UserDefined = false,
                    Module = (int)MHModule.Structures,
                    BusinessObject = (int)BusinessObjectType.Organization,
                    SystemAttributeCode = code,
                    ControlType = controlType,
                    AvailableForForm = availableForForm
                };
            }
        }
    }
}
