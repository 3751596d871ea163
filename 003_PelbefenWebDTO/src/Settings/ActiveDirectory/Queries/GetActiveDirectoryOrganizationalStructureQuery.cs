/*
 * A MediatR request for a DirectoryNodeDto from a base string and a domain controller id.
 * SkipProperties and SkipChildren are plain bools, so both are false unless a client sets them.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.Queries
{
    using System;

    using MediatR;

    using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;

    public class GetActiveDirectoryOrganizationalStructureQuery : IRequest<DirectoryNodeDto>
    {
        public string @base { get; set; }
        public Guid domainControllerId { get; set; }
        public bool SkipProperties { get; set; }
        public bool SkipChildren { get; set; }
    }
}
