// Small working replacement for the helper library LoadSharedAssemblies, which cannot be had here.
using System;
using System.IO;
using System.Reflection;

namespace LoadSharedAssemblies
{
    public static class LoadSharedDlls
    {
        /// <summary>Resolves the assemblies that domain cannot find from the folder of assembly.</summary>
        public static void Patch(AppDomain domain, Assembly assembly)
        {
            var folder = Path.GetDirectoryName(assembly.Location);
            domain.AssemblyResolve += (sender, args) =>
            {
                var file = Path.Combine(folder, new AssemblyName(args.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
        }
    }
}
