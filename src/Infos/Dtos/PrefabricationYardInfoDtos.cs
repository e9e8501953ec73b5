/*
 * Yard output DTO with id and name, and one input shape shared by create and update.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.PrefabricationYard.Infos.Dtos;

public class PrefabricationYardInfoDto : EntityDto<Guid>
{
    public string Name { get; set; } = string.Empty;
}

public class CreateUpdatePrefabricationYardInfoDto
{
    public string Name { get; set; } = string.Empty;
}
