/*
 * Exposes two file-upload routes, each served only on a local port read from
 * LogTransformHelper.GetEndpoints(). Each route stores the request's content as a file in its own
 * subfolder of the work folder returned by LogTransformHelper.GetWorkFolder(). The content is the
 * first uploaded form file if the request carries a form, or the raw request body otherwise. The
 * response returns the saved path, or a 400 with the exception message.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using tormeTro.Host.FilesReceiver.Helpers;
using System;
using System.IO;
using System.Linq;

namespace tormeTro.Host.FilesReceiver.Extensions
{
    public static class EndpointExtensions
    {
        /// <summary>
        /// Call during pipeline setup; each UseWhen branch adds its own routing and endpoints, so a
        /// route answers only on its matching port.
        /// </summary>
        public static void MapPrintLogEndpoints(this IApplicationBuilder app)
        {
            var ports = LogTransformHelper.GetEndpoints();

            // The predicate runs per request and reads ports.Result there, so the port values are
            // taken when a request arrives, not when this method runs.
            app.UseWhen(ctx => ctx.Connection.LocalPort == ports.Result.Nsl,
            nsl =>
            {
                nsl.UseRouting();
                nsl.UseEndpoints(endpoints =>
                    {
                        endpoints.MapPost("/JalvaTec/tormeTro/Host/Cache/LogFile/StatusLog", async (HttpRequest request) =>
                        {
                            IFormFile file = null;
                            string tempFilePath;

                            try
                            {
                                // Request.Form is read only after HasFormContentType is confirmed,
                                // because ASP.NET Core throws when Form is read on a non-form
                                // request.
                                if(request.HasFormContentType && request.Form.Files.Count > 0)
                                    file = request.Form.Files.FirstOrDefault();

                                string workFolder = LogTransformHelper.GetWorkFolder();
                                string txtTempFolder = Path.Combine(workFolder, "TempNslStatuslogs");
                                Directory.CreateDirectory(txtTempFolder);
                                // Path.GetFileName drops any directory part of the client name, so
                                // "x/a.txt" is saved as "a.txt.NSL". A raw body gets a new GUID
                                // name instead.
                                var fileName = file is not null ? Path.GetFileName(file.FileName) : Guid.NewGuid().ToString();
                                tempFilePath = Path.Combine(txtTempFolder, fileName + ".NSL");
                                // File.Create overwrites an earlier upload that has the same name.
                                using (var outputStream = File.Create(tempFilePath))
                                {
                                    var copyStream = file is not null ? file.OpenReadStream() : request.Body;
                                    await copyStream.CopyToAsync(outputStream);
                                }
                                return Results.Ok(new { Message = $"Arquivo salvo em {tempFilePath}" });
                            }
                            catch (Exception ex)
                            {
                                // Any failure, including folder or file I/O errors, becomes a 400
                                // that carries the exception message.
                                return Results.BadRequest(new { Message = $"Erro interno ao salvar arquivo NSL.{ex.Message}" });
                            }
                        });
                    }
                );
            });

            // This branch mirrors the NSL branch but matches the Npl port, uses the
            // TempNplPrintlogs folder and appends ".NPL".
            app.UseWhen(ctx => ctx.Connection.LocalPort == ports.Result.Npl,
            npl =>
            {
                npl.UseRouting();
                npl.UseEndpoints(endpoints =>
                    {
                        endpoints.MapPost("/JalvaTec/tormeTro/Host/Cache/LogFile/PrintLog", async (HttpRequest request) =>
                        {
                            IFormFile file = null;
                            string tempFilePath;

                            try
                            {
                                if(request.HasFormContentType && request.Form.Files.Count > 0)
                                    file = request.Form.Files.FirstOrDefault();

                                string workFolder = LogTransformHelper.GetWorkFolder();
                                string txtTempFolder = Path.Combine(workFolder, "TempNplPrintlogs");
                                Directory.CreateDirectory(txtTempFolder);
                                var fileName = file is not null  ? Path.GetFileName(file.FileName) : Guid.NewGuid().ToString();
                                tempFilePath = Path.Combine(txtTempFolder, fileName + ".NPL");
                                using (var outputStream = File.Create(tempFilePath))
                                {
                                    var copyStream = file is not null ? file.OpenReadStream() : request.Body;
                                    await copyStream.CopyToAsync(outputStream);
                                }
                                return Results.Ok(new { Message = $"Arquivo salvo em {tempFilePath}" });
                            }
                            catch (Exception ex)
                            {
                                return Results.BadRequest(new { Message = $"Erro interno ao salvar arquivo NPL.{ex.Message}" });
                            }
                        });
                    }
                );
            });
        }
    }
}
