// Stand-in for Volo.Abp.AutoMapper and Volo.Abp.ObjectMapping (not served here): an object mapper over AutoMapper,
// built from the configurators that the modules add.
using System;
using System.Collections.Generic;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);
        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
        object Map(Type sourceType, Type destinationType, object source);
    }
}

namespace Volo.Abp.AutoMapper
{
    /// <summary>
    /// Empty here; ABP's module itself registers the AutoMapper-based object mapper.
    /// </summary>
    public class AbpAutoMapperModule : AbpModule
    {
    }

    public class AbpAutoMapperOptions
    {
        public List<Action<AbpAutoMapperConfigurationContext>> Configurators { get; } = new();
    }

    public class AbpAutoMapperConfigurationContext(IMapperConfigurationExpression mapperConfiguration, IServiceProvider serviceProvider)
    {
        public IMapperConfigurationExpression MapperConfiguration { get; } = mapperConfiguration;
        public IServiceProvider ServiceProvider { get; } = serviceProvider;
    }

    public class AutoMapperObjectMapper(IMapper mapper) : IObjectMapper
    {
        public TDestination Map<TSource, TDestination>(TSource source) => mapper.Map<TSource, TDestination>(source);

        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination) => mapper.Map(source, destination);

        public object Map(Type sourceType, Type destinationType, object source) => mapper.Map(source, sourceType, destinationType);
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpAutoMapperServiceCollectionExtensions
    {
        /// <summary>
        /// TContext is ignored: this registers the one shared IObjectMapper, while ABP's version
        /// sets the mapper used by IObjectMapper of TContext.
        /// </summary>
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services)
        {
            return services.AddSingleton<IObjectMapper>(provider =>
            {
                var options = provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value;
                var configuration = new MapperConfiguration(expression =>
                {
                    foreach (var configurator in options.Configurators)
                    {
                        configurator(new AbpAutoMapperConfigurationContext(expression, provider));
                    }
                });
                return new AutoMapperObjectMapper(configuration.CreateMapper());
            });
        }
    }
}
