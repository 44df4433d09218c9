/*
 * Registers AutoMapper maps by scanning this assembly for types that implement IMapFrom<T> and
 * letting each one add its maps to a single MappingProfile.
 */
using AutoMapper;
using System.Reflection;

namespace Jalleria
{
    public interface IMapFrom<T>
    {
        /// <summary>
        /// By default, maps T to the implementing type and back; a class can declare its own public
        /// Mapping to replace this.
        /// </summary>
        void Mapping(Profile profile) =>
            profile.CreateMap(typeof(T), GetType()).ReverseMap();
    }

    public class MappingProfile : Profile
    {
        public MappingProfile()
        {
            ApplyMappingsFromAssembly(Assembly.GetExecutingAssembly());
        }

        protected void ApplyMappingsFromAssembly(Assembly assembly)
        {
            if(assembly.IsDynamic)
            {
                return;
            }

            var types = assembly.GetTypes()
                .Where(t => t.GetInterfaces().Any(i =>
                    i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMapFrom<>)))
                .ToList();

            foreach (var type in types)
            {
                // Each matching type needs a parameterless constructor.
                var instance = Activator.CreateInstance(type);

                // Type.GetMethod does not see the interface's default body, so it finds only a
                // Mapping the class itself exposes; otherwise the interface's method is invoked on
                // the instance.
                var methodInfo = type.GetMethod("Mapping");

                if (methodInfo != null)
                {
                    methodInfo.Invoke(instance, new object[] { this });
                }
                else
                {
                    var interfaces = type.GetInterfaces().Where(x => x.Name == "IMapFrom`1");

                    foreach (var @interface in interfaces)
                    {
                        methodInfo = @interface.GetMethod("Mapping");
                        methodInfo?.Invoke(instance, new object[] { this });
                    }
                }
            }
        }
    }
}
