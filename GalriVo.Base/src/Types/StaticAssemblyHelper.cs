/*
 * Assembly helper whose list is fixed at construction: either the assembly holding this class or a
 * given array. GetAssemblies rejects a null or empty list with InvalidOperationException on the
 * first Assemblies read.
 */
using System;
using System.Reflection;

namespace GalriVo.Base.Types
{
    public class StaticAssemblyHelper : DefaultAssemblyHelper
    {
        public StaticAssemblyHelper()
            : base()
        {
            this.assemblies = new Assembly[] { typeof(StaticAssemblyHelper).GetTypeInfo().Assembly };
        }

        public StaticAssemblyHelper(System.Reflection.Assembly[] inAssemblies)
            : base()
        {
            this.assemblies = inAssemblies;
        }


        protected override Assembly[] GetAssemblies()
        {
            if (this.assemblies == null || this.assemblies.Length == 0)
            {
                throw new InvalidOperationException("Array of assembly in StaticAssemblyHelper can not be null or empty.");
            }
            return this.assemblies;
        }
    }
}
