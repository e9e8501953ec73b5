/*
 * Exposes create, read, update, delete and list operations for yard pedestals on top of ABP's
 * CrudAppService. The base class calls the overridden hooks: CreateFilteredQueryAsync narrows
 * paged lists, MapToEntityAsync sets the yard from the pedestal's group on create, and the two
 * output mappers add group and production type names from their repositories. Each public list
 * method builds its own query on the pedestal repository, runs it, and passes the entities through
 * the same list mapper. That mapper fills in the names wherever a matching group or type exists.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;
using Zalvotia.Ics.PrefabricationYard.Productions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.PrefabricationYard.Enums;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals
{
    public class PrefabricationYardPedestalAppService :
        CrudAppService<
            PrefabricationYardPedestal, //The pedestal entity
            PrefabricationYardPedestalDto, //Used to show pedestals
            Guid, //Primary key of the pedestal entity
            PrefabricationYardPedestalRequestDto, //Used for paging/sorting
            CreatePrefabricationYardPedestalDto, //Used to create
            UpdatePrefabricationYardPedestalDto>, //Used to update
        IPrefabricationYardPedestalAppService
    {
        /// <summary>
        /// The base class checks each permission name before the matching create, update or delete.
        /// No get or list policy is set here.
        /// </summary>
        protected override string CreatePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardPedestal.Create";
        protected override string UpdatePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardPedestal.Update";
        protected override string DeletePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardPedestal.Delete";
        /// <summary>
        /// This is the same repository handed to the base constructor, kept here so the custom list
        /// methods can build their own queries.
        /// </summary>
        private readonly IPrefabricationYardPedestalRepository _repository;
        private readonly IPrefabricationYardPedestalGroupRepository _pedestalGroupRepository;
        private readonly IPrefabricationYardProductionTypeRepository _productionTypeRepository;

        public PrefabricationYardPedestalAppService(
            IPrefabricationYardPedestalRepository repository,
            IPrefabricationYardPedestalGroupRepository pedestalGroupRepository,
            IPrefabricationYardProductionTypeRepository productionTypeRepository) : base(repository)
        {
            _repository = repository;
            _pedestalGroupRepository = pedestalGroupRepository;
            _productionTypeRepository = productionTypeRepository;
        }

        /// <summary>
        /// Adds filters on top of the base query used for paged lists. A Production request keeps
        /// only production pedestals whose ComponentId is null, and a Storage request keeps only
        /// storage pedestals whose ComponentId2 is null. Any other request type adds no type
        /// filter. The name filter is a substring match and combines with either case.
        /// </summary>
        protected override async Task<IQueryable<PrefabricationYardPedestal>> CreateFilteredQueryAsync(PrefabricationYardPedestalRequestDto input)
        {
            return (await base.CreateFilteredQueryAsync(input))
                .WhereIf(!input.Filter.IsNullOrWhiteSpace(), x => x.Name.Contains(input.Filter!))
                .WhereIf(input.RequestType is PrefabricationYardPedestalRequestType.Production, x => x.PedestalType == PrefabricationYardPedestalType.Production && x.ComponentId == null)
                .WhereIf(input.RequestType is PrefabricationYardPedestalRequestType.Storage, x => x.PedestalType == PrefabricationYardPedestalType.Storage && x.ComponentId2 == null);
        }

        /// <summary>
        /// The yard is never mapped from the input; it is copied from the pedestal's group.
        /// GetAsync throws if GroupId names no existing group, so the create fails before anything
        /// is saved.
        /// </summary>
        protected override async Task<PrefabricationYardPedestal> MapToEntityAsync(CreatePrefabricationYardPedestalDto createInput)
        {
            var result = await base.MapToEntityAsync(createInput);
            var pedestalGroup = await _pedestalGroupRepository.GetAsync(result.GroupId);
            result.YardId = pedestalGroup.YardId;
            return result;
        }

        /// <summary>
        /// Used for single-entity results; it does one group lookup per call and fills only
        /// GroupName.
        /// </summary>
        protected override async Task<PrefabricationYardPedestalDto> MapToGetOutputDtoAsync(PrefabricationYardPedestal entity)
        {
            var result = await base.MapToGetOutputDtoAsync(entity);
            var pedestalGroup = await _pedestalGroupRepository.GetAsync(entity.GroupId);
            result.GroupName = pedestalGroup.Name;
            return result;
        }

        /// <summary>
        /// Loads every group and every production type once, then matches them in memory, instead
        /// of querying once per pedestal.
        /// </summary>
        protected override async Task<List<PrefabricationYardPedestalDto>> MapToGetListOutputDtosAsync(List<PrefabricationYardPedestal> entities)
        {
            var pedestalGroups = await _pedestalGroupRepository.GetListAsync();
            var productionTypes = await _productionTypeRepository.GetListAsync();
            var result = ObjectMapper.Map<List<PrefabricationYardPedestal>, List<PrefabricationYardPedestalDto>>(entities);
            foreach (var dto in result)
            {
                // A DTO whose GroupId matches no loaded group keeps GroupName unset, with no
                // error. For example, a GroupId of a deleted group leaves the name empty while the
                // id stays.
                var pedestalGroup = pedestalGroups.FirstOrDefault(d => d.Id == dto.GroupId);
                if (pedestalGroup != null)
                {
                    dto.GroupName = pedestalGroup.Name;
                }
                var productionType = productionTypes.FirstOrDefault(d => d.Id == dto.ProductionTypeId);
                if (productionType != null)
                {
                    dto.ProductionTypeName = productionType.Name;
                }
            }
            return result;
        }

        public virtual async Task<ListResultDto<PrefabricationYardPedestalDto>> GetAllListAsync(Guid? yardId)
        {
            var query = await _repository.GetQueryableAsync();
            // Unsorted; with a yard id only that yard's pedestals are returned, else every pedestal.
            query = query.WhereIf(yardId.HasValue, x => x.YardId == yardId);
            var result = await _repository.AsyncExecuter.ToListAsync(query);
            return new ListResultDto<PrefabricationYardPedestalDto>(await MapToGetListOutputDtosAsync(result));
        }

        /// <summary>
        /// Returns free pedestals, and optionally one specific pedestal whatever its state.
        /// </summary>
        public virtual async Task<ListResultDto<PrefabricationYardPedestalDto>> GetAllFreeListAsync(Guid? id)
        {
            var query = await _repository.GetQueryableAsync();
            if (id.HasValue)
            {
                // The OR keeps the pedestal with this id even when it is not free. An id that
                // matches nothing simply adds no row.
                query = query.Where(x => x.Id == id || x.State == PrefabricationYardPedestalState.Free);
            }
            else
            {
                query = query.Where(x => x.State == PrefabricationYardPedestalState.Free);
            }

            // Sorted by Index ascending, unlike GetAllListAsync.
            var result = await _repository.AsyncExecuter.ToListAsync(query.OrderBy(_=>_.Index));
            return new ListResultDto<PrefabricationYardPedestalDto>(await MapToGetListOutputDtosAsync(result));
        }

        /// <summary>
        /// Always limited to production pedestals. Each optional input adds one more AND condition.
        /// </summary>
        public virtual async Task<ListResultDto<PrefabricationYardPedestalDto>> GetProductionListAsync(PrefabricationYardPedestalGetProductionListInput input)
        {
            var query = (await _repository.GetQueryableAsync())
                .Where(_ => _.PedestalType == PrefabricationYardPedestalType.Production)
                    .WhereIf(input.State.HasValue, _ => _.State == input.State.Value)
                    .WhereIf(input.ProductionTypeId.HasValue, _ => _.ProductionTypeId == input.ProductionTypeId)
                    .WhereIf(!input.Filter.IsNullOrWhiteSpace(), _ => _.Name.Contains(input.Filter!));

            // If no production type has this code, the code filter is dropped and the list is not
            // narrowed by it. When the type is found and ProductionTypeId is also given, both
            // conditions apply, so differing ids return nothing.
            if (!input.ProductionTypeCode.IsNullOrWhiteSpace())
            {
                var productionType = await _productionTypeRepository.FirstOrDefaultAsync(_ => _.Code == input.ProductionTypeCode);
                if (productionType != null)
                {
                    query = query.Where(_ => _.ProductionTypeId == productionType.Id);
                }
            }

            var result = await _repository.AsyncExecuter.ToListAsync(query.OrderBy(_ => _.Index));
            return new ListResultDto<PrefabricationYardPedestalDto>(await MapToGetListOutputDtosAsync(result));
        }

        public virtual async Task<ListResultDto<PrefabricationYardPedestalDto>> GetInStorageListAsync(PrefabricationYardPedestalGetInStorageListInput input)
        {
            // Returns storage pedestals with ComponentId2 null, filtered by name only. This is the
            // same rule as the Storage request type in CreateFilteredQueryAsync, but the results
            // are sorted by Index and not paged.
            var query = (await _repository.GetQueryableAsync())
                .Where(_ => _.PedestalType == PrefabricationYardPedestalType.Storage && _.ComponentId2 == null)
                .WhereIf(!input.Filter.IsNullOrWhiteSpace(), _ => _.Name.Contains(input.Filter!));


            var result = await _repository.AsyncExecuter.ToListAsync(query.OrderBy(_ => _.Index));
            return new ListResultDto<PrefabricationYardPedestalDto>(await MapToGetListOutputDtosAsync(result));
        }
    }
}
