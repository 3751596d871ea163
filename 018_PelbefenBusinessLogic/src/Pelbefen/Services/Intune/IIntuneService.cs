/*
 * Contract for fetching Intune managed devices, either all at once or one by device id, with
 * optional cancellation.
 */
using Pelbefen.Shared.Intune;

namespace Pelbefen.Services.Intune
{
    public interface IIntuneService
    {
        Task<IReadOnlyCollection<IntuneManagedDevice>> GetManagedDevicesAsync(CancellationToken cancellationToken = default);

        Task<IntuneManagedDevice> GetManagedDeviceAsync(string deviceId, CancellationToken cancellationToken = default);
    }
}
