/*
 * Runs a timer from host start that first fires at the next local midnight and then once a day.
 * Each time it asks DirectoryHelper.EnumerateUnusedFiles for files in "wwwroot/is-cache" that have
 * gone unused for an hour.
 */
namespace Pelbefen.Web.Console.Services
{
    using Microsoft.Extensions.Hosting;

    using Pelbefen.Web.Console.Helpers;

    public class UnusedImageRemoverHostedService : IHostedService, IDisposable
    {
        private Timer? _timer;
        private string _directory;
        private TimeSpan _removalInterval;
        private readonly TimeSpan _maxFileUnuseTime;

        public UnusedImageRemoverHostedService()
        {
            _directory = "wwwroot/is-cache";
            _removalInterval = TimeSpan.FromDays(1);
            _maxFileUnuseTime = TimeSpan.FromHours(1);
        }
        public Task StartAsync(CancellationToken cancellationToken)
        {
            TimeSpan defaultTimerValue;
                var now = DateTime.Now;
                var midnightToday = now.Date;
                var midnightTomorrow = midnightToday.AddDays(1);
                // At 22:30 the first run is 1 h 30 min away; later runs follow every
                // _removalInterval of one day.
                defaultTimerValue = midnightTomorrow - DateTime.Now;

            _timer = new Timer(RemoveUnusedFiles, null, defaultTimerValue, _removalInterval);
            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            // Stops further callbacks without disposing the timer; Dispose releases it.
            _timer?.Change(Timeout.Infinite, 0);
            return Task.CompletedTask;
        }

        private void RemoveUnusedFiles(object? state)
        {
            var removalList = DirectoryHelper.EnumerateUnusedFiles(_directory, _maxFileUnuseTime);
            foreach (var file in removalList)
            {
            }
        }

        public void Dispose()
        {
            _timer?.Dispose();
        }
    }
}
