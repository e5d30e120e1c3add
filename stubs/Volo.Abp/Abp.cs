// Stand-in for the ABP Framework (Volo.Abp.* packages), which is not served here.
using System.Reflection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Localization.Resources.AbpUi { public class AbpUiResource; }

namespace Volo.Abp.DependencyInjection { public interface ITransientDependency; }

namespace Volo.Abp.EventBus.Distributed { public interface IDistributedEventHandler<in TEvent> { Task HandleEventAsync(TEvent eventData); } }

namespace Volo.Abp.Localization
{
    public class AbpLocalizationOptions { public LocalizationResourceDictionary Resources { get; } = new(); }
    public class LocalizationResourceDictionary : Dictionary<Type, LocalizationResource> { public LocalizationResource Get<TResource>() { TryAdd(typeof(TResource), new()); return this[typeof(TResource)]; } }
    public class LocalizationResource : List<Type> { public void AddBaseTypes(params Type[] types) => AddRange(types); }
}

namespace Volo.Abp.Modularity
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DependsOnAttribute(params Type[] types) : Attribute { public Type[] Types { get; } = types; }
    public abstract class AbpModule
    {
        internal IServiceCollection Services;
        public virtual void PreConfigureServices(ServiceConfigurationContext context) { }
        public virtual void ConfigureServices(ServiceConfigurationContext context) { }
        public virtual void OnPostApplicationInitialization(ApplicationInitializationContext context) { }
        /// <summary>
        /// This stub runs the action at once on the last registered instance of T and throws if
        /// there is none, unlike ABP, which stores pre-configure actions to run later.
        /// </summary>
        protected void PreConfigure<T>(Action<T> action) => action((T)Services.Last(d => d.ServiceType == typeof(T)).ImplementationInstance);
        protected void Configure<T>(Action<T> action) where T : class => Services.Configure(action);
    }
}

namespace Volo.Abp
{
    public class ServiceConfigurationContext(IServiceCollection services) { public IServiceCollection Services { get; } = services; }
    public class ApplicationInitializationContext(IApplicationBuilder app) { public IApplicationBuilder GetApplicationBuilder() => app; }
    public static class AbpApplicationExtensions
    {
        public static IServiceCollection AddApplication<TModule>(this IServiceCollection services) where TModule : AbpModule
        {
            List<AbpModule> modules = [];
            AddModule(typeof(TModule));
            var context = new ServiceConfigurationContext(services);
            modules.ForEach(m => { m.Services = services; m.PreConfigureServices(context); });
            foreach (var type in modules.Select(m => m.GetType().Assembly).Distinct().SelectMany(a => a.GetTypes()).Where(t => !t.IsAbstract && typeof(ITransientDependency).IsAssignableFrom(t)))
                foreach (var serviceType in type.GetInterfaces()) services.AddTransient(serviceType, type);
            modules.ForEach(m => m.ConfigureServices(context));
            return services.AddSingleton(modules);

            void AddModule(Type type)
            {
                if (modules.Any(m => m.GetType() == type)) return;
                foreach (var dependency in type.GetCustomAttributes<DependsOnAttribute>().SelectMany(a => a.Types)) AddModule(dependency);
                modules.Add((AbpModule)Activator.CreateInstance(type));
            }
        }
        /// <summary>
        /// This stub calls only the post-initialization hook, unlike ABP, which also runs each
        /// module's pre-initialization and initialization hooks.
        /// </summary>
        public static void InitializeApplication(this IApplicationBuilder app) =>
            app.ApplicationServices.GetRequiredService<List<AbpModule>>().ForEach(m => m.OnPostApplicationInitialization(new ApplicationInitializationContext(app)));
        public static void AddApplicationPartIfNotExists(this IMvcBuilder builder, Assembly assembly) { if (builder.PartManager.ApplicationParts.All(p => p.Name != assembly.GetName().Name)) builder.AddApplicationPart(assembly); }
        public static void UseConfiguredEndpoints(this IApplicationBuilder app, Action<IEndpointRouteBuilder> endpoints) => app.UseEndpoints(endpoints);
    }
}

namespace Volo.Abp.AspNetCore.SignalR
{
    public abstract class AbpHub : Microsoft.AspNetCore.SignalR.Hub;
    /// <summary>
    /// This stub only adds SignalR and maps no hub endpoints, unlike ABP's module.
    /// </summary>
    public class AbpAspNetCoreSignalRModule : AbpModule { public override void ConfigureServices(ServiceConfigurationContext context) => context.Services.AddSignalR(); }
}

namespace Volo.Abp.AspNetCore.Mvc
{
    public class AbpAspNetCoreMvcModule : AbpModule { public override void PreConfigureServices(ServiceConfigurationContext context) => context.Services.AddSingleton(context.Services.AddControllers()); }
}
