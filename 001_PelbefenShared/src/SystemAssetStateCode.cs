/*
 * Read-only Guid ids for the built-in asset states: in warehouse, in use, archived and liquidated.
 * Each id is distinct, so states compare by Guid.
 */
namespace Pelbefen.Shared
{
    public static class SystemAssetStateCode
    {
        public static readonly Guid InWarehouse = Guid.Parse("383D7562-2662-4498-A4DC-F26CDE58A2A2");
        public static readonly Guid Liquidated = Guid.Parse("1E5CF0BC-25B8-4A85-8D76-E0D914B5A0A9");
        public static readonly Guid InUse = Guid.Parse("0BE0A036-3D99-47BD-993A-144408E1C7E2");
        public static readonly Guid Archived = Guid.Parse("25C3603C-CC9F-426E-BF61-37C4F6393040");
    }
}
