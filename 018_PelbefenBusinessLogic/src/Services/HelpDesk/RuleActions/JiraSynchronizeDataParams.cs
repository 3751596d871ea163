/*
 * Holds the parameters for a Jira synchronization rule action, namely the list of selected type
 * names.
 */
using Atlassian.Jira;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Shared;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.Domain.Entities;
using InvalidDataException = System.IO.InvalidDataException;
using Pelbefen.DataAccess.Core.Context;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class JiraSynchronizeDataParams
{
    /// <summary>
    /// Starts as an empty list, so reading it is safe when JSON omits the field.
    /// </summary>
    public List<string> SelectedTypes { get; set; } = new();
}
