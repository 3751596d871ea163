// Stands in for DNTCaptcha.Core.DNTCaptchaServiceCollectionExtensions: registers the captcha options,
// the validator and the tag helper's services.
using Microsoft.Extensions.DependencyInjection;

namespace DNTCaptcha.Core;

public static class DNTCaptchaServiceCollectionExtensions
{
    public static IServiceCollection AddDNTCaptcha(this IServiceCollection services, Action<DNTCaptchaOptions> options)
    {
        services.Configure(options);
        services.AddHttpContextAccessor();
        services.AddDataProtection();
        services.AddSingleton<CaptchaProtector>();
        services.AddScoped<IDNTCaptchaValidatorService, DNTCaptchaValidatorService>();
        return services;
    }
}
