/*
 * Names an image resource and the assembly embedding it, and opens .ico or .png variants chosen by
 * the current application theme colour. Resource names are rebuilt from ApplicationContext.Current
 * on every access, so results follow theme changes; equality and hashing rest on the image name
 * and assembly.
 */
using System;
using System.IO;
using System.Reflection;
using GalriVo.Base.Context;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.All)]
    public class ResourceAttribute : Attribute, IEquatable<ResourceAttribute>
    {
        /// <summary>
        /// Read on every use, so ApplicationContext.Current must be available whenever a resource
        /// name, GetIco, GetPng or Equals is used.
        /// </summary>
        public string IconsColor => ApplicationContext.Current.GetApplicationThemeIconColorString();

        public string ImageResourceName { get; private set; }

        /// <summary>
        /// E.g. ImageResourceName "Icons.Save" with IconsColor "Dark" gives "Icons.Save.Dark.ico";
        /// a null name gives ".Dark.ico".
        /// </summary>
        public string IcoResourceName => this.ImageResourceName + "." + IconsColor + ".ico";

        public string PngResourceName => this.ImageResourceName + "." + IconsColor + ".png";

        public Assembly ResourceAssembly { get; private set; }

        /// <summary>
        /// Returns null without an assembly, as after the parameterless constructor; otherwise
        /// whatever GetManifestResourceStream finds for the themed name, which is null when no such
        /// resource exists.
        /// </summary>
        public Stream GetIco()
        {
            return this.ResourceAssembly != null &&
                   !string.IsNullOrEmpty(this.IcoResourceName)
                ? this.ResourceAssembly.GetManifestResourceStream(
                    this.IcoResourceName)
                : null;
        }

        public Stream GetPng()
        {
            return this.ResourceAssembly != null &&
                   !string.IsNullOrEmpty(this.PngResourceName)
                ? this.ResourceAssembly.GetManifestResourceStream(
                    this.PngResourceName)
                : null;
        }

        #region Constructors

        public ResourceAttribute()
        {
            this.ImageResourceName = null;
            this.ResourceAssembly = null;
        }

        /// <summary>
        /// Takes the assembly from the type's TypeInfo, so any type defined in the resource-holding
        /// assembly works.
        /// </summary>
        public ResourceAttribute(string inImageResourceName, Type inResourceAssemblyType)
        {
            this.ImageResourceName = inImageResourceName;
            this.ResourceAssembly = inResourceAssemblyType.GetTypeInfo().Assembly;
        }

        public ResourceAttribute(string inImageResourceName, Assembly inResourceAssembly)
        {
            this.ImageResourceName = inImageResourceName;
            this.ResourceAssembly = inResourceAssembly;
        }

        #endregion

        #region Equals

        public override bool Equals(object obj)
        {
            if (!(obj is ResourceAttribute other))
                return false;

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Based on the image name and assembly, which Equals compares.
            unchecked
            {
                // Null and empty image names hash alike, matching Equals, where both produce the
                // same themed names.
                int hash = StringComparer.CurrentCulture.GetHashCode(this.ImageResourceName ?? string.Empty);
                return (hash * 397) ^ (this.ResourceAssembly != null ? this.ResourceAssembly.GetHashCode() : 0);
            }
        }

        public bool Equals(ResourceAttribute other)
        {
            if (ReferenceEquals(other, null))
                return false;

            // Comparing the derived names compares the image names, since both sides get the same
            // IconsColor at call time.
            if (!string.Equals(this.IcoResourceName, other.IcoResourceName, StringComparison.CurrentCulture))
                return false;
            
            if (!string.Equals(this.PngResourceName, other.PngResourceName, StringComparison.CurrentCulture))
                return false;
            
            // The two-argument call is the static object.Equals, which is true when both
            // assemblies are null.
            if (!Equals(this.ResourceAssembly, other.ResourceAssembly))
                return false;

            return true;
        }

        #endregion
    }
}
