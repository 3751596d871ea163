/*
 * Loads the flag that disables two-factor authentication from the API once per instance and then
 * serves it from a cache. The first load is guarded so that concurrent callers trigger only a
 * single request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.Web.Console.Services
{
    public class GetLazyLoadAPIParametersService
    {
        private readonly SemaphoreSlim _loadLock = new(1);
        private bool? _disable2FactorAuthentication;

        protected readonly ApiContext apiContext;

        public GetLazyLoadAPIParametersService(ApiContext apiContext)
        {
            this.apiContext = apiContext;
        }

        public async Task<bool> GetDisable2FactorAuthenticationAsync()
        {
            // Double-checked loading: the fast path skips the lock once the value is cached, and
            // the second check inside the lock stops callers queued behind the first from loading
            // again. If the load throws, the field stays null and the next call tries again.
            if (!_disable2FactorAuthentication.HasValue)
            {
                await _loadLock.WaitAsync();
                try
                {
                    if (!_disable2FactorAuthentication.HasValue)
                    {
                        _disable2FactorAuthentication = await LoadDisable2FactorAuthenticationValueAsync();
                    }
                }
                finally
                {
                    _loadLock.Release();
                }
            }
            return _disable2FactorAuthentication.Value;
        }

        private async Task<bool> LoadDisable2FactorAuthenticationValueAsync()
        {
            var result = await apiContext.Configuration.GetDisable2FactorAuthentication();
            return result;
        }
    }
}
