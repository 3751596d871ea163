/*
 * Returns the Logo configuration value from one DralaDex's horizon context as the only string in
 * an OK CommandResult. When the query carries no DralaDexId, Handle first reads all DralaDex
 * records through the injected shared context, takes the Id of the last one and writes it back
 * onto the request. It then opens a horizon context for that Id through the factory and reads the
 * first entry under the key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

/// <summary>
/// Handler for the GetLogoQuery.
/// </summary>
public class GetLogoQueryHandler : IRequestHandler<GetLogoQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly DAOContextFactory factory;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="GetLogoQueryHandler"/> class.
    /// </summary>
    /// <param name="context">The DAO context used for data access.</param>
    public GetLogoQueryHandler(DAOContext context, DAOContextFactory factory)
    {
        this.context = context;
        this.factory = factory;
    }

    public async Task<ICommandResult> Handle(GetLogoQuery request, CancellationToken cancellationToken)
    {
        // With no DralaDexId, the last record returned by GetAllAsync is used; Last() throws
        // InvalidOperationException when Data is empty, so at least one record must exist.
        if (!request.DralaDexId.HasValue)
        {
            var dralaDexsResult = await context.DralaDexRepository.GetAllAsync();

            // This assigns to the incoming request object, so the caller sees the chosen Id after
            // Handle returns.
            request.DralaDexId = dralaDexsResult.Data.Last().Id;
        }

        // The horizon context is disposed at the end of Handle, but the injected shared context is
        // not.
        using var horizonContext = factory.CreateContextForHorizon(request.DralaDexId.Value);
        var applicationVersion =
            (await horizonContext
                .Configuration.GetByKey(ConfigurationKey.Logo))
            ?.Data?.FirstOrDefault()?.Value;

        // A missing value still yields status OK, with one null entry in the list.
        var result = new CommandResult
        {
            Data = new List<string>
            {
                applicationVersion!
            },
            CommandStatus = Utilities.ResultStatus.OK
        };

        return result;
    }
}
