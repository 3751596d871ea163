/*
 * Returns a stored directory-server connection to the client: identity, address, port, user name,
 * TLS flags and search scope, but no password.
 */
using System;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.DomainController
{
    public class DomainControllerDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public DomainControllerDataSource DataSource { get; set; }

        public string DomainControllerAddress { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// Only the user name is exposed; DomainControllerWithPasswordDto adds the password for
        /// callers that need it.
        /// </summary>
        public string Username { get; set; }

        public bool SSL { get; set; }

        public bool ValidateRemoteCertificate { get; set; }

        public string BaseDN { get; set; }

        public string? SearchFilter { get; set; }

        public string FilterOUs { get; set; }

        public int DomainServerType { get; set; }

        public bool Pagination { get; set; }
    }
}
