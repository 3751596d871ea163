/*
 * Holds fixed Guid ids, parsed once when the type loads, for a dashboard default agent and an
 * anonymous default user.
 */
namespace Pelbefen.Shared
{
    public static class DashboardDefaultCode
    {
        public static Guid DocumentDetailsDefaultAgent = Guid.Parse("0300c137-91ff-48f0-9105-73f1001829f6");
        public static Guid HelpdeskAnonymousDefaultUser = Guid.Parse("0C4F838E-9DE7-4C11-B0F7-2229D2B0C4A6");
    }
}
