// Stand-in for the PluginManager library, which is not available here: PluginLoader finds
// plug-ins in the assemblies (*.dll, *.exe) of the program's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PluginManager
{
    public class PluginLoader
    {
        /// <summary>
        /// One instance of every public, non-abstract class with a public parameterless constructor
        /// that implements or derives from pluginType. Types and assemblies that fail to load are
        /// skipped.
        /// </summary>
        public List<T> GetPluginList<T>(Type pluginType)
        {
            List<T> plugins = new List<T>();
            HashSet<Type> found = new HashSet<Type>();

            foreach (Assembly assembly in GetFolderAssemblies())
            {
                foreach (Type type in GetLoadableTypes(assembly))
                {
                    try
                    {
                        if (type.IsClass && type.IsVisible && !type.IsAbstract && pluginType.IsAssignableFrom(type)
                            && type.GetConstructor(Type.EmptyTypes) != null && found.Add(type))
                        {
                            plugins.Add((T)Activator.CreateInstance(type));
                        }
                    }
                    catch (Exception)
                    {
                        // a type whose members or constructor cannot be loaded is no plug-in here
                    }
                }
            }

            return plugins;
        }

        /// <summary>
        /// The assemblies of the program's folder in file-name order; an assembly already loaded in
        /// the AppDomain is used as it is, so plug-ins share one copy of the contract assemblies.
        /// </summary>
        private static List<Assembly> GetFolderAssemblies()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            Dictionary<string, Assembly> loaded = new Dictionary<string, Assembly>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                loaded[assembly.FullName] = assembly;
            }

            List<Assembly> assemblies = new List<Assembly>();
            IEnumerable<string> files = Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe"))
                .OrderBy(f => Path.GetFileName(f), StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                try
                {
                    string name = AssemblyName.GetAssemblyName(file).FullName;
                    Assembly assembly;
                    if (!loaded.TryGetValue(name, out assembly))
                    {
                        assembly = Assembly.LoadFrom(file);
                        loaded[name] = assembly;
                    }
                    if (!assemblies.Contains(assembly))
                    {
                        assemblies.Add(assembly);
                    }
                }
                catch (Exception)
                {
                    // not a .NET assembly, or one that cannot be loaded
                }
            }

            return assemblies;
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
            catch (Exception)
            {
                return new Type[0];
            }
        }
    }
}
