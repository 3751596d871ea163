/*
 * Creates an asset CI type together with its translations, a default form and a form condition.
 * Handle first saves the name and description translations. It then builds the full path name from
 * the parent's path entries, or reuses the name translation for a type with no parent. The request
 * is then mapped to the entity, and a form definition and a condition linking that form to the new
 * type are added. One commit writes all of these before the children's full path names are
 * updated.
 */
namespace Pelbefen.BusinessLogic.CMDB.AssetCIType.CommandHandlers;

using AutoMapper;
using Pelbefen.BusinessLogic.CMDB.Services;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;

/// <summary>
/// Create CI  Command
/// </summary>
public class CreateAssetCITypeCommandHandler : CreateCommandHandler<CreateAssetCITypeCommand, AssetCIType>
{
    private readonly TranslationService translationService;
    /// <summary>
    /// Initializes a new instance of the <see cref="CreateAssetCITypeCommandHandler"/> class.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">theM mapper.</param>
    public CreateAssetCITypeCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService)
        : base(context, mapper)
    {
        this.translationService = translationService;
    }

    /// <inheritdoc />
    protected override ICRUDDAORepository<AssetCIType> GetCRUDDAORepository()
    {
        return this._context.AssetCITypesRepository;
    }

    /// <inheritdoc />
    public override async Task<ICommandResult> Handle(CreateAssetCITypeCommand request, CancellationToken cancellationToken)
    {
        var name = await translationService.AddOrUpdate(request.Name, "AssetCIType_Name");
        var description = await translationService.AddOrUpdate(request.Description, "AssetCIType_Description");
        // When AddOrUpdate returns null, the id already on the request is kept instead of being
        // cleared.
        request.NameId = name?.Id ?? request.NameId;
        request.DescriptionId = description?.Id ?? request.DescriptionId;
        if (request.ParentId.HasValue)
        {
            // The parent is loaded with its full path translation entries included, because the
            // child's path is built from them one language at a time.
            var parentCi = await this._context.AssetCITypesRepository.GetAsync(request.ParentId.Value, new DataQuery().AddWith("FullPathName.Entries"));
            var parentName = parentCi.Data.FirstOrDefault();
            // Each parent entry gets the new name in the same language appended. For example, a
            // parent path "Hardware" and the name "Laptop" give "Hardware \ Laptop". A null
            // request name leaves "Hardware \ " because null concatenates as empty.
            var fullPathName = new TranslationDto
            {
                IsSystem = true,
                Key = "CIRelationType_FullPathName",
                Entries = parentName.FullPathName.Entries
                                 .Select(parentEntry => new TranslationEntryDto
                                 {
                                     LanguageCode = parentEntry.LanguageCode,
                                     Text = parentEntry.Text + " \\ " + request.Name?.GetTextOrDefault(parentEntry.LanguageCode),
                                 })
                                 .ToList(),
            };
            var fullPathNameTran = await translationService.AddOrUpdate(fullPathName, "CIRelationType_FullPathName");
            request.FullPathNameId = fullPathNameTran?.Id ?? request.FullPathNameId;
        }
        else
        {
            // A type without a parent uses its own name as its full path, sharing the same
            // translation id.
            request.FullPathNameId = request.NameId;
        }

        var newCIRelationType = mapper.Map<AssetCIType>(request);
        // The id is assigned after mapping, so the condition built below can reference the new
        // type.
        newCIRelationType.Id = Guid.NewGuid();
        newCIRelationType.DralaDexId = _context.DralaDexId; //when horizon is set
        await this.GetCRUDDAORepository().AddAsync(newCIRelationType);
        // Picks the form name pattern by user language; languages not listed fall back to the
        // English pattern. For example, DE_DE with the name "Laptop" gives "Formular für Laptop".
        var lang = this._context.UserLanguage switch
        {
            LanguageCode.EN_US => "Form for {0}",
            LanguageCode.PL_PL => "Formularz dla {0}",
            LanguageCode.DE_DE => "Formular für {0}",
            LanguageCode.ES_ES => "Formulario para {0}",
            LanguageCode.FR_FR => "Formulaire pour {0}",
            LanguageCode.VI_VN => "Biểu mẫu cho {0}",
            LanguageCode.NL_NL => "Formulier voor {0}",
            _ => "Form for {0}",
        };

        var other = new FormDefinition
                        {
                            Id = Guid.NewGuid(),
                        };
        // The form is named from the name translation in the user's language, or "unknown" when
        // there is no name translation.
        other.Name = string.Format(lang, name?.GetText(_context.UserLanguage) ?? "unknown") ?? "unknown";
        other.Module = (int)MHModule.CMDB;
        other.BusinessObject = (int)BusinessObjectType.AssetCIType;
        other.Default = false;
        other.IsWorkflowForm = false;
        other.Agent = true;
        other.User = true;
        other.Type = (int)FormDefinitionType.AssetCI;
        var formDefinition = other;
        await this._context.FormDefinitionRepository.AddAsync(formDefinition);
        // Links the new form to the new type using the user's language and both generated ids.
        var condition = FormDefinitionCondition.CreateAssetCiType(this._context.UserLanguage, newCIRelationType.Id, formDefinition.Id);
        await this._context.FormDefinitionCondition.AddAsync(condition);
        // The type, its translations' ids, the form and the condition are written by this single
        // commit.
        await _context.CommitAsync();
        await AssetTypeService.UpdateChildrenFullPathName(_context, newCIRelationType);
        // The result carries the generated id of the new type.
        return new CommandResult(newCIRelationType.Id);
    }
}
