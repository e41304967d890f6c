// Stand-in for Volo.Abp.Ddd.Domain.Shared, which no registry here serves: a plain module to depend on.
using Volo.Abp.Modularity;

namespace Volo.Abp.Domain;

public class AbpDddDomainSharedModule : AbpModule
{
}
