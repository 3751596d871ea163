/*
 * Reads the Logo_alt configuration value for one tenant and returns it as the only string in an OK
 * CommandResult. Handle opens a context scoped to the request's TenantId through the injected
 * factory, takes the Value of the first entry under that key and wraps it in a one-item list.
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
/// Handler for the GetLoginLogoAltQuery.
/// </summary>
public class GetLoginLogoAltQueryHandler : IRequestHandler<GetLoginLogoAltQuery, ICommandResult>
{
    private readonly DAOContextFactory contextFactory;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="GetLoginLogoAltQueryHandler"/> class.
    /// </summary>
    /// <param name="contextFactory">The factory used to create DAO contexts.</param>
    public GetLoginLogoAltQueryHandler(DAOContextFactory contextFactory)
    {
        this.contextFactory = contextFactory;
    }

    public async Task<ICommandResult> Handle(GetLoginLogoAltQuery request, CancellationToken cancellationToken)
    { 
        // A new context is created on each call for request.TenantId, and the using declaration
        // disposes it when Handle returns.
        using var context = contextFactory.CreateContextForHorizon(request.TenantId);
        
        // Each ?. step turns a null result, null Data or empty Data into a null value instead of
        // an exception.
        var loginLogoAlternative =
            (await context.Configuration.GetByKey(ConfigurationKey.Logo_alt))
            ?.Data?.FirstOrDefault()?.Value;

        // The status is OK even when the value is null; the ! only silences the nullable warning,
        // so the list then holds one null entry.
        var result = new CommandResult
        {
            Data = new List<string>
            {
                loginLogoAlternative!
            },
            CommandStatus = Utilities.ResultStatus.OK
        };

        return result;
    }
}
