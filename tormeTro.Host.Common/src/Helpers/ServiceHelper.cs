/*
 * Finds plug-in service types by reflection. LoadAssemblies loads each DLL in the application base
 * directory whose file name starts with the root namespace, then keeps loaded assemblies whose
 * full name starts with a component project prefix, and caches them. FindServiceComponents takes
 * non-interface types whose full name ends in a component type name; FindServices takes
 * non-interface types assignable to a given type. Both pair each type with every interface it
 * implements except IServiceComponent and dump the result to Trace. The public methods are
 * synchronized on the class, so loading and cache filling run one call at a time.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using tormeTro.Host.Common.Extensions;
using tormeTro.Host.Common.ServiceContracts;

namespace tormeTro.Host.Common.Helpers;

internal static class ServiceHelper
{
    #region Fields

    /// <summary>
    /// Stays empty until LoadAssemblies finds something; an empty result is not cached, so the
    /// directory scan repeats on each call.
    /// </summary>
    private static Assembly[] _assemblyCache = Array.Empty<Assembly>();

    #endregion

    #region  Methods (Public)

    [MethodImpl(MethodImplOptions.Synchronized)]
    public static (Type ServiceContract, Type Implementation)[] FindServiceComponents()
    {
        // OrderManager implementing IOrderManager and IServiceComponent yields the pair
        // (IOrderManager, OrderManager); a class with two other interfaces yields two pairs, one
        // with only IServiceComponent yields none.
        var componentTypes = FindAllServiceComponents(LoadAssemblies(), Constants.ComponentTypeNames)
            .SelectMany(
                type => type.GetInterfaces()
                    .Where(i => i != typeof(IServiceComponent)),
                (componentImplementation, componentInterface)
                    => new
                    {
                        Implementation = componentImplementation,
                        ServiceContract = componentInterface
                    })
            .Select(type => (type.ServiceContract, type.Implementation))
            .ToArray();

        componentTypes.Dump("Service Components");

        return componentTypes;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public static (Type Interface, Type Implementation)[] FindServices<TInterface>()
        => FindServices(typeof(TInterface));

    [MethodImpl(MethodImplOptions.Synchronized)]
    public static (Type Interface, Type Implementation)[] FindServices(Type serviceType)
    {
        var serviceTypes = FindAllNonMethodServices(LoadAssemblies(), serviceType)
            .SelectMany(
                type => type.GetInterfaces()
                    .Where(i => i != typeof(IServiceComponent)),
                (serviceImplementation, serviceInterface)
                    => new
                    {
                        Implementation = serviceImplementation,
                        Interface = serviceInterface
                    });

        var typeContracts = serviceTypes.Select(type => (type.Interface, type.Implementation))
            .ToArray();

        serviceTypes.Dump($"Non-Method Services of type '{serviceType.Name}'");

        return typeContracts;
    }

    #endregion

    #region  Methods (Private)

    private static Assembly[] LoadAssemblies()
    {
        if (!_assemblyCache.IsNullOrEmpty())
        {
            return _assemblyCache;
        }

        DirectoryInfo assemblyPath = new(AppDomain.CurrentDomain.BaseDirectory);
        var files = assemblyPath.GetFiles("*.dll")
            .Where(f => f.Name.StartsWith(Constants.RootNamespace))
            .ToArray();
        foreach (var file in files)
        {
            AssemblyLoadContext.Default.LoadFromAssemblyPath(file.FullName);
        }

        // Filters every loaded assembly, not only the files above, so a matching assembly loaded
        // some other way also counts; DistinctBy drops repeats with the same full name.
        _assemblyCache =
            AppDomain.CurrentDomain.GetAssemblies()
                .Where(
                    assembly =>
                        assembly.FullName.PrefixExists(Constants.ComponentProjectNames))
                .DistinctBy(assembly => assembly.FullName)
                .ToArray();

        _assemblyCache.Dump("Assemblies");

        return _assemblyCache;
    }

    private static Type[] FindAllServiceComponents(Assembly[] assemblies, string[] componentTypeNames)
    {
        List<Type> serviceTypes = [];
        foreach (var assembly in assemblies)
        {
            serviceTypes.AddRange(
                assembly.GetTypes()
                    .Where(type =>
                        !type.IsInterface
                        && type.FullName.SuffixExists(componentTypeNames)));
        }

        return serviceTypes.ToArray();
    }

    /// <summary>
    /// Only interfaces are excluded, so abstract classes and serviceType itself, when it is a
    /// class, are included.
    /// </summary>
    private static Type[] FindAllNonMethodServices(Assembly[] assemblies, Type serviceType)
    {
        List<Type> serviceTypes = [];
        foreach (var assembly in assemblies)
        {
            serviceTypes.AddRange(
                assembly.GetTypes()
                    .Where(type =>
                        !type.IsInterface
                        && serviceType.IsAssignableFrom(type)));
        }

        return serviceTypes.ToArray();
    }

    #endregion
}
