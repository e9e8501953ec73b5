// Stand-in for Volo.Abp.AspNetCore.Mvc's automatic API controllers (not served here): maps the application
// services' public methods to HTTP routes under /api/app, with JSON in camelCase.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.ExceptionHandling;

namespace Volo.Abp.AspNetCore.Mvc;

public static class ApplicationServiceEndpointExtensions
{
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    /// <summary>The CRUD methods take their usual verbs and routes; every other GetXxxAsync answers GET /xxx.</summary>
    public static void MapApplicationServices(this IEndpointRouteBuilder endpoints, Assembly assembly)
    {
        foreach (var type in assembly.GetTypes().Where(t => t is { IsClass: true, IsAbstract: false } && typeof(IRemoteService).IsAssignableFrom(t)))
        {
            var root = "/api/app/" + type.Name.RemovePostFix("AppService").ToKebabCase();
            foreach (var method in type.GetMethods().Where(m => typeof(Task).IsAssignableFrom(m.ReturnType)))
            {
                // Methods matching no case are left unmapped here; ABP's conventions give them a
                // POST route.
                var (verb, route) = method.Name.RemovePostFix("Async") switch
                {
                    "Get" => ("GET", "/{id:guid}"),
                    "GetList" => ("GET", ""),
                    "Create" => ("POST", ""),
                    "Update" => ("PUT", "/{id:guid}"),
                    "Delete" => ("DELETE", "/{id:guid}"),
                    var name when name.StartsWith("Get") => ("GET", "/" + name.RemovePreFix("Get").ToKebabCase()),
                    _ => ("", "")
                };
                if (verb != "")
                {
                    endpoints.MapMethods(root + route, [verb], context => InvokeAsync(context, type, method));
                }
            }
        }
    }

    /// <summary>The id comes from the route, an input of a POST or PUT from the JSON body, others from the query.</summary>
    private static async Task InvokeAsync(HttpContext context, Type type, MethodInfo method)
    {
        var request = context.Request;
        var arguments = new object?[method.GetParameters().Length];
        foreach (var parameter in method.GetParameters())
        {
            var parameterType = parameter.ParameterType;
            // The id comes from the route only on Get, Update and Delete; elsewhere it is read
            // from the query, whereas ABP puts a parameter named id into the path of any method.
            arguments[parameter.Position] = parameter.Name == "id" && request.RouteValues.TryGetValue("id", out var id) ? FromString(id?.ToString(), parameterType)
                : request.Method is "POST" or "PUT" ? await request.ReadFromJsonAsync(parameterType, JsonOptions)
                : TypeDescriptor.GetConverter(parameterType).CanConvertFrom(typeof(string)) ? FromString(request.Query[parameter.Name!], parameterType)
                : FromQuery(request.Query, parameterType);
        }
        try
        {
            var task = (Task)method.Invoke(context.RequestServices.GetRequiredService(type), arguments)!;
            await task;
            var result = method.ReturnType.IsGenericType ? method.ReturnType.GetProperty("Result")!.GetValue(task) : null;
            context.Response.StatusCode = result == null ? StatusCodes.Status204NoContent : StatusCodes.Status200OK;
            if (result != null)
            {
                await context.Response.WriteAsJsonAsync(result, result.GetType(), JsonOptions);
            }
        }
        catch (Exception exception) when (exception is IHasHttpStatusCode coded)
        {
            // Only exceptions carrying a status code get a JSON error here; others go on
            // unhandled, unlike ABP, which answers them with its error JSON and status 500.
            context.Response.StatusCode = coded.HttpStatusCode;
            await context.Response.WriteAsJsonAsync(new { error = new { message = exception.Message } }, JsonOptions);
        }
    }

    private static object FromQuery(IQueryCollection query, Type type)
    {
        var input = Activator.CreateInstance(type)!;
        foreach (var property in type.GetProperties().Where(p => query.ContainsKey(p.Name)))
        {
            property.SetValue(input, FromString(query[property.Name], property.PropertyType));
        }
        return input;
    }

    private static object? FromString(string? value, Type type) =>
        string.IsNullOrEmpty(value) ? null : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(value);
}
