/*
 * Classifies a component by role: a type implementing an interface named IServiceComponent,
 * directly or through another interface, gets the role its simple name ends with, and null or
 * non-contract types count as Client.
 */
using tormeTro.Host.Common.Enums.System;

namespace tormeTro.Host.Common.Extensions;

public static class ServiceComponentExtensions
{
    public static ComponentType GetComponentType(this Factory.Base.ServiceBase serviceComponent)
    {
        if (serviceComponent == null)
        {
            return ComponentType.Client;
        }

        return GetComponentType(serviceComponent.GetType());
    }

    public static ComponentType GetComponentType(this Type component)
    {
        if ((component == null) || !component.ContainsServiceContract())
        {
            return ComponentType.Client;
        }

        // Case is ignored, so ordermanager yields Manager; a name ending in no role yields
        // default(ComponentType), which is Client.
        return Constants.ComponentTypes.FirstOrDefault(
            type => component.Name.EndsWith(type.ToString(), StringComparison.OrdinalIgnoreCase));
    }

    public static bool ContainsServiceContract(this Type component) =>
        component != null && component.GetInterfaces().IsServiceContractInterface();

    private static bool IsServiceContractInterface(this IEnumerable<Type> types) =>
        types != null && types.Any(
            type =>
                IsServiceContract(type) //If it is of interface type
                || type.GetInterfaces().Any(i => IsServiceContract(i)) //If it implements of interface type
        );

    /// <summary>
    /// Only the name is compared, so any interface called IServiceComponent in any namespace
    /// qualifies.
    /// </summary>
    private static bool IsServiceContract(this Type? type) =>
        type is not null && type.Name.Equals(Constants.ServiceContractInterfaceName, StringComparison.OrdinalIgnoreCase);
}
