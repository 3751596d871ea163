/*
 * Resolves a menu logo value for one tenant from the *_alt configuration keys and returns it as
 * the only string in an OK CommandResult. Handle opens a context scoped to request.TenantId and
 * reads the key chosen by request.Alternative. When that value is blank, it falls back to
 * MenuLogo_alt.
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
/// Handler for the GetMenuLogoAltQuery.
/// </summary>
public class GetMenuLogoQueryAltHandler : IRequestHandler<GetMenuLogoAltQuery, ICommandResult>
{
    private readonly DAOContextFactory contextFactory;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="GetMenuLogoQueryAltHandler"/> class.
    /// </summary>
    /// <param name="contextFactory">The factory used to create DAO contexts.</param>
    public GetMenuLogoQueryAltHandler(DAOContextFactory contextFactory)
    {
        this.contextFactory = contextFactory;
    }

    public async Task<ICommandResult> Handle(GetMenuLogoAltQuery request, CancellationToken cancellationToken)
    {
        using var context = contextFactory.CreateContextForHorizon(request.TenantId);

        // Alternative true selects MenuLogoAlt_alt, and false selects MenuLogo_alt.
        var key = request.Alternative ? ConfigurationKey.MenuLogoAlt_alt : ConfigurationKey.MenuLogo_alt;
        
        var logoUrl =
            (await context.Configuration.GetByKey(key))
            ?.Data?.FirstOrDefault()?.Value;

        // Null, empty or whitespace-only text triggers the fallback. For example, with Alternative
        // true and MenuLogoAlt_alt set to " ", the MenuLogo_alt value is returned instead.
        if (string.IsNullOrWhiteSpace(logoUrl))
        {
            logoUrl = (await context.Configuration.GetByKey(ConfigurationKey.MenuLogo_alt))
                ?.Data?.FirstOrDefault()?.Value;
        }

        // If the fallback read is also null, status is still OK and the list holds one null entry.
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
