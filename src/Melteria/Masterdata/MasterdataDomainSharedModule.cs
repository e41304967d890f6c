/*
 * An ABP module with no configuration or dependencies of its own.
 */
using Volo.Abp.Modularity;

namespace Melteria.Masterdata;

public class MasterdataDomainSharedModule : AbpModule
{
}
