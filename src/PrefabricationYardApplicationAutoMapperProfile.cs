/*
 * Defines the AutoMapper maps between yard entities, their DTOs and the storage event object.
 * Entities keep polygon outlines as a JSON string, while DTOs carry a list of coordinate arrays,
 * so the injected serializer converts in both directions. Name fields on the read DTOs are ignored
 * here and left at their defaults by the mapper.
 */
using System.Collections.Generic;
using AutoMapper;
using Zalvotia.Ics.PrefabricationYard.Infos;
using Zalvotia.Ics.PrefabricationYard.Infos.Dtos;
using Zalvotia.Ics.PrefabricationYard.Pedestals;
using Zalvotia.Ics.PrefabricationYard.Pedestals.Dtos;
using Zalvotia.Ics.PrefabricationYard.Productions;
using Zalvotia.Ics.PrefabricationYard.Productions.Dtos;
using Zalvotia.Ics.PrefabricationYard.Storages;
using Zalvotia.Ics.PrefabricationYard.Storages.Dtos;
using Zalvotia.Ics.PrefabricationYard.Storages.Etos;
using Volo.Abp.Json;

namespace Zalvotia.Ics.PrefabricationYard;

public class PrefabricationYardApplicationAutoMapperProfile : Profile
{
    public PrefabricationYardApplicationAutoMapperProfile(IJsonSerializer jsonSerializer)
    {
        // Info
        CreateMap<PrefabricationYardInfo, PrefabricationYardInfoDto>();
        // MemberList.Source makes AutoMapper's configuration check require that every property of
        // the input DTO is mapped, rather than every entity property.
        CreateMap<CreateUpdatePrefabricationYardInfoDto, PrefabricationYardInfo>(MemberList.Source);
        
        // PedestalGroup
        CreateMap<PrefabricationYardPedestalGroup, PrefabricationYardPedestalGroupDto>()
            .ForMember(x => x.YardName, options => options.Ignore())
            .ForMember(x => x.AreaName, options => options.Ignore());
        // Create and update DTOs get separate maps, each checked against its own source members.
        CreateMap<CreatePrefabricationYardPedestalGroupDto, PrefabricationYardPedestalGroup>(MemberList.Source);
        CreateMap<UpdatePrefabricationYardPedestalGroupDto, PrefabricationYardPedestalGroup>(MemberList.Source);
        
        // Pedestal
        CreateMap<PrefabricationYardPedestal, PrefabricationYardPedestalDto>()
            .ForMember(x => x.YardName, options => options.Ignore())
            .ForMember(x => x.GroupName, options => options.Ignore())
            .ForMember(x => x.PolygonData, options => options.MapFrom((s, d) => jsonSerializer.Deserialize<List<double[]>>(s.PolygonData, true)))
            .ForMember(x => x.ProductionTypeName, options => options.Ignore());
        // The outline list is written as compact camelCase JSON (camelCase true, indented false);
        // for example the points {0,0} and {10,0} become [[0,0],[10,0]]. The read maps deserialize
        // with camelCase too, so the string round-trips.
        CreateMap<CreatePrefabricationYardPedestalDto, PrefabricationYardPedestal>(MemberList.Source)
            .ForMember(x => x.PolygonData, options => options.MapFrom((s, d) => jsonSerializer.Serialize(s.PolygonData, true, false)));
        CreateMap<UpdatePrefabricationYardPedestalDto, PrefabricationYardPedestal>(MemberList.Source)
            .ForMember(x => x.PolygonData, options => options.MapFrom((s, d) => jsonSerializer.Serialize(s.PolygonData, true, false)));
        
        // Storage
        CreateMap<PrefabricationYardStorage, PrefabricationYardStorageDto>()
            .ForMember(x => x.YardName, options => options.Ignore())
            .ForMember(x => x.PolygonData, options => options.MapFrom((s, d) => jsonSerializer.Deserialize<List<double[]>>(s.PolygonData, true)));
        // The module registers this event object map for storage change events; like the DTO map,
        // it deserializes the polygon and leaves YardName unset.
        CreateMap<PrefabricationYardStorage, PrefabricationYardStorageEto>()
            .ForMember(x => x.YardName, options => options.Ignore())
            .ForMember(x => x.PolygonData, options => options.MapFrom((s, d) => jsonSerializer.Deserialize<List<double[]>>(s.PolygonData, true)));
        // Storage writes mirror the pedestal ones: the polygon is serialized to a string before it
        // reaches the entity.
        CreateMap<CreatePrefabricationYardStorageDto, PrefabricationYardStorage>(MemberList.Source)
            .ForMember(x => x.PolygonData, options => options.MapFrom((s, d) => jsonSerializer.Serialize(s.PolygonData, true, false)));
        CreateMap<UpdatePrefabricationYardStorageDto, PrefabricationYardStorage>(MemberList.Source)
            .ForMember(x => x.PolygonData, options => options.MapFrom((s, d) => jsonSerializer.Serialize(s.PolygonData, true, false)));
        
        // PedestalArea
        CreateMap<PrefabricationYardPedestalArea, PrefabricationYardPedestalAreaDto>()
            .ForMember(x => x.YardName, options => options.Ignore());
        CreateMap<CreatePrefabricationYardPedestalAreaDto, PrefabricationYardPedestalArea>(MemberList.Source);
        CreateMap<UpdatePrefabricationYardPedestalAreaDto, PrefabricationYardPedestalArea>(MemberList.Source);
        
        // ProductionType
        CreateMap<PrefabricationYardProductionType, PrefabricationYardProductionTypeDto>();
        // Production types share one create/update DTO and need no member overrides.
        CreateMap<CreateUpdatePrefabricationYardProductionTypeDto, PrefabricationYardProductionType>(MemberList.Source);
    }
}
