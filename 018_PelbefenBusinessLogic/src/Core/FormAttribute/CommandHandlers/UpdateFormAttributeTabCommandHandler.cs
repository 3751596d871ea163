/*
 * Updates a form attribute tab after first storing its label as a translation. Handle sends the
 * label to the translation service under the fixed key "FormAttributeTab_Label" and takes the
 * returned translation's id as the tab's label id. It then loads the tab by id, maps the request
 * onto it with AutoMapper, edits it and commits. The label step has to run before the mapping so
 * that the label id set on the request is copied onto the entity.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Commands;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.CommandHandlers
{
    internal class UpdateFormAttributeTabCommandHandler : UpdateCommandHandler<UpdateFormAttributeTabCommand, FormAttributeTab>
    {
        private readonly ICallingUserService userService;
        private readonly TranslationService translationService;

        public UpdateFormAttributeTabCommandHandler(DAOContext context, IMapper mapper, ICallingUserService userService, TranslationService translationService)
            : base(context, mapper)
        {
            this.userService = userService;
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<FormAttributeTab> GetCRUDDAORepository()
        {
            return _context.FormAttributeTabRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateFormAttributeTabCommand request, CancellationToken cancellationToken)
        {
            var translationDomain = await translationService.AddOrUpdate(request.Label, "FormAttributeTab_Label");
            // If AddOrUpdate returns null, LabelId keeps whatever value the caller sent.
            request.LabelId = translationDomain?.Id ?? request.LabelId;
            var result = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery());
            // When no tab matches, the empty lookup result is wrapped and returned, and nothing is
            // edited or committed.
            if (result.Data.Count == 0)
            {
                return new CommandResult(result);
            }

            // The request's values overwrite the loaded entity in place, including the LabelId set
            // above.
            mapper.Map(request, result.Data[0]);
            await GetCRUDDAORepository().EditAsync(result.Data[0]);
            await _context.CommitAsync();
            // The result wraps the same lookup result, whose entity now holds the mapped values.
            return new CommandResult(result);
        }
    }
}
