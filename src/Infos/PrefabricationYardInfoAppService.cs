/*
 * Exposes yard info records through the framework's standard CRUD base, which checks the
 * permission names set on the policy properties before create, update and delete, and adds one
 * call that returns every record without paging. The injected repository goes to the base class
 * and is also kept for that extra call.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.PrefabricationYard;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Application.Services;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.PrefabricationYard.Infos.Dtos;
using Volo.Abp.Authorization;

namespace Zalvotia.Ics.PrefabricationYard.Infos
{
    public class PrefabricationYardInfoAppService :
        CrudAppService<
            PrefabricationYardInfo,
            PrefabricationYardInfoDto,
            Guid,
            PagedAndSortedResultRequestDto,
            CreateUpdatePrefabricationYardInfoDto>,
        IPrefabricationYardInfoAppService
    {
        private readonly IPrefabricationYardInfoRepository _repository;

        /// <summary>
        /// Only these three operations name a policy here, so reads are not checked against them.
        /// </summary>
        protected override string CreatePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardInfo.Create";
        protected override string UpdatePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardInfo.Update";
        protected override string DeletePolicyName { get; set; } = "PrefabricationYard.PrefabricationYardInfo.Delete";

        public PrefabricationYardInfoAppService(
            IPrefabricationYardInfoRepository repository)
            : base(repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Loads the whole table with no filter or paging, so the result grows with the number of
        /// stored records.
        /// </summary>
        public virtual async Task<ListResultDto<PrefabricationYardInfoDto>> GetAllListAsync()
        {
            var entities = await _repository.GetListAsync();

            return new ListResultDto<PrefabricationYardInfoDto>(
                await MapToGetListOutputDtosAsync(entities)
            );
        }
    }
}
