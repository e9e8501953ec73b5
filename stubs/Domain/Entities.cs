// Stand-in for Volo.Abp.Ddd.Domain (not served here): the entity base class and the not-found error.
using System;
using Volo.Abp.ExceptionHandling;

namespace Volo.Abp.Domain.Entities;

public abstract class Entity<TKey>
{
    /// <summary>EF Core makes a Guid key when the entity is inserted.</summary>
    public virtual TKey Id { get; protected set; } = default!;
}

public class EntityNotFoundException : AbpException, IHasHttpStatusCode
{
    public EntityNotFoundException(Type entityType, object? id)
        : base($"There is no such an entity. Entity type: {entityType.FullName}, id: {id}")
    {
    }

    public int HttpStatusCode => 404;
}
