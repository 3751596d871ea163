/*
 * Empty DeleteCommand subclass, a distinct request type for deleting projects.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Project.Commands;

public class DeleteProjectCommand : DeleteCommand
{
}
