// Stand-in for Volo.Abp.Validation, which no registry here serves: registers the validation resource.
using Volo.Abp.Localization;
using Volo.Abp.Modularity;
using Volo.Abp.Validation.Localization;

namespace Volo.Abp.Validation;

[DependsOn(typeof(AbpLocalizationModule))]
public class AbpValidationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpLocalizationOptions>(options => options.Resources.Add<AbpValidationResource>("en"));
    }
}
