// Stand-in for Volo.Abp.Ddd.Domain's entity events and Volo.Abp.EventBus (not served here). It also stands in for
// the message broker: each event goes to the handlers registered in this process, and is written to the log.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Domain.Entities.Events.Distributed
{
    public class AbpDistributedEntityEventOptions
    {
        public EntityTypeSelectorList AutoEventSelectors { get; } = new();
        public EtoMappingDictionary EtoMappings { get; } = new();
    }

    /// <summary>
    /// Only exact types can be added here; ABP's selector list holds predicates and also offers
    /// AddAll and AddNamespace.
    /// </summary>
    public class EntityTypeSelectorList : HashSet<Type>
    {
        public void Add<TEntity>() => Add(typeof(TEntity));
    }

    public class EtoMappingDictionary : Dictionary<Type, Type>
    {
        public void Add<TEntity, TEto>() => this[typeof(TEntity)] = typeof(TEto);
    }

    public class EntityCreatedEto<TEntityEto>(TEntityEto entity)
    {
        public TEntityEto Entity { get; set; } = entity;
    }

    public class EntityUpdatedEto<TEntityEto>(TEntityEto entity)
    {
        public TEntityEto Entity { get; set; } = entity;
    }

    public class EntityDeletedEto<TEntityEto>(TEntityEto entity)
    {
        public TEntityEto Entity { get; set; } = entity;
    }
}

namespace Volo.Abp.EventBus.Distributed
{
    public interface IDistributedEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }

    public interface IDistributedEventBus
    {
        Task PublishAsync(Type eventType, object eventData);
    }

    public class LocalDistributedEventBus : IDistributedEventBus, ITransientDependency
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<LocalDistributedEventBus> _logger;

        public LocalDistributedEventBus(IServiceProvider serviceProvider, ILogger<LocalDistributedEventBus> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }

        public async Task PublishAsync(Type eventType, object eventData)
        {
            _logger.LogInformation("Distributed event {EventType}: {EventData}", eventType, JsonSerializer.Serialize(eventData, eventType));
            var handlerType = typeof(IDistributedEventHandler<>).MakeGenericType(eventType);
            foreach (var handler in _serviceProvider.GetServices(handlerType))
            {
                await (Task)handlerType.GetMethod(nameof(IDistributedEventHandler<object>.HandleEventAsync))!.Invoke(handler, [eventData])!;
            }
        }
    }
}
