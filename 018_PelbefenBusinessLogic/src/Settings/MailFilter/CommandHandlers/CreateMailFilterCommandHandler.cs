/*
 * Creates a mail filter after normalizing its entry and rejecting duplicates. The entry is
 * lowercased, and for a domain filter it is cut down to its "@domain" part. The shared create
 * handler stores it only when the repository reports no existing entry; otherwise a Conflict
 * result with a localized message is returned.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.MailFilter.Commands;
namespace Pelbefen.BusinessLogic.Settings.MailFilter.CommandHandlers;

public class CreateMailFilterCommandHandler : CreateCommandHandler<CreateMailFilterCommand, Domain.Entities.Mailboxes.MailFilter>
{
  private readonly IStringLocalizer<SharedResource> localizer;
  public CreateMailFilterCommandHandler(DAOContext context, IMapper mapper, IStringLocalizer<SharedResource> localizer) : base(context, mapper)
  {
    this.localizer = localizer;
  }

  protected override ICRUDDAORepository<Domain.Entities.Mailboxes.MailFilter> GetCRUDDAORepository()
  {
    return this._context.MailFilter;
  }

  public override async Task<ICommandResult> Handle(CreateMailFilterCommand request, CancellationToken cancellationToken)
  {
    request.Entry = request.Entry.ToLower();
    if (request.FilterType == MailFilterType.DomainFilter)
    {
      var domainSplit = request.Entry.Split('@');
      if (domainSplit.Length == 2)
      {
        request.Entry = "@" + domainSplit[1];
      }
    }
    if (await this._context.MailFilter.Exists(request.Entry))
    {
      return new CommandResult(ResultStatus.Conflict, this.localizer["Entry already exists!"]);
    }
    return await base.Handle(request, cancellationToken);
  }
}
