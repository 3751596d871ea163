/*
 * Looks up the id of the knowledge base post status with the requested system code and returns it
 * as the single element of a list of nullable Guids, always with OK status, so a lookup that
 * yields null returns a list holding one null rather than an error.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostStatus.QueryHandlers
{
  public class GetKnowledgeBasePostStatusIdQueryHandler: IRequestHandler<GetKnowledgeBasePostStatusIdQuery, ICommandResult>
  {
    private readonly DAOContext context;

    public GetKnowledgeBasePostStatusIdQueryHandler(DAOContext context)
    {
      this.context = context;
    }

    public async Task<ICommandResult> Handle(GetKnowledgeBasePostStatusIdQuery request, CancellationToken cancellationToken)
    {
      var id = await this.context.KnowledgeBasePostStatusRepository.GetIdBySystemCodeAsync(request.SystemCode);
      return new CommandResult
      {
        Data = new List<Guid?>() { id },
        CommandStatus = Utilities.ResultStatus.OK
      };
    }
  }
}
