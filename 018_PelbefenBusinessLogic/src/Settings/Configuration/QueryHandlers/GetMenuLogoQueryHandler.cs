/*
 * Resolves the menu logo value for one tenant and returns it as the only string in an OK
 * CommandResult. Handle opens a context for request.TenantId through the factory and reads
 * MenuLogoAlt or MenuLogo, depending on request.Alternative. It uses MenuLogo when the chosen
 * value is blank.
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
/// Handler for the GetMenuLogoQuery.
/// </summary>
public class GetMenuLogoQueryHandler : IRequestHandler<GetMenuLogoQuery, ICommandResult>
{
    private readonly DAOContextFactory contextFactory;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="GetMenuLogoQueryHandler"/> class.
    /// </summary>
    /// <param name="contextFactory">The factory used to create DAO contexts.</param>
    public GetMenuLogoQueryHandler(DAOContextFactory contextFactory)
    {
        this.contextFactory = contextFactory;
    }

    public async Task<ICommandResult> Handle(GetMenuLogoQuery request, CancellationToken cancellationToken)
    {
        // The using declaration disposes this context when Handle returns.
        using var context = contextFactory.CreateContextForHorizon(request.TenantId);

        var key = request.Alternative ? ConfigurationKey.MenuLogoAlt : ConfigurationKey.MenuLogo;
        
        var logoUrl =
            (await context.Configuration.GetByKey(key))
            ?.Data?.FirstOrDefault()?.Value;

        // Null, empty or whitespace text falls back to MenuLogo. With Alternative true and
        // MenuLogoAlt unset, the result is the MenuLogo value; with Alternative false, the same
        // key is simply read a second time.
        if (string.IsNullOrWhiteSpace(logoUrl))
        {
            logoUrl = (await context.Configuration.GetByKey(ConfigurationKey.MenuLogo))
                ?.Data?.FirstOrDefault()?.Value;
        }

        // If both reads give null, the status is still OK and the list holds one null entry.
        var result = new CommandResult
        {
            Data = new List<string>
            {
                logoUrl!
            },
            CommandStatus = Utilities.ResultStatus.OK
        };

        return result;
    }
}
