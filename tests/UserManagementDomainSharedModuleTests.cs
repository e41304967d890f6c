/*
 * Starts the user-management module and checks its localizer and the mapping of the UserManagement
 * error-code namespace to its resource.
 */
using Melteria.UserManagement.Localization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Volo.Abp;
using Volo.Abp.Localization.ExceptionHandling;
using Xunit;

namespace Melteria.UserManagement.Tests;

public class UserManagementDomainSharedModuleTests
{
    [Fact]
    public void Loads_and_localizes_from_its_embedded_json()
    {
        using var application = AbpApplicationFactory.Create<UserManagementDomainSharedModule>();
        application.Initialize();

        var localizer = application.ServiceProvider.GetRequiredService<IStringLocalizer<UserManagementResource>>();
        Assert.Equal("ID", localizer["Id"].Value);
        Assert.False(localizer["Id"].ResourceNotFound);

        // A missing key returns its own name as the value, and only the ResourceNotFound flag
        // tells it apart from a real text.
        var missing = localizer["NoSuchKey"];
        Assert.Equal("NoSuchKey", missing.Value);
        Assert.True(missing.ResourceNotFound);

        var exceptionOptions = application.ServiceProvider.GetRequiredService<IOptions<AbpExceptionLocalizationOptions>>().Value;
        Assert.Equal(typeof(UserManagementResource), exceptionOptions.ErrorCodeNamespaceMappings["UserManagement"]);
    }
}
