/*
 * Storage area DTOs: each belongs to a yard and carries polygon data as a list of double arrays,
 * which the entity stores as one string; the output adds YardName.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.PrefabricationYard.Storages.Dtos;

public class PrefabricationYardStorageDto : EntityDto<Guid>
{
    public Guid YardId { get; set; }
    public string? YardName { get; set; }
    public List<double[]>? PolygonData { get; set; }
}

public class CreatePrefabricationYardStorageDto
{
    public Guid YardId { get; set; }
    public List<double[]>? PolygonData { get; set; }
}

public class UpdatePrefabricationYardStorageDto
{
    public Guid YardId { get; set; }
    public List<double[]>? PolygonData { get; set; }
}
