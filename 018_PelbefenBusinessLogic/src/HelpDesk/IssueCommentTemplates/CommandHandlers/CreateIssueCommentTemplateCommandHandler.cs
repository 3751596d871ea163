/*
 * Creates a comment template by mapping the command with AutoMapper, then stamping a new id, the
 * context's DralaDexId and the calling user as author before adding and committing. It overrides
 * the base create Handle so these server-side values replace anything the mapping produced.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentTemplates.CommandHandlers;

public class CreateIssueCommentTemplateCommandHandler : CreateCommandHandler<CreateIssueCommentTemplateCommand, IssueCommentTemplate>
{
    /// <summary>
    /// Gives the author id for new templates.
    /// </summary>
    private readonly ICallingUserService callingUserService;

    public CreateIssueCommentTemplateCommandHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService) : base(context, mapper)
    {
        this.callingUserService = callingUserService;
    }

    protected override ICRUDDAORepository<IssueCommentTemplate> GetCRUDDAORepository()
    {
        return _context.IssueCommentTemplateRepository;
    }

    public override async Task<ICommandResult> Handle(CreateIssueCommentTemplateCommand request, CancellationToken cancellationToken)
    {
        var dao = mapper.Map<IssueCommentTemplate>(request);
        // Set after mapping so that any Id coming from the mapping is replaced.
        dao.Id = Guid.NewGuid();
        dao.DralaDexId = _context.DralaDexId;
        // The author comes from the calling user, not from the request.
        dao.AuthorId = callingUserService.UserId;
        await GetCRUDDAORepository().AddAsync(dao);
        await _context.CommitAsync();
        return new CommandResult(dao.Id);
    }
}
