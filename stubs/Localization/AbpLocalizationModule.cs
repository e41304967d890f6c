// Stand-in for Volo.Abp.Localization, which no registry here serves: makes IStringLocalizer<T>
// resolve through the JSON localizers (Volo.Abp.Core already maps IStringLocalizer<T> onto the factory).
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Volo.Abp.Modularity;

namespace Volo.Abp.Localization;

public class AbpLocalizationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddSingleton<IStringLocalizerFactory, JsonStringLocalizerFactory>();
    }
}
