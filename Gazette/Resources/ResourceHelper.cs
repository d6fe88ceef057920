using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Gazette.Resources
{
    public class ResourceHelper
    {
        public ResourceManager Manager { get; }

        public CultureInfo Culture { get; }

        /// <summary>
        /// The base name is the type's full name, matching resources embedded under that type's
        /// name in its assembly.
        /// </summary>
        public ResourceHelper(Type type, CultureInfo culture = null) : this(type.FullName, type.Assembly, culture)
        {
        }

        public ResourceHelper(string baseName, Assembly assembly, CultureInfo culture = null)
        {
            Manager = new ResourceManager(baseName, assembly);
            // A null culture makes ResourceManager use the current UI culture at the moment of
            // each lookup.
            Culture = culture;
        }

        /// <summary>
        /// Gets the resource string which corresponds to the resource key of the
        /// given member.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <returns>
        /// The resource string that is associated with the given name, taking the
        /// given culture into account. If no culture is explicitly given, the
        /// current thread's culture is used.
        /// </returns>
        public string GetString([CallerMemberName] string name = null)
        {
            // When called from a property getter without an argument, the property name becomes
            // the resource key. A missing key returns null.
            return Manager.GetString(name, Culture);
        }
    }
}
