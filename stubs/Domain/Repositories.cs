// Stand-in for Volo.Abp.Ddd.Domain and Volo.Abp.EntityFrameworkCore (not served here): the repository contract and
// its EF Core base. There is no unit of work, so each write is saved at once; then the entity events are published.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.Linq;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.Linq
{
    public interface IAsyncQueryableExecuter
    {
        Task<List<T>> ToListAsync<T>(IQueryable<T> queryable);
        Task<int> CountAsync<T>(IQueryable<T> queryable);
    }
}

namespace Volo.Abp.Domain.Repositories
{
    public interface IRepository<TEntity, TKey> where TEntity : class
    {
        IAsyncQueryableExecuter AsyncExecuter { get; }
        Task<IQueryable<TEntity>> GetQueryableAsync();
        Task<List<TEntity>> GetListAsync();
        Task<TEntity> GetAsync(TKey id);
        Task<TEntity?> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate);
        Task<TEntity> InsertAsync(TEntity entity);
        Task<TEntity> UpdateAsync(TEntity entity);
        Task DeleteAsync(TKey id);
    }
}

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore
{
    public abstract class EfCoreRepository<TDbContext, TEntity, TKey> : IRepository<TEntity, TKey>, IAsyncQueryableExecuter, IServiceProviderAccessor, ITransientDependency
        where TDbContext : DbContext
        where TEntity : class
    {
        protected EfCoreRepository(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
            DbContext = serviceProvider.GetRequiredService<TDbContext>();
        }

        public IServiceProvider ServiceProvider { get; }

        protected TDbContext DbContext { get; }

        protected DbSet<TEntity> DbSet => DbContext.Set<TEntity>();

        public IAsyncQueryableExecuter AsyncExecuter => this;

        public Task<List<T>> ToListAsync<T>(IQueryable<T> queryable) => EntityFrameworkQueryableExtensions.ToListAsync(queryable);

        public Task<int> CountAsync<T>(IQueryable<T> queryable) => EntityFrameworkQueryableExtensions.CountAsync(queryable);

        public Task<IQueryable<TEntity>> GetQueryableAsync() => Task.FromResult<IQueryable<TEntity>>(DbSet);

        public Task<List<TEntity>> GetListAsync() => DbSet.ToListAsync();

        public async Task<TEntity> GetAsync(TKey id)
        {
            return await DbSet.FindAsync(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);
        }

        public Task<TEntity?> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate) => DbSet.FirstOrDefaultAsync(predicate);

        public async Task<TEntity> InsertAsync(TEntity entity)
        {
            DbSet.Add(entity);
            await SaveAndPublishAsync(typeof(EntityCreatedEto<>), entity);
            return entity;
        }

        public async Task<TEntity> UpdateAsync(TEntity entity)
        {
            DbSet.Update(entity);
            await SaveAndPublishAsync(typeof(EntityUpdatedEto<>), entity);
            return entity;
        }

        public async Task DeleteAsync(TKey id)
        {
            var entity = await DbSet.FindAsync(id);
            if (entity != null)
            {
                DbSet.Remove(entity);
                await SaveAndPublishAsync(typeof(EntityDeletedEto<>), entity);
            }
        }

        /// <summary>
        /// Events go out inside each write right after its own save, while ABP gathers entity
        /// events and publishes them when the unit of work completes.
        /// </summary>
        private async Task SaveAndPublishAsync(Type eventTypeDefinition, TEntity entity)
        {
            await DbContext.SaveChangesAsync();
            var options = ServiceProvider.GetRequiredService<IOptions<AbpDistributedEntityEventOptions>>().Value;
            // Selectors match only the exact entity type here; in ABP a selector added with
            // Add<TEntity> also matches types derived from TEntity.
            if (!options.AutoEventSelectors.Contains(typeof(TEntity)) || !options.EtoMappings.TryGetValue(typeof(TEntity), out var etoType))
            {
                return;
            }
            var eto = ServiceProvider.GetRequiredService<IObjectMapper>().Map(typeof(TEntity), etoType, entity);
            var eventType = eventTypeDefinition.MakeGenericType(etoType);
            await ServiceProvider.GetRequiredService<IDistributedEventBus>().PublishAsync(eventType, Activator.CreateInstance(eventType, eto)!);
        }
    }
}
