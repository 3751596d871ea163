/*
 * Two fixed GUIDs that mark the damaged and incomplete physical inventory asset states, parsed by
 * the Guid constructor.
 */
using System;

namespace Pelbefen.Shared.AssetManagement;
public class SystemPhysicalInventoryAssetStateCode {
    public static readonly Guid Damaged = new Guid("7AA88735-1126-4216-B7F1-AF29316C88CD");
    public static readonly Guid Incomplete = new Guid("09C15958-6413-43E2-AC07-2415558F6EEC");
}
