/*
 * Plugs the high-formwork SignalR part into the ABP application. It builds on ABP's SignalR and
 * MVC modules and adds this assembly as an MVC application part. It makes the module's
 * localization resource inherit the AbpUi texts, and it exposes the hub at
 * /ics-hubs/high-formwork.
 */
using System;
using Localization.Resources.AbpUi;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.AspNetCore.SignalR;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;
using Zalvotia.Ics.HighFormwork.Localization;

namespace Zalvotia.Ics.HighFormwork;

[DependsOn(typeof(AbpAspNetCoreSignalRModule))]
[DependsOn(typeof(HighFormworkApplicationContractsModule),typeof(AbpAspNetCoreMvcModule))]
public class HighFormworkSignalRModule : AbpModule
{
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        PreConfigure<IMvcBuilder>(mvcBuilder =>
        {
            // The IfNotExists form keeps the assembly from being registered twice when another
            // module also adds it.
            mvcBuilder.AddApplicationPartIfNotExists(typeof(HighFormworkSignalRModule).Assembly);
        });
    }
    
    
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpLocalizationOptions>(options =>
        {
            options.Resources.Get<HighFormworkResource>()
                .AddBaseTypes(typeof(AbpUiResource));
        });
    }
    
    public override void OnPostApplicationInitialization(ApplicationInitializationContext context)
    {
        var app = context.GetApplicationBuilder();
        
        // ABP calls OnPostApplicationInitialization after every module's
        // OnApplicationInitialization, so this hub route joins the endpoint configuration after
        // the rest of the pipeline is set up.
        app.UseConfiguredEndpoints(endpoints =>
        {
          
            endpoints.MapHub<HighFormworkHub>("/ics-hubs/high-formwork", options =>
            {
                // A long-polling request is held open for at most 30 seconds before it returns and
                // the client polls again.
                options.LongPolling.PollTimeout = TimeSpan.FromSeconds(30);
            });
        });
    }
   
}
