// Stand-in for Volo.Abp.Ddd.Application (not served here): the application service bases.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.Application.Services;

public abstract class ApplicationService : IRemoteService, ITransientDependency
{
    protected IServiceProvider ServiceProvider { get; set; } = null!;

    protected Type? LocalizationResource { get; set; }

    protected Type? ObjectMapperContext { get; set; }

    /// <summary>
    /// ObjectMapperContext is never read here: this stub always resolves the default IObjectMapper,
    /// while ABP uses IObjectMapper of that context when it is set.
    /// </summary>
    protected IObjectMapper ObjectMapper => ServiceProvider.GetRequiredService<IObjectMapper>();
}

public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput, in TCreateInput, in TUpdateInput> : IRemoteService
{
    Task<TEntityDto> GetAsync(TKey id);
    Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input);
    Task<TEntityDto> CreateAsync(TCreateInput input);
    Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input);
    Task DeleteAsync(TKey id);
}

public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput, in TCreateUpdateInput>
    : ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateUpdateInput, TCreateUpdateInput>
{
}

public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    : ApplicationService, ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TEntity : class
    where TGetListInput : PagedAndSortedResultRequestDto
{
    protected CrudAppService(IRepository<TEntity, TKey> repository)
    {
        Repository = repository;
        // No container here injects properties: the service uses the provider that made its repository.
        ServiceProvider = ((IServiceProviderAccessor)repository).ServiceProvider;
    }

    protected IRepository<TEntity, TKey> Repository { get; }

    protected virtual string? CreatePolicyName { get; set; }
    protected virtual string? UpdatePolicyName { get; set; }
    protected virtual string? DeletePolicyName { get; set; }

    /// <summary>
    /// No get or list policy exists in this stub; ABP's CrudAppService also checks GetPolicyName
    /// and GetListPolicyName before reading.
    /// </summary>
    public virtual async Task<TEntityDto> GetAsync(TKey id) => await MapToGetOutputDtoAsync(await Repository.GetAsync(id));

    public virtual async Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input)
    {
        var query = await CreateFilteredQueryAsync(input);
        var totalCount = await Repository.AsyncExecuter.CountAsync(query);
        query = query.OrderBy(input.Sorting.IsNullOrWhiteSpace() ? "Id" : input.Sorting!).PageBy(input.SkipCount, input.MaxResultCount);
        var entities = await Repository.AsyncExecuter.ToListAsync(query);
        return new PagedResultDto<TEntityDto>(totalCount, await MapToGetListOutputDtosAsync(entities));
    }

    public virtual async Task<TEntityDto> CreateAsync(TCreateInput input)
    {
        await CheckPolicyAsync(CreatePolicyName);
        return await MapToGetOutputDtoAsync(await Repository.InsertAsync(await MapToEntityAsync(input)));
    }

    public virtual async Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input)
    {
        await CheckPolicyAsync(UpdatePolicyName);
        // Maps straight onto the entity; ABP routes this through an overridable
        // MapToEntityAsync(input, entity), which this stub lacks.
        var entity = ObjectMapper.Map(input, await Repository.GetAsync(id));
        return await MapToGetOutputDtoAsync(await Repository.UpdateAsync(entity));
    }

    public virtual async Task DeleteAsync(TKey id)
    {
        await CheckPolicyAsync(DeletePolicyName);
        await Repository.DeleteAsync(id);
    }

    /// <summary>A null policy name (the reads) is not checked.</summary>
    protected virtual async Task CheckPolicyAsync(string? policyName)
    {
        // Only null skips the check here; ABP also skips an empty policy name, which this stub
        // hands to the checker.
        if (policyName != null)
        {
            await ServiceProvider.GetRequiredService<PermissionChecker>().CheckAsync(policyName);
        }
    }

    protected virtual Task<IQueryable<TEntity>> CreateFilteredQueryAsync(TGetListInput input) => Repository.GetQueryableAsync();

    protected virtual Task<TEntity> MapToEntityAsync(TCreateInput createInput) => Task.FromResult(ObjectMapper.Map<TCreateInput, TEntity>(createInput));

    protected virtual Task<TEntityDto> MapToGetOutputDtoAsync(TEntity entity) => Task.FromResult(ObjectMapper.Map<TEntity, TEntityDto>(entity));

    protected virtual async Task<List<TEntityDto>> MapToGetListOutputDtosAsync(List<TEntity> entities)
    {
        var dtos = new List<TEntityDto>();
        foreach (var entity in entities)
        {
            dtos.Add(await MapToGetOutputDtoAsync(entity));
        }
        return dtos;
    }
}

public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateUpdateInput>
    : CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateUpdateInput, TCreateUpdateInput>
    where TEntity : class
    where TGetListInput : PagedAndSortedResultRequestDto
{
    protected CrudAppService(IRepository<TEntity, TKey> repository) : base(repository)
    {
    }
}
