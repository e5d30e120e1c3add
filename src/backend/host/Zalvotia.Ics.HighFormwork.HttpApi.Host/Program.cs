/*
 * Hosts the module graph rooted at HighFormworkSignalRModule, adding routing before module
 * initialization.
 */
using Volo.Abp;
using Zalvotia.Ics.HighFormwork;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddApplication<HighFormworkSignalRModule>();
var app = builder.Build();
app.UseRouting();
app.InitializeApplication();
app.Run();
