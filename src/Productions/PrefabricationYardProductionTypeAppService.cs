/*
 * Exposes create, read, update, delete and filtered listing of prefabrication yard production
 * types through the framework's generic CRUD service. The only custom step is the list query. The
 * base service builds it, and this class narrows it by name before paging and sorting.
 */
using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Zalvotia.Ics.PrefabricationYard.Productions.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.PrefabricationYard.Productions;

public class PrefabricationYardProductionTypeAppService
    : CrudAppService<
        PrefabricationYardProductionType,
        PrefabricationYardProductionTypeDto,
        Guid,
        PrefabricationYardProductionTypeGetListInput,
        CreateUpdatePrefabricationYardProductionTypeDto,
        CreateUpdatePrefabricationYardProductionTypeDto>,
    IPrefabricationYardProductionTypeAppService
{
    /// <summary>
    /// Only create, update and delete are gated by these permission names. Get and list keep
    /// whatever policies the base class defines.
    /// </summary>
    protected override string CreatePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardProductionType.Create";
    protected override string UpdatePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardProductionType.Update";
    protected override string DeletePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardProductionType.Delete";

    private readonly IPrefabricationYardProductionTypeRepository _repository;

    public PrefabricationYardProductionTypeAppService(IPrefabricationYardProductionTypeRepository repository)
        : base(repository)
    {
        _repository = repository;
    }

    protected override async Task<IQueryable<PrefabricationYardProductionType>> CreateFilteredQueryAsync(PrefabricationYardProductionTypeGetListInput input)
    {
        // Starts from the base query so that any filtering the base applies is kept before the
        // name condition is added.
        var query = await base.CreateFilteredQueryAsync(input);

        // A null or whitespace filter adds no condition, so all rows are returned. Otherwise the
        // match is a substring test on Name; for example, a filter of "beam" matches "Steel beam".
        query = query
            .WhereIf(!input.Filter.IsNullOrWhiteSpace(), x => x.Name.Contains(input.Filter));

        return query;
    }
}
