/*
 * Serves the single user condition definition query by plugging the condition repository into the
 * generic GetQueryHandler. The base class does the rest; this class only supplies
 * GetReadDAORepository.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Queries;

namespace Pelbefen.BusinessLogic.Core.UserConditionDefinition.QueryHandlers
{
   public class GetUserConditionDefinitionQueryHandler : GetQueryHandler<GetUserConditionDefinitionQuery, Domain.Entities.AccessLevels.UserConditionDefinition>
   {
      public GetUserConditionDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
      {
      }

      /// <summary>
      /// This is the same repository that the create and list handlers use.
      /// </summary>
      protected override IReadDAORepository<Domain.Entities.AccessLevels.UserConditionDefinition> GetReadDAORepository()
      {
         return _context.UserConditionDefinitionRepository;
      }
   }
}
