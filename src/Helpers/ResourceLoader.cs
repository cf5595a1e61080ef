using System.IO;
using System.Linq;
using System.Reflection;

namespace Brinebex.CoopApp.Helpers
{
    public static class ResourceLoader
    {
        /// <summary>
        /// The text of a resource embedded in this assembly, found by the end of its name.
        /// </summary>
        public static string GetEmbeddedResourceString(string Nombre)
        {
            Assembly Ensamblado = typeof(ResourceLoader).GetTypeInfo().Assembly;
            string Recurso = Ensamblado.GetManifestResourceNames().First(N => N.EndsWith(Nombre));

            using (StreamReader Lector = new StreamReader(Ensamblado.GetManifestResourceStream(Recurso)))
            {
                return Lector.ReadToEnd();
            }
        }
    }
}
