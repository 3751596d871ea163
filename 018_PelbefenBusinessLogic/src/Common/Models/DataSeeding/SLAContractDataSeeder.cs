/*
 * Seeds SLA contract support for the current DralaDexId. It adds a full-access permission and a
 * system multi-line "SLA" text attribute. Then, for the user's language, it adds a localized SLA
 * document type with its list view, a form, the link between type and form, and two form fields:
 * document name, then SLA. All additions are saved by one commit, and only after that does the
 * admin role get the new permission. The attribute is created before the switch because every
 * branch places it on the form by its Id.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Runs as an IDataSeeder; all entities it builds carry context.DralaDexId.
/// </summary>
public class SLAContractDataSeeder : IDataSeeder
{
    /// <summary>
    /// If the user language is none of EN, PL, DE or ES, the switch matches no case. The permission
    /// and attribute are still added, but no document type, view or form is.
    /// </summary>
    public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
    {
        var userLanguage = context.UserLanguage;

        var EN = LanguageCode.EN_US;
        var PL = LanguageCode.PL_PL;
        var DE = LanguageCode.DE_DE;
        var ES = LanguageCode.ES_ES;

        // Only the language branches read .Value, when they build the document-type view.
        var adminIdentityId = await context.UserIdentityRepository.GetFirstIdentityIdByLogin("admin");

        // The first permission returned by GetAll(16) becomes the parent of the new permission. If
        // the result is empty, template is null and reading template.Id throws before anything is
        // added.
        var template = (await context.Permissions.GetAll(16)).Data.FirstOrDefault();

        // The permission's numeric id is the enum value cast to int, and its name is the enum
        // member's name.
        var slaPermission = new Domain.Entities.Permissions.Permission((int)Shared.PermissionCode.FullAccessToSLAContracts,
            Shared.PermissionCode.FullAccessToSLAContracts.ToString(), context.DralaDexId, null)
        {
            ParentId = template.Id
        };

        await context.Permissions.AddAsync(slaPermission);

        // The same text "SLA" is passed in all four label slots. The object is kept in a variable
        // so every branch can put the same definition on its form.
        var documentSLADefinition = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement,
            BusinessObjectType.Document, AttributeDataType.String, AttributeControlType.MultiLineText,
            Shared.SystemAttributeCode.DocumentSLADefinition,
            "DocumentSLADefinition", "SLA", "SLA", "SLA", "SLA", false, true, true);

        await context.AttributeDefinitionDAORepository.AddAsync(documentSLADefinition);

        // Each case uses a when guard with equality against a LanguageCode, so the first matching
        // guard wins. The four branches differ only in the document type name and form name.
        switch (userLanguage)
        {
            case var _ when userLanguage == EN:
                {
                    // The fresh Guid is assigned here, so the view, the link and the filter below
                    // can all use slaContract.Id before anything is committed.
                    var slaContract = new DocumentType
                    {
                        Id = System.Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Name = "Contract SLA",
                        LastAutoNumber = 0,
                        SystemDocumentTypeCode = DocumentTypeCode.SLAContract,
                        Icon = "fad fa-file-word",
                    };
                    await context.DocumentTypeRepository.AddAsync(slaContract);

                    // The view's name is derived from the type name, giving "Contract SLA
                    // template" in this branch.
                    await context.UIViewDefinition.AddAsync(CreateDocumentTypeUIView(slaContract, adminIdentityId.Value, context));

                    // Module 5, business object 2 and type 3 are stored as given. The form is not
                    // the default, and it is visible to agents and users.
                    var form = CreateFormDefinition("SLA agreement form", 5, 2, 3, context);
                    await context.FormDefinitionRepository.AddAsync(form);

                    // Ties the new document type to the new form by their pre-assigned Ids.
                    var fd = new DocumentFormDefinition
                    {
                        Id = System.Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        DocumentTypeId = slaContract.Id,
                        FormDefinitionId = form.Id,
                    };
                    await context.DocumentFormDefinitionRepository.AddAsync(fd);


                    // Looks up the existing system DocumentName attribute. CreateFormAttribute
                    // reads its Id and Label, so this definition must already be stored.
                    var documentNameDefinition =
                        await context.AttributeDefinitionDAORepository.GetBySystemCode(
                            Shared.SystemAttributeCode.DocumentName);

                    // Both fields sit in section 1. Order index 0 puts the document name first and
                    // the SLA text second, at index 1.
                    await context.FormAttributeRepository.AddAsync(
                        CreateFormAttribute(form.Id, documentNameDefinition, 0, 1, context));
                    await context.FormAttributeRepository.AddAsync(
                        CreateFormAttribute(form.Id, documentSLADefinition, 1, 1, context));

                    break;
                }

            // Same sequence as the English branch, with the Polish names "Umowa SLA" and
            // "Formularz umowy SLA".
            case var _ when userLanguage == PL:
                {
                    var slaContract = new DocumentType
                    {
                        Id = System.Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Name = "Umowa SLA",
                        LastAutoNumber = 0,
                        SystemDocumentTypeCode = DocumentTypeCode.SLAContract,
                        Icon = "fad fa-file-word",
                    };
                    await context.DocumentTypeRepository.AddAsync(slaContract);

                    await context.UIViewDefinition.AddAsync(CreateDocumentTypeUIView(slaContract, adminIdentityId.Value, context));

                    var form = CreateFormDefinition("Formularz umowy SLA", 5, 2, 3, context);
                    await context.FormDefinitionRepository.AddAsync(form);

                    var fd = new DocumentFormDefinition
                    {
                        Id = System.Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        DocumentTypeId = slaContract.Id,
                        FormDefinitionId = form.Id,
                    };
                    await context.DocumentFormDefinitionRepository.AddAsync(fd);

                    var documentNameDefinition =
                        await context.AttributeDefinitionDAORepository.GetBySystemCode(
                            Shared.SystemAttributeCode.DocumentName);

                    await context.FormAttributeRepository.AddAsync(
                        CreateFormAttribute(form.Id, documentNameDefinition, 0, 1, context));
                    await context.FormAttributeRepository.AddAsync(
                        CreateFormAttribute(form.Id, documentSLADefinition, 1, 1, context));

                    break;
                }

            // Same sequence as the English branch, with the German names "Vertrag SLA" and
            // "SLA-Vertragsformular".
            case var _ when userLanguage == DE:
                {
                    var slaContract = new DocumentType
                    {
                        Id = System.Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Name = "Vertrag SLA",
                        LastAutoNumber = 0,
                        SystemDocumentTypeCode = DocumentTypeCode.SLAContract,
                        Icon = "fad fa-file-word",
                    };
                    await context.DocumentTypeRepository.AddAsync(slaContract);

                    await context.UIViewDefinition.AddAsync(CreateDocumentTypeUIView(slaContract, adminIdentityId.Value, context));

                    var form = CreateFormDefinition("SLA-Vertragsformular", 5, 2, 3, context);
                    await context.FormDefinitionRepository.AddAsync(form);

                    var fd = new DocumentFormDefinition
                    {
                        Id = System.Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        DocumentTypeId = slaContract.Id,
                        FormDefinitionId = form.Id,
                    };

                    await context.DocumentFormDefinitionRepository.AddAsync(fd);

                    var documentNameDefinition =
                        await context.AttributeDefinitionDAORepository.GetBySystemCode(
                            Shared.SystemAttributeCode.DocumentName);

                    await context.FormAttributeRepository.AddAsync(
                        CreateFormAttribute(form.Id, documentNameDefinition, 0, 1, context));
                    await context.FormAttributeRepository.AddAsync(
                        CreateFormAttribute(form.Id, documentSLADefinition, 1, 1, context));

                    break;
                }

            // Same sequence as the English branch, with the Spanish names for the type and the
            // form.
            case var _ when userLanguage == ES:
                {
                    var slaContract = new DocumentType
                    {
                        Id = System.Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Name = "Acuerdo de nivel de servicio (SLA) del contrato",
                        LastAutoNumber = 0,
                        SystemDocumentTypeCode = DocumentTypeCode.SLAContract,
                        Icon = "fad fa-file-word",
                    };

                    await context.DocumentTypeRepository.AddAsync(slaContract);

                    await context.UIViewDefinition.AddAsync(CreateDocumentTypeUIView(slaContract, adminIdentityId.Value, context));

                    var form = CreateFormDefinition("Formulario de acuerdo SLA", 5, 2, 3, context);
                    await context.FormDefinitionRepository.AddAsync(form);

                    var fd = new DocumentFormDefinition
                    {
                        Id = System.Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        DocumentTypeId = slaContract.Id,
                        FormDefinitionId = form.Id,
                    };

                    await context.DocumentFormDefinitionRepository.AddAsync(fd);

                    var documentNameDefinition =
                        await context.AttributeDefinitionDAORepository.GetBySystemCode(Shared.SystemAttributeCode
                            .DocumentName);

                    await context.FormAttributeRepository.AddAsync(
                        CreateFormAttribute(form.Id, documentNameDefinition, 0, 1, context));
                    await context.FormAttributeRepository.AddAsync(
                        CreateFormAttribute(form.Id, documentSLADefinition, 1, 1, context));

                    break;
                }
        }

        // One commit saves the permission, the attribute and whatever the chosen branch added.
        await context.CommitAsync();

        // Grants FullAccessToSLAContracts to the admin role. This happens only after the commit
        // above.
        await MissingRolePermissionsService.AddForAdminRole(context, [(int)Shared.PermissionCode.FullAccessToSLAContracts]);
    }

    /// <summary>
    /// Builds a form definition in memory with a new Guid. The caller must add it to the
    /// repository.
    /// </summary>
    private static FormDefinition CreateFormDefinition(string name, int module, int businessObject, int type,
        DAOContext context)
    {
        return new FormDefinition
        {
            Id = System.Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name,
            Default = false,
            Module = module,
            BusinessObject = businessObject,
            Type = type,
            Agent = true,
            User = true,
        };
    }

    /// <summary>
    /// Places an attribute on a form at the given order index and section. The label is always the
    /// attribute's English text, even in the PL, DE and ES branches. AttributeRequired becomes 1
    /// unless attribute.Required is false.
    /// </summary>
    private static FormAttribute CreateFormAttribute(Guid formId, AttributeDefinition attribute,
        int layoutOrderIndex, int layoutSectionNumber, DAOContext context)
    {
        return new FormAttribute
        {
            Id = System.Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            FormId = formId,
            AttributeId = attribute.Id,
            LayoutOrderIndex = layoutOrderIndex,
            LayoutSectionNumber = layoutSectionNumber,
            Label = attribute.Label.TextEn,
            AttributeRequired = attribute.Required != false ? 1 : 0,
        };
    }

    /// <summary>
    /// Builds a predefined, non-default, non-user-defined document list view on the GridDocuments
    /// grid. It is visible to agents and users, and its DefaultCode is the document type's Id.
    /// </summary>
    private static UIViewDefinition CreateDocumentTypeUIView(DocumentType documentType, Guid adminIdentityId,
        DAOContext context)
    {
        return new UIViewDefinition
        {
            Id = System.Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = $"{documentType.Name} template",
            ViewType = UIViewType.DocumentList,
            ViewCode = HorizonGridKey.GridDocuments,

            DefaultCode = documentType.Id,
            IsDefault = false,
            IsUserDefined = false,

            IsPredefined = true,

            IsAgent = true,
            IsUser = true,

            UIConfigurations = new List<UIConfiguration>
                {
                    new UIConfiguration
                    {
                        // The single grid configuration uses the contract layout from
                        // BaseUIViewData.UIViewDocumentContract.
                        Id = System.Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "GridDocuments",
                        Value = BaseUIViewData.UIViewDocumentContract,
                    },
                },

            UIViewDataFilters =
                [
                    new UIViewDataFilter
                    {
                        // The one data filter restricts the view to this document type. It
                        // serializes a DocumentTypeDataFilter whose list holds only
                        // documentType.Id.
                        Id = System.Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "DocumentTypeDataFilter",
                        Value = new DocumentTypeDataFilter
                        {
                            DocumentTypeIds = [documentType.Id]
                        }.GetFormattedString(),
                    },
                ]
        };
    }
}
