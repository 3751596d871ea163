/*
 * Decides whether a user may create, edit or remove a warehouse document of a given type. Each
 * public method hands one general permission and five type-specific permissions to Allowed. The
 * specific ones go in the fixed order GRN, IGRN, IGIN, IT, ST, which must match Allowed's
 * parameter order, or a type would be checked against another type's permission.
 */
using System.Security.Claims;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// Whether a user may add, edit or remove a warehouse document of a given type: the general
/// permission for all warehouse documents, or the permission for that document type.
/// </summary>
public static class WarehouseDocumentPermissionHelper
{
    public static bool canCreate(ClaimsPrincipal user, WarehouseDocumentType type) =>
        Allowed(user, type, PermissionCode.PossibilityToAddWarehouseDocument,
            PermissionCode.PossibilityToAddWarehouseDocumentGRN, PermissionCode.PossibilityToAddWarehouseDocumentIGRN,
            PermissionCode.PossibilityToAddWarehouseDocumentIGIN, PermissionCode.PossibilityToAddWarehouseDocumentIT,
            PermissionCode.PossibilityToAddWarehouseDocumentST);

    public static bool canEdit(ClaimsPrincipal user, WarehouseDocumentType type) =>
        Allowed(user, type, PermissionCode.PossibilityToEditWarehouseDocument,
            PermissionCode.PossibilityToEditWarehouseDocumentGRN, PermissionCode.PossibilityToEditWarehouseDocumentIGRN,
            PermissionCode.PossibilityToEditWarehouseDocumentIGIN, PermissionCode.PossibilityToEditWarehouseDocumentIT,
            PermissionCode.PossibilityToEditWarehouseDocumentST);

    public static bool canRemove(ClaimsPrincipal user, WarehouseDocumentType type) =>
        Allowed(user, type, PermissionCode.PossibilityToRemoveWarehouseDocument,
            PermissionCode.PossibilityToRemoveWarehouseDocumentGRN, PermissionCode.PossibilityToRemoveWarehouseDocumentIGRN,
            PermissionCode.PossibilityToRemoveWarehouseDocumentIGIN, PermissionCode.PossibilityToRemoveWarehouseDocumentIT,
            PermissionCode.PossibilityToRemoveWarehouseDocumentST);

    private static bool Allowed(ClaimsPrincipal user, WarehouseDocumentType type, PermissionCode general,
        PermissionCode grn, PermissionCode igrn, PermissionCode igin, PermissionCode it, PermissionCode st)
    {
        // The general permission grants access for every type, including types the switch below
        // does not map.
        if (user.HasPermission(general))
        {
            return true;
        }

        // Picks the specific permission matching the document type. For example, canEdit with
        // InterbranchTransfer picks PossibilityToEditWarehouseDocumentIT. An unmapped type yields
        // null.
        PermissionCode? specific = type switch
        {
            WarehouseDocumentType.GoodsReceivedNote => grn,
            WarehouseDocumentType.InternalGoodsReceivedNote => igrn,
            WarehouseDocumentType.InternalGoodsIssuedNote => igin,
            WarehouseDocumentType.InterbranchTransfer => it,
            WarehouseDocumentType.ST => st,
            _ => null
        };
        // Without the general permission, a null result means refusal, so an unmapped type is
        // always refused here.
        return specific.HasValue && user.HasPermission(specific.Value);
    }
}
