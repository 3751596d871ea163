using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;

/// <summary>
/// The data filter of view Id as readable text.
/// </summary>
public class TranslateFilterQuery : IRequest<ICommandResult>
{
    public Guid Id { get; set; }
}
