/*
 * Carries the settings for creating a directory-server connection: address, port, credentials, TLS
 * options, base DN and search filters.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Shared.DirectoryService;

namespace Pelbefen.Web.DTO.Settings.DomainController.Commands
{
    public class CreateDomainControllerCommand : CreateCommand
    {
        public string Name { get; set; }

        public DomainControllerDataSource DataSource { get; set; }

        public string DomainControllerAddress { get; set; }

        public int Port { get; set; }

        public string Username { get; set; }

        /// <summary>
        /// Nullable, so a create request may come without a password.
        /// </summary>
        public string? Password { get; set; }

        public bool SSL { get; set; }

        /// <summary>
        /// Kept apart from SSL, so encryption and certificate checking are set independently.
        /// </summary>
        public bool ValidateRemoteCertificate { get; set; }

        public string BaseDN { get; set; }

        public string? SearchFilter { get; set; }

        public string FilterOUs { get; set; }

        public int DomainServerType { get; set; }

        public bool Pagination { get; set; }
    }
}
