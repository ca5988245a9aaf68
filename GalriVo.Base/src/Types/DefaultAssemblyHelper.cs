/*
 * Supplies the assembly list for IAssemblyHelper. The list is fetched once through the overridable
 * GetAssemblies and kept in the protected field. This base version of GetAssemblies throws, so a
 * subclass must either override it or preset the field before the first Assemblies read.
 */
using System;
using System.Reflection;
using GalriVo.Core.Helpers;

namespace GalriVo.Base.Types
{
    public class DefaultAssemblyHelper : IAssemblyHelper
    {
        protected System.Reflection.Assembly[] assemblies;
        public DefaultAssemblyHelper()
        {
            this.assemblies = null;
        
        }
        public Assembly[] Assemblies
        {
            get
            {
                if(this.assemblies == null )
                {
                    this.assemblies = this.GetAssemblies();
                }
                return this.assemblies;
            }
        }

        protected virtual Assembly[] GetAssemblies()
        {
            throw new NotImplementedException("You must create class whish inherit from DefaultAssemblyHelper and override GetAssemblies");
        }
    }
    
}
