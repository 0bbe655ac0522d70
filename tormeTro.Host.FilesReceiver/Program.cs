using tormeTro.Host.FilesReceiver.Extensions;
using tormeTro.Host.FilesReceiver.Helpers;

var builder = WebApplication.CreateBuilder(args);
var ports = await LogTransformHelper.GetEndpoints();
// Agents upload from other machines, so both ports listen on every address.
builder.WebHost.ConfigureKestrel(kestrel =>
{
    kestrel.ListenAnyIP(ports.Nsl);
    kestrel.ListenAnyIP(ports.Npl);
});

var app = builder.Build();
app.MapPrintLogEndpoints();
app.Run();
