/*
 * An ABP module that brings in the shared, masterdata, validation and DDD shared modules through
 * DependsOn. It embeds this assembly's files into the virtual file system and registers the
 * UserManagement localization resource. It also maps exception codes in the UserManagement
 * namespace to that resource.
 */
using Melteria.Masterdata;
using Melteria.Shared;
using Melteria.UserManagement.Localization;
using Volo.Abp.Domain;
using Volo.Abp.Localization;
using Volo.Abp.Localization.ExceptionHandling;
using Volo.Abp.Modularity;
using Volo.Abp.Validation;
using Volo.Abp.Validation.Localization;
using Volo.Abp.VirtualFileSystem;

namespace Melteria.UserManagement;

[DependsOn(
    typeof(sharedDomainSharedModule),
    typeof(MasterdataDomainSharedModule),
    typeof(AbpValidationModule),
    typeof(AbpDddDomainSharedModule)
)]
public class UserManagementDomainSharedModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Embedding the assembly files is what lets the virtual JSON path below resolve to the
        // bundled localization files.
        Configure<AbpVirtualFileSystemOptions>(options => { options.FileSets.AddEmbedded<UserManagementDomainSharedModule>(); });

        Configure<AbpLocalizationOptions>(options =>
        {
            // English is the default culture, and the validation resource is added as a base, so
            // its messages are inherited.
            options.Resources
                .Add<UserManagementResource>("en")
                .AddBaseTypes(typeof(AbpValidationResource))
                .AddVirtualJson("/Localization/UserManagement");
        });

        Configure<AbpExceptionLocalizationOptions>(options =>
        {
            // Exception codes that start with "UserManagement:" are localized through this
            // resource.
            options.MapCodeNamespace("UserManagement", typeof(UserManagementResource));
        });
    }
}
