/*
 * Configures an ASP.NET Core host that serves the connected storage gRPC service, also reachable
 * over gRPC-Web, and a plain-text status page at the root path. ConfigureServices registers gRPC
 * support. Configure then builds the pipeline in order: routing, the gRPC-Web middleware, then the
 * endpoints. The status page reads shared state from the current application context, such as the
 * device client helper and the options manager.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.DependencyInjection;

using GalriVo.Base.Context;

using TelmeTroKernel.Options;

namespace TelmeTro
{
    public class Startup
    {
        // This method gets called by the runtime. Use this method to add services to the container.
        // For more information on how to configure your application, visit https://go.microsoft.com/fwlink/?LinkID=398940
        public void ConfigureServices(IServiceCollection services)
        {
            // Add gRPC.
            services.AddGrpc();
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            // The detailed exception page is added only when the host runs in the Development
            // environment.
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            app.UseRouting();

            // UseGrpcWeb sits between UseRouting and UseEndpoints so it can see the matched
            // endpoint and act on services marked with EnableGrpcWeb.
            app.UseGrpcWeb();

            app.UseEndpoints(endpoints =>
            {
                // EnableGrpcWeb lets browser clients call this service through gRPC-Web as well as
                // plain gRPC.
                endpoints.MapGrpcService<ConnectedStorageService>().EnableGrpcWeb();

                endpoints.MapGet("/", async context =>
                {
                    var sb = new StringBuilder();

                    sb.AppendLine("*** GalriVo'Server by ObneRix ***");
                    sb.AppendLine("");

                    // Any exception while gathering details is appended to the page as text. The
                    // lines built before it stay in the output, so the response is still written.
                    try
                    {
                        var assemblyVersion = typeof(Program).Assembly.GetName().Version;
                        // A null assembly version or a null device helper becomes an empty string,
                        // and missing options give Guid.Empty, so those lines still print.
                        var assemblyVersionStr = assemblyVersion != null ? assemblyVersion.ToString() : string.Empty;
                        var deviceClientInfosHelper = ApplicationContext.Current.DeviceClientInfosHelper;
                        var deviceId = deviceClientInfosHelper != null ? deviceClientInfosHelper.Id : string.Empty;
                        var galrivoSrvOpts = ApplicationContext.Current.OptionsManager.Get<TelmeTroOptions>();
                        var galrivoSrvIdentifier = galrivoSrvOpts != null ? galrivoSrvOpts.TelmeTroIdentifier : Guid.Empty;
                        sb.AppendLine(" ApplicationVersion :    " + ApplicationContext.Current.ApplicationVersion);
                        sb.AppendLine(" AssemblyVersion :       " + assemblyVersionStr);
                        sb.AppendLine(" DeviceId :              " + deviceId);
                        sb.AppendLine(" Language :              " + ApplicationContext.Current.OptionsManager.Get<GalriVo.Base.Options.ApplicationGeneralOptions>().CurrentLanguageDescr);
                        sb.AppendLine($" TelmeTroId :          {galrivoSrvIdentifier}");
                        sb.AppendLine($" Server IP address :     {context.Connection.LocalIpAddress}");
                        sb.AppendLine($" Your IP address :       {context.Connection.RemoteIpAddress}");
                        sb.AppendLine($" GalriVo.Base version :     {typeof(GalriVo.Base.Stores).Assembly.GetName().Version}");
                        sb.AppendLine($" GalriVo.Core version :     {typeof(GalriVo.Core.Context.IApplicationContext).Assembly.GetName().Version}");
                        sb.AppendLine($" GalriVo.Network version :  {typeof(GalriVo.Network.DiscoveryService).Assembly.GetName().Version}");
                        sb.AppendLine($" GalriVo.RW version :       {typeof(GalriVo.RW.Stores).Assembly.GetName().Version}");
                        sb.AppendLine($" GalriVo.Security version : {typeof(GalriVo.Security.Stores).Assembly.GetName().Version}");
                    }
                    catch (System.Exception ex)
                    {
                        sb.AppendLine(ex.ToString());
                    }

                    // The page is sent as a single text body once all lines are built.
                    await context.Response.WriteAsync(sb.ToString()).ConfigureAwait(false);
                });
            });
        }
    }
}
