/*
 * Creates a work log type whose name and full path name are both stored as translations. The
 * record's id is generated first and embedded in the name translation key. The request is rejected
 * with Conflict if any language entry's text already exists under the same parent. For a child
 * type, the full path name is built per language from the parent's path plus the new name; a root
 * type reuses its name translation. The request is then mapped to the entity, given the
 * pre-generated id and the context's DralaDexId, added and committed.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Settings.Translation;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkLogType.CommandHandlers;
public class CreateWorkLogTypeCommandHandler : CreateCommandHandler<CreateWorkLogTypeCommand, Domain.Entities.HelpDesk.WorkLogType>
{
    private readonly TranslationService translationService;
    private readonly IStringLocalizer<SharedResource> localizer;
    public CreateWorkLogTypeCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService, IStringLocalizer<SharedResource> localizer) : base(context, mapper)
    {
        this.translationService = translationService;
        this.localizer = localizer;
    }

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.WorkLogType> GetCRUDDAORepository()
    {
        return _context.WorkLogTypeRepository;
    }

    public override async Task<ICommandResult> Handle(CreateWorkLogTypeCommand request, CancellationToken cancellationToken)
    {
        // Generated up front so that one Guid keys the name translation and later becomes the
        // record id.
        var nameId = Guid.NewGuid();

        var translation = await translationService.AddOrUpdate(request.Name, $"WorkLogType_{nameId}");

        // If the translation service returns null, the NameId already on the request is kept.
        request.NameId = translation?.Id ?? request.NameId;


        for (int i = 0; i < request.Name.Entries.Count; i++)
        {
            // Checked per entry; the first clashing entry ends the loop, and the error key points
            // at it, e.g. Name.Entries[1].Text for the second language.
            var exists = await _context.WorkLogTypeRepository.ExistsAny(request.Name.Entries[i].Text, request.ParentId);
            if (exists)
            {
                var status = new CommandResult(ResultStatus.Conflict);
                status.AddErrorMessage($"{nameof(request.Name)}.{nameof(request.Name.Entries)}[{i}].{nameof(TranslationEntryDto.Text)}", localizer["Worklog type with this name already exists!"]);

                return status;
            }
        }

        if (request.ParentId.HasValue)
        {
            // The parent is loaded together with its full path name translation entries, which the
            // path building below reads.
            var parent = (await _context.WorkLogTypeRepository.GetAsync(request.ParentId.Value, new DataQuery().AddWith($"{nameof(Domain.Entities.HelpDesk.WorkLogType.FullPathName)}.{nameof(Translation.Entries)}"))).Data.FirstOrDefault();
            // Example: a parent path of 'Hardware' and a new name of 'Printer' in the same
            // language give 'Hardware \ Printer'. Entries come only from the parent's languages,
            // so a language that appears only in the new name gets no path entry.
            var parentName = new TranslationDto
            {
                IsSystem = true,
                Key = "WorkLogType_FullPathName",
                Entries = parent.FullPathName.Entries.Select(parentEntry => new TranslationEntryDto()
                        { LanguageCode = parentEntry.LanguageCode, Text = $"{parentEntry.Text} \\ {request.Name.GetTextOrDefault(parentEntry.LanguageCode)}" })
                    .ToList()
            };
            translation = await translationService.AddOrUpdate(parentName, $"CIRelationType_{nameof(Domain.Entities.HelpDesk.WorkLogType.FullPathName)}");

            request.FullPathNameId = translation?.Id ?? request.FullPathNameId;
        }
        else
        {
            request.FullPathNameId = request.NameId;
        }


        // Mapping happens after NameId and FullPathNameId are set on the request, so the entity
        // picks up both translation ids.
        var record = mapper.Map<Domain.Entities.HelpDesk.WorkLogType>(request);

        record.Id = nameId;
        record.DralaDexId = _context.DralaDexId;

        await GetCRUDDAORepository().AddAsync(record);
        await _context.CommitAsync();

        return new CommandResult(record.Id);
    }
}
