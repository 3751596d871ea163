/*
 * Deletes a work log type only when nothing depends on it. Two guards run in order. If any issue
 * work log uses the type, or if the type has child types, a Conflict result with a localized
 * message is returned and nothing is removed. Only when both checks pass is the record removed and
 * the context committed; the removed id is then returned.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkLogType.CommandHandlers;
public class RemoveWorkLogTypeCommandHandler : DeleteCommandHandler<RemoveWorkLogTypeCommand, Domain.Entities.HelpDesk.WorkLogType>
{
    private readonly IStringLocalizer<SharedResource> localizer;
    public RemoveWorkLogTypeCommandHandler(DAOContext context, IMapper mapper, IStringLocalizer<SharedResource> localizer) : base(context, mapper)
    {
        this.localizer = localizer;
    }

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.WorkLogType> GetCRUDDAORepository()
    {
        return _context.WorkLogTypeRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveWorkLogTypeCommand request, CancellationToken cancellationToken)
    {
        var used = await _context.IssueWorkLogRepository.ExistsForType(request.Id);
        if (used)
        {
            var res = new CommandResult() { CommandStatus = ResultStatus.Conflict };
            // An empty string is given as the error key, so the message names no particular field
            // of the request.
            res.AddErrorMessage("", localizer["This work log type is used in existing work log!"]);

            return res;
        }

        var hasChildren = await _context.WorkLogTypeRepository.HasCategoryChildren(request.Id);
        if (hasChildren)
        {
            var res = new CommandResult() { CommandStatus = ResultStatus.Conflict };
            res.AddErrorMessage("", localizer["Cannot remove worklog type, because it has children!"]);

            return res;
        }

        // The removal is followed by an explicit CommitAsync on the shared context before the id
        // is returned.
        await GetCRUDDAORepository().RemoveAsync(request.Id);
        await _context.CommitAsync();

        return new CommandResult(request.Id);
    }
}
