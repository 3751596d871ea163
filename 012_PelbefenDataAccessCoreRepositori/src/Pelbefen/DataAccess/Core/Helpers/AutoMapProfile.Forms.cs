/*
 * Registers AutoMapper maps between EF entity models and domain form types. Conditions and
 * document-form links map both ways by convention through ReverseMap. The explicit domain-to-EF
 * maps for definitions, attributes and tabs ignore navigation members, so those EF references and
 * collections are left unset by mapping.
 */
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Forms;

namespace Pelbefen.DataAccess.Core.Helpers;

public partial class AutoMapProfile : Profile
{
    private void MapCoreFormObjects()
    {
        this.CreateMap<FormDefinitionEF, FormDefinition>();
        // Child attributes are not copied from the domain definition, so they must be saved
        // separately.
        this.CreateMap<FormDefinition, FormDefinitionEF>()
            .ForMember(x => x.FormAttribute, y => y.Ignore());

        this.CreateMap<FormAttributeEF, FormAttribute>();
        this.CreateMap<FormAttribute, FormAttributeEF>()
            .ForMember(x => x.Attribute, y => y.Ignore()) // Avoid navigation issues
            .ForMember(x => x.Form, y => y.Ignore()) // Avoid navigation issues
            .ForMember(x => x.FormAttributeCondition, y => y.Ignore());

        // Attribute conditions
        this.CreateMap<FormAttributeConditionEF, FormAttributeCondition>().ReverseMap();

        // Document-Form relationship
        this.CreateMap<DocumentFormDefinition, DocumentFormDefinitionEF>().ReverseMap();

        // Form conditions
        this.CreateMap<FormDefinitionConditionEF, FormDefinitionCondition>().ReverseMap();

        // Multi tab capability
        this.CreateMap<FormAttributeTabEF, FormAttributeTab>();
        // Only the Form navigation is skipped here, so tab scalar values still map by name.
        this.CreateMap<FormAttributeTab, FormAttributeTabEF>()
            .ForMember(x => x.Form, y => y.Ignore());
    }
}
