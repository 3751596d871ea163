/*
 * Answers the single network definition query through the shared GetQueryHandler, reading from
 * NetworkDefinitionRepository. Unlike the list handlers, this class applies no access levels of
 * its own.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.NetworkDefinition.Queries;
namespace Pelbefen.BusinessLogic.Settings.NetworkDefinition.QueryHandlers;

public class GetNetworkDefinitionQueryHandler : GetQueryHandler<GetNetworkDefinitionQuery, Domain.Entities.DataSources.NetworkDefinition>
{
  public GetNetworkDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  { }

  protected override IReadDAORepository<Domain.Entities.DataSources.NetworkDefinition> GetReadDAORepository()
  {
    return this._context.NetworkDefinitionRepository;
  }
}
