// STAND-IN: the container's class registry. There is no COM here: a class is found by its
// [ProgId] or its full name over the program's assemblies (the folder of this assembly).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace HostStandIn
{
    public static class ProgIds
    {
        private static List<Assembly> assemblies;

        private static IEnumerable<Assembly> Assemblies()
        {
            if (assemblies == null)
            {
                string dir = Path.GetDirectoryName(typeof(ProgIds).Assembly.Location);
                foreach (string f in Directory.GetFiles(dir, "*.dll").Concat(Directory.GetFiles(dir, "*.exe")))
                {
                    try { Assembly.LoadFrom(f); } catch { }
                }
                assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
            }
            return assemblies;
        }

        private static Type[] TypesOf(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            catch { return new Type[0]; }
        }

        public static Type Find(string progIdOrName)
        {
            foreach (Assembly a in Assemblies())
                foreach (Type t in TypesOf(a))
                {
                    if (!t.IsClass || t.IsAbstract) continue;
                    var p = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute), false);
                    if ((p != null && string.Equals(p.Value, progIdOrName, StringComparison.OrdinalIgnoreCase)) || t.FullName == progIdOrName)
                        return t;
                }
            return null;
        }

        /// <summary>A new instance of the class whose GUID is clsid, or null.</summary>
        public static object Create(Guid clsid)
        {
            Type t = Assemblies().SelectMany(TypesOf).FirstOrDefault(x => clsid != Guid.Empty && x.IsClass && !x.IsAbstract && x.GUID == clsid);
            return t == null ? null : Activator.CreateInstance(t);
        }

        /// <summary>A new instance of the class, or null when no class has that ProgId or name.</summary>
        public static object Create(string progIdOrName)
        {
            Type t = Find(progIdOrName);
            return t == null ? null : Activator.CreateInstance(t);
        }
    }
}
