// Stand-in for Volo.Abp.Json (not served here): the serializer contract over System.Text.Json.
using System.Text.Json;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Json;

public interface IJsonSerializer
{
    string Serialize(object? obj, bool camelCase = true, bool indented = false);
    T Deserialize<T>(string jsonString, bool camelCase = true);
}

public class AbpSystemTextJsonSerializer : IJsonSerializer, ITransientDependency
{
    public string Serialize(object? obj, bool camelCase = true, bool indented = false) => JsonSerializer.Serialize(obj, Options(camelCase, indented));

    public T Deserialize<T>(string jsonString, bool camelCase = true) => JsonSerializer.Deserialize<T>(jsonString, Options(camelCase, false))!;

    /// <summary>
    /// New options each call, without the converters and settings ABP configures for its
    /// serializer.
    /// </summary>
    private static JsonSerializerOptions Options(bool camelCase, bool indented) =>
        new() { PropertyNamingPolicy = camelCase ? JsonNamingPolicy.CamelCase : null, WriteIndented = indented };
}
