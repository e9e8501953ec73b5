/*
 * Serves pedestal group records through the standard CRUD base, using separate create and update
 * input types, and fills in the names of the yard and area each group points to when a single
 * record is mapped for output. Two more repositories are held only for those name lookups. The
 * group repository also backs a list call that can be narrowed to one area.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.PrefabricationYard;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Application.Services;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;
using Zalvotia.Ics.PrefabricationYard.Infos;

namespace Zalvotia.Ics.PrefabricationYard.Pedestals
{
    public class PrefabricationYardPedestalGroupAppService :
        CrudAppService<
            PrefabricationYardPedestalGroup,
            PrefabricationYardPedestalGroupDto,
            Guid,
            PagedAndSortedResultRequestDto,
            CreatePrefabricationYardPedestalGroupDto,
            UpdatePrefabricationYardPedestalGroupDto>,
        IPrefabricationYardPedestalGroupAppService
    {
        private readonly IPrefabricationYardPedestalGroupRepository _repository;
        private readonly IPrefabricationYardInfoRepository _yardInfoRepository;
        private readonly IPrefabricationYardPedestalAreaRepository _areaRepository;

        protected override string CreatePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardPedestalGroup.Create";
        protected override string UpdatePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardPedestalGroup.Update";
        protected override string DeletePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardPedestalGroup.Delete";

        public PrefabricationYardPedestalGroupAppService(
            IPrefabricationYardPedestalGroupRepository repository,
            IPrefabricationYardInfoRepository yardInfoRepository,
            IPrefabricationYardPedestalAreaRepository areaRepository)
            : base(repository)
        {
            _repository = repository;
            _yardInfoRepository = yardInfoRepository;
            _areaRepository = areaRepository;
        }

        /// <summary>
        /// Maps through the base first, then looks up the yard and the area by the ids on the
        /// resulting DTO; each lookup is its own query, so one output costs two extra round trips.
        /// </summary>
        protected override async Task<PrefabricationYardPedestalGroupDto> MapToGetOutputDtoAsync(PrefabricationYardPedestalGroup entity)
        {
            var dto = await base.MapToGetOutputDtoAsync(entity);
            var yard = await _yardInfoRepository.FirstOrDefaultAsync(x => x.Id == dto.YardId);
            // A missing yard does not fail the call; YardName is simply left as the base mapping
            // set it.
            if (yard != null) dto.YardName = yard.Name;

            var area = await _areaRepository.FirstOrDefaultAsync(x => x.Id == dto.AreaId);
            if (area != null) dto.AreaName = area.Name;

            return dto;
        }

        /// <summary>
        /// With areaId null every group is returned; with a value, only groups in that area are
        /// returned, unpaged either way.
        /// </summary>
        public virtual async Task<ListResultDto<PrefabricationYardPedestalGroupDto>> GetAllListAsync(Guid? areaId = null)
        {
            var query = (await _repository.GetQueryableAsync())
                .WhereIf(areaId.HasValue, _ => _.AreaId == areaId);

            // AsyncExecuter runs the composed query asynchronously against the repository's
            // underlying provider.
            var entities = await _repository.AsyncExecuter.ToListAsync(query);

            return new ListResultDto<PrefabricationYardPedestalGroupDto>(
                await MapToGetListOutputDtosAsync(entities)
            );
        }
    }
}
