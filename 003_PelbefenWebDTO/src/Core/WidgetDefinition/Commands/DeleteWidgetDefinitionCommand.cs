/*
 * Delete request for a widget definition with no fields of its own.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.WidgetDefinition.Commands;


public class DeleteWidgetDefinitionCommand : DeleteCommand
{
   
}
