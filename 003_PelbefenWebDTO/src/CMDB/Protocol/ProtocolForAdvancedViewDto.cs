/*
 * Data bundle for one protocol: file and definition links, language, numbering details, and lists
 * of persons, assets, products, issues, documents and warehouse documents.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Warehouse.Protocol;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    public class ProtocolForAdvancedViewDto : BaseDto
    {
        public Guid? Id { get; set; }
        public string Parameters { get; set; }
        public Guid FileId { get; set; }
        public string FileName { get; set; }
        public Guid ProtocolDefinitionId { get; set; }
        /// <summary>
        /// The data type is held as a plain int, not as ProtocolDataType.
        /// </summary>
        public int ProtocolDefinitionDataType { get; set; }

        public LanguageCode LanguageCode { get; set; }
        public List<ProtocolDetailsDto>? Details { get; set; }
        /// <summary>
        /// Every list here, including those set to default!, starts null, so readers must check
        /// before iterating.
        /// </summary>
        public List<BasePersonProtocolDto>? Logged { get; set; } = default!;
        public List<AssetProtocolDto>? Assets { get; set; } = default!;
        public List<ProductProtocolDto>? Products { get; set; } = default!;
        public List<BasePersonProtocolDto>? AssetPersons { get; set; }
        public List<IssueProtocolDto>? Issues { get; set; }
        public List<PersonProtocolDto>? Persons { get; set; } = default!;
        public List<DocumentProtocolDto>? Documents { get; set; } = default!;
        public List<WarehouseDocumentProtocolDto>? WarehouseDocuments { get; set; } = default!;
    }
}
