/*
 * Separates a general document from a warehouse document, numbered 0 and 1 by declaration order.
 */
namespace Pelbefen.Web.DTO.Core.Document;

public enum DocumentKind
{
    Document,
    WarehouseDocument
}
