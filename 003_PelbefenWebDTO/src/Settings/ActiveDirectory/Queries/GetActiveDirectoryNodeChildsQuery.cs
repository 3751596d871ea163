/*
 * A MediatR request for a DirectoryNodeDto, given a base string and a domain controller id. @base
 * escapes the C# keyword.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.Queries
{
    using System;

    using MediatR;

    using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;

    public class GetActiveDirectoryNodeChildsQuery : IRequest<DirectoryNodeDto>
    {
        public string @base { get; set; }
        public Guid domainControllerId { get; set; }
    }
}
