/*
 * Maps one directory service field to one domain field, with DataType and ObjectType held as raw
 * ints rather than enums.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration
{
    using Pelbefen.Web.DTO.Common;

    public class DirectoryServiceFieldMappingDto : BaseDto
    {
        public int DataType { get; set; }
        public int ObjectType { get; set; }

        public string DirectoryServiceField { get; set; }
        public string DomainField { get; set; }
    }
}
