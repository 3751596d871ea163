/*
 * Read-only Guid ids for the six issue types, from incident to change. The ids are parsed once
 * when the type loads and carry no meaning of their own, so type checks compare against these
 * fields.
 */
namespace Pelbefen.Shared
{
    public static class IssueTypeCode
    {
        public static readonly Guid Incident    = Guid.Parse("7A3D646B-DA96-4B06-A261-6B6DB841625F");
        public static readonly Guid Request     = Guid.Parse("970EEBAE-ADA3-4BB2-BC9C-1B0964EA213F");
        public static readonly Guid Task        = Guid.Parse("E2E909A7-FFAA-4F5D-81DB-A4CFC5B2C152");
        public static readonly Guid Reservation = Guid.Parse("C5F23935-86E9-40CC-AF6B-19806BE4FA68");
        public static readonly Guid Problem     = Guid.Parse("058478CB-B4AF-40A6-9CDB-CDBCEF0587FA");
        public static readonly Guid Change      = Guid.Parse("37A64B68-AA5C-47F0-A157-81486EB2E7F0");
    }
}
