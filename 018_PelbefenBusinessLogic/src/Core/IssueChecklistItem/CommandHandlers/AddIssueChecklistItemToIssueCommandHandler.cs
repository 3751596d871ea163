/*
 * Creates a new checklist item from the request and links it to an issue in a single save. Handle
 * builds the item with the request's title, description and colours, stamps the UTC creation time
 * and the calling user as author, then stages it through IssueChecklistItemRepository. It next
 * stages an IssueRelation that pairs the request's IssueId with the item's Id. One CommitAsync
 * persists both rows, and the result carries the item's Id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.IssueChecklistItems;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.IssueChecklistItem.CommandHandlers;

public class AddIssueChecklistItemToIssueCommandHandler : CreateCommandHandler<AddIssueChecklistItemToIssueCommand, Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate>
{
    private ICallingUserService _userService;

    public AddIssueChecklistItemToIssueCommandHandler(DAOContext context, IMapper mapper, ICallingUserService userService) : base(context, mapper)
    {
        _userService = userService;
    }

    /// <summary>
    /// The base handler gets its repository from this override, but Handle below never uses it.
    /// Handle writes through IssueChecklistItemRepository and IssueRelationRepository instead.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate> GetCRUDDAORepository()
    {
        return _context.IssueChecklistItemTemplateRepository;
    }

    public override async Task<ICommandResult> Handle(AddIssueChecklistItemToIssueCommand request, CancellationToken cancellationToken)
    {
        var taskTemplate = new Domain.Entities.IssueChecklistItems.IssueChecklistItem
        {
            Title = request.Title,
            Description = request.Description,
            BackgroundColor = request.BackgroundColor,
            ForegroundColor = request.ForegroundColor,
            CreatedDate = DateTime.UtcNow,
            AuthorId = _userService.UserId
        };

        await _context.IssueChecklistItemRepository.AddAsync(taskTemplate);

        // The relation reads taskTemplate.Id right after the item's AddAsync, so the item has to
        // be staged first.
        await _context.IssueRelationRepository.AddAsync(new IssueRelation
        {
            IssueId = request.IssueId,
            TaskId = taskTemplate.Id,
            CreatedDate = DateTime.UtcNow
        });

        // A single commit at the end saves the item and the relation together. If either AddAsync
        // throws, the method exits before anything is committed.
        await _context.CommitAsync();

        return new CommandResult(taskTemplate.Id);
    }
}
