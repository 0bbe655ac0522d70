/*
 * Registers the host's factory, file and registry accessors, log engine, validators, converters
 * and managers with the dependency injection container in one extension call. Lifetimes are mixed:
 * singletons for shared accessors and helpers, scoped for the factory and managers, and transient
 * for the print log parser, decoder and serializer. Each interface is registered once here, so no
 * later registration overrides an earlier one.
 */
using tormeTro.Host.Accessors.Contracts.ServiceContracts;
using tormeTro.Host.Accessors.FileAccess;
using tormeTro.Host.Accessors.RegistryAccess;
using tormeTro.Host.Common.Factory;
using tormeTro.Host.Engines.Consolidator.FileLogInfoEngine;
using tormeTro.Host.Engines.Consolidator.LogsManager.Decoders;
using tormeTro.Host.Engines.Consolidator.LogsManager.Mappers;
using tormeTro.Host.Engines.Consolidator.LogsManager.Parsers;
using tormeTro.Host.Engines.Consolidator.LogsManager.Serializers;
using tormeTro.Host.Engines.Consolidator.LogsManager.Validation;
using tormeTro.Host.Engines.Files.Actions;
using tormeTro.Host.Engines.Files.Converter;
using tormeTro.Host.Engines.Contracts.ServiceContracts.FileLogInfoEngines;
using tormeTro.Host.Engines.Contracts.ServiceContracts.FilesReceived;
using tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;
using tormeTro.Host.FilesManager.LogTransformManager;
using tormeTro.Host.FilesManager.NplManager;
using tormeTro.Host.FilesManager.NslManager;
using tormeTro.Host.Managers.Contracts.ServiceContracts;
using tormeTro.Host.Managers.FileLogInfoManager;
using tormeTro.Host.Managers.LogsManager;
using tormeTro.Host.Managers.Registry;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace tormeTro.Host.Common.Infrastructure;

public static class ServiceCollectionInitializer
{
    /// <summary>
    /// Registra tutti i componenti necessari (Engines, Accessors e Managers)
    /// nel contenitore di Dependency Injection.
    /// </summary>
    public static IServiceCollection AddServiceComponents(this IServiceCollection services)
    {
        // --- Factory ---
        ArgumentNullException.ThrowIfNull(services);
        // Scoped, so each dependency injection scope gets its own factory instance.
        services.AddScoped<ServiceFactory>();

        // --- Accessors (singleton per I/O condivisi) ---
        services.AddSingleton<IHostRegistryAccessor, HostRegistryAccessor>();
        services.AddSingleton<IHostFileAccessor, HostFileAccessor>();

        services.AddSingleton<IFileLogInfoEngine, FileLogInfoEngine>();
        // Forwarding through the engine registration makes the parser contract resolve to the same
        // singleton engine instance rather than creating a second one.
        services.AddSingleton<IFileLogInfoParser>(sp => sp.GetRequiredService<IFileLogInfoEngine>());

        services.AddSingleton<IManagerGeneralMetadata, ManagerGeneralMetadata>();

        // Options.Create wraps a default-constructed options object, so consumers receive default
        // codec settings and nothing is bound from configuration here.
        services.AddSingleton<IOptions<LogPayloadCodecOptions>>(_ => Options.Create(new LogPayloadCodecOptions()));

        // --- Managers (scoped) ---
        services.AddScoped<IFileManager, FileLogInfoManager>();
        services.AddScoped<IHostRegistryManager, HostRegistryManager>();
        services.AddSingleton<IDataExMapper, DataExMapper>();
        services.AddSingleton<IMacAddressValidator, MacAddressValidator>();
        services.AddSingleton<IPrintLogValidator, PrintLogValidatorV9>();
        services.AddSingleton<INplClassNameExtractor, NplClassNameExtractor>();
        services.AddSingleton<INplFileCleaner, NplFileCleaner>();
        services.AddSingleton<IFilesConverter, FilesConverter>();
        // Transient, so every resolution of these three contracts produces a new instance.
        services.AddTransient<IPrintLogParser, PrintLogParserV9>();
        services.AddTransient<IPrintLogDecoder, PrintLogDecoder>();
        services.AddTransient<IPrintLogSerializer, PrintLogSerializerV9>();
        // Scoped managers are shared within one scope and recreated for the next.
        services.AddScoped<IPrintLogsManager, PrintLogManager>();
        services.AddScoped<IFileTransformManager, FileTransformManager>();
        services.AddScoped<INplManager, NplManager>();
        services.AddScoped<INslManager, NslManager>();

        // Returning the same collection lets callers chain further registrations.
        return services;
    }
}
