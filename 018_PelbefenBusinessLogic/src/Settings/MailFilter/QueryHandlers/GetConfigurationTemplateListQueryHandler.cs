/*
 * Serves the mail filter list query. It reads from the MailFilter repository and leaves all
 * querying and result building to the base GetListQueryHandler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.MailFilter.Queries;
namespace Pelbefen.BusinessLogic.Settings.MailFilter.QueryHandlers;

public class GetConfigurationTemplateListQueryHandler : GetListQueryHandler<GetMailFilterListQuery, Domain.Entities.Mailboxes.MailFilter>
{
  public GetConfigurationTemplateListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  { }

  protected override IReadDAORepository<Domain.Entities.Mailboxes.MailFilter> GetReadDAORepository()
  {
    return this._context.MailFilter;
  }

  /// <summary>
  /// Handle only forwards the query and token, unchanged, to the base handler.
  /// </summary>
  public override Task<ICommandResult> Handle(GetMailFilterListQuery request, CancellationToken cancellationToken)
  {
    return base.Handle(request, cancellationToken);
  }
}
