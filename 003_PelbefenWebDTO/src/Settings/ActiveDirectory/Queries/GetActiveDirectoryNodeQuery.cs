/*
 * Has the same shape as the node-children query but is a separate request type, so MediatR routes
 * it to a different handler.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.Queries
{
    using System;

    using MediatR;

    using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;

    public class GetActiveDirectoryNodeQuery : IRequest<DirectoryNodeDto>
    {
        public string @base { get; set; }
        public Guid domainControllerId { get; set; }
    }
}
