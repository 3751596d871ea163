/*
 * List query carrying a non-nullable tenant key.
 */
namespace Pelbefen.Web.DTO.Core.FormAttribute.Queries;

public class GetRegisterAccountFormAttributeListQuery : BaseListQuery
{
    public Guid TenantId { get; set; }
}
