/*
 * Connection settings for a directory server: data source, address, port, user name and password,
 * with SSL and ValidateRemoteCertificate as separate flags. BaseDN, SearchFilter and FilterOUs are
 * optional strings and Pagination is a flag. DomainServerType is a plain int rather than an enum.
 */
using LinqToDB.Mapping;
using Pelbefen.Shared.DirectoryService;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DomainControllerEF : HorizonEntityBase
    {
        public string Name { get; set; }

        public DomainControllerDataSource DataSource { get; set; }
        public string DomainControllerAddress { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        public bool SSL { get; set; }
        public bool ValidateRemoteCertificate { get; set; }

        public string? BaseDN { get; set; }

        public string? SearchFilter { get; set; }

        public string? FilterOUs { get; set; }

        public int DomainServerType { get; set; }

        public bool Pagination { get; set; }

        public string DisplayValue { get; set; }
        
    }
}
