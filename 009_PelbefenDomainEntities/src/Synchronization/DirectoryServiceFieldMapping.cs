/*
 * Pairs a directory service field name with a domain field name; the constructor takes both names,
 * while DataType and ObjectType are plain ints left at zero.
 */
using Pelbefen.Shared.Domain.Discovery;

namespace Pelbefen.Domain.Entities.Synchronization
{
    public class DirectoryServiceFieldMapping 
    {
        public DirectoryServiceFieldMapping(string directoryServiceField, string domainField)
        {
            DirectoryServiceField = directoryServiceField;
            DomainField = domainField;
        }

        public int DataType { get; set; }
        public int ObjectType { get; set; }
        public string DirectoryServiceField { get; set; }
        public string DomainField { get; set; }
    }
}
