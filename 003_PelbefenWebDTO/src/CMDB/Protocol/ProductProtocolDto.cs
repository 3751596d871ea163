
/*
 * Product entry for protocols, holding a Guid and an optional name.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    public class ProductProtocolDto : BaseProtocolObjectDto
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }

        public ProductProtocolDto() : base() { }

        /// <summary>
        /// Each call builds a new object with a fresh Guid, so ids differ between calls.
        /// </summary>
        public static new ProductProtocolDto GetExaple()
        {
            return new ProductProtocolDto { 
                Id = Guid.NewGuid(),
                Name = "Laptop Lenovo"
            };
        }
    }
}
