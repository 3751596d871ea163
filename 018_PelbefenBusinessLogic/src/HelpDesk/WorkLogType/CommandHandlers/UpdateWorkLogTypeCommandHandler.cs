/*
 * Updates a work log type after checking that the new parent and names are valid. First the
 * localized name is stored through the translation service, and its id is put on the command. The
 * parent is then refused if it is the type itself or one of its descendants, and each language
 * entry of the name is refused if it already exists under the chosen parent. Next a full path name
 * is built from the parent's full path, or the type's own name is used when there is no parent.
 * Only then is the command passed to the base update handler, so both translation ids are set
 * before it runs.
 */
namespace Pelbefen.BusinessLogic.HelpDesk.WorkLogType.CommandHandlers
{
    using Pelbefen.BusinessLogic.Common;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.BusinessLogic.Common.Services;
    using Pelbefen.BusinessLogic.Services.Settings;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.HelpDesk;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Commands;
    using Pelbefen.Web.DTO.Settings.Translation;
    using AutoMapper;
    using Microsoft.Extensions.Localization;

    /// <summary>
    /// Update Work Log Type Command Handler
    /// </summary>
    public class UpdateWorkLogTypeCommandHandler : UpdateCommandHandler<UpdateWorkLogTypeCommand, Domain.Entities.HelpDesk.WorkLogType>
    {       
        /// <summary>
        /// Stores the localized name and full path translations and returns their records.
        /// </summary>
        private readonly TranslationService translationService;
        private readonly IStringLocalizer<SharedResource> localizer;
        /// <summary>
        /// Gives the calling user's language, used to pick the name text shown in the parent
        /// conflict message.
        /// </summary>
        private readonly ICallingUserService userService;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateWorkLogTypeCommandHandler"/> class
        /// </summary>
        /// <param name="context">DAOContext</param>
        /// <param name="mapper">Mapper</param>
        /// <param name="translationService">TranslationService</param>
        public UpdateWorkLogTypeCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService, IStringLocalizer<SharedResource> localizer, ICallingUserService userService)
            : base(context, mapper)
        {
            this.translationService = translationService;
            this.localizer = localizer;
            this.userService = userService;
        }

        /// <inheritdoc />
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.WorkLogType> GetCRUDDAORepository()
        {
            // The repository the base update handler works on.
            return this._context.WorkLogTypeRepository;
        }

        /// <inheritdoc />
        public override async Task<ICommandResult> Handle(UpdateWorkLogTypeCommand request, CancellationToken cancellationToken)
        {
            // The name translation is stored under a key built from the type's id, so each type
            // keeps its own name record.
            var addedName = await this.translationService.AddOrUpdate(request.Name, $"WorkLogType_{request.Id}");

            // When the service returns nothing, the NameId already on the command is kept.
            request.NameId = addedName != null ? addedName.Id : request.NameId;

            // Ids of every descendant plus the type itself; a parent chosen from this list would
            // make a cycle.
            var thisAndChilds = this._context.WorkLogTypeRepository.GetChildsRecuresive(request.Id).Data.Select(c => c.Id).Append(request.Id).ToList();
            // A missing ParentId is mapped to Guid.Empty, which is never one of these ids, so root
            // types pass. For example, with A as the parent of B, updating A with ParentId = B
            // gives a Conflict.
            if (thisAndChilds.Contains(request.ParentId ?? Guid.Empty))
            {
                var err = new CommandResult()
                {
                    CommandStatus = Utilities.ResultStatus.Conflict,
                };
                err.AddErrorMessage("", $"Selected parent type can't be parent type of type {request.Name.GetText(this.userService.UserLanguage)}!");
                return err;
            }

            // Every language entry is checked against the chosen parent, and the first duplicate
            // ends the handler.
            for (var idx = 0; idx < request.Name.Entries.Count; idx++)
            {
                var entry = request.Name.Entries[idx];
                var alreadyExists = await this._context.WorkLogTypeRepository.ExistsAny(entry.Text, request.ParentId);

                if (alreadyExists)
                {
                    var err = new CommandResult(Utilities.ResultStatus.Conflict);
                    // The error key points at the offending entry, for example
                    // "Name.Entries[1].Text" for the second language.
                    err.AddErrorMessage($"Name.Entries[{idx}].Text", this.localizer["Worklog type with this name already exists!"]);
                    return err;
                }
            }

            if (request.ParentId.HasValue)
            {
                // The parent's full path entries are loaded so they can be extended.
                var parent = (await this._context.WorkLogTypeRepository.GetAsync(request.ParentId.Value, new Utilities.DataQueries.DataQuery().AddWith("FullPathName.Entries"))).Data.FirstOrDefault();

                // Each parent language entry is joined with the new name in that language. For
                // example, "Hardware" and "Printer" become "Hardware \ Printer".
                var fullNameDto = new TranslationDto()
                {
                    IsSystem = true,
                    Key = "WorkLogType_FullPathName",
                    Entries = parent.FullPathName.Entries.Select(parentEntry => new TranslationEntryDto()
                    {
                        LanguageCode = parentEntry.LanguageCode,
                        Text = parentEntry.Text + " \\ " + request.Name.GetTextOrDefault(parentEntry.LanguageCode),
                    }).ToList(),
                };

                var addedFullName = await this.translationService.AddOrUpdate(fullNameDto, $"WorkLogType_FullPathName");
                // The existing FullPathNameId is kept when no translation comes back.
                request.FullPathNameId = addedFullName != null ? addedFullName.Id : request.FullPathNameId;
            }
            else
            {
                // A root type's full path is just its own name.
                request.FullPathNameId = request.NameId;
            }

            // The base handler runs the actual update, with NameId and FullPathNameId now filled
            // in.
            var result = await base.Handle(request, cancellationToken);
            return result;
        }
    }
}
