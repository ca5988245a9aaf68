/*
 * Plugs into data contract serialization so that each object is written under the contract name of
 * the type that the application's ObjectTypeResolver maps it to. Reading is left to the built-in
 * known-type resolver. On write, a mapped type gets its own name and a namespace made from the
 * data contract prefix plus its CLR namespace.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using GalriVo.Base.Context;

namespace GalriVo.Base.Types
{
    /// <summary>
    /// ObjectTypeDataContractResolver.
    /// </summary>
    public sealed class ObjectTypeDataContractResolver : DataContractResolver
    {


        /// <summary>
        /// InResolveName.
        /// </summary>
        /// <param name="typeName">InTypeName.</param>
        /// <param name="typeNamespace">InTypeNameSpace.</param>
        /// <param name="declaredType">InDeclaredType.</param>
        /// <param name="knownTypeResolver">InKnownTypeResolver.</param>
        /// <returns>
        /// CLRType.
        /// </returns>
        public override System.Type ResolveName(string typeName, string typeNamespace, System.Type declaredType, DataContractResolver knownTypeResolver)
        {
            // Null is passed as the next resolver, so resolution stops at the known-type resolver.
            return knownTypeResolver.ResolveName(typeName, typeNamespace, declaredType, null);
        }

        /// <summary>
        /// InTryResolveType.
        /// </summary>
        /// <param name="type">InType.</param>
        /// <param name="declaredType">InDeclaredType.</param>
        /// <param name="knownTypeResolver">InKnownTypeResolver.</param>
        /// <param name="typeName">OutTypeName.</param>
        /// <param name="typeNamespace">OutTypeNameSpace.</param>
        /// <returns>
        /// Bool.
        /// </returns>
        public override bool TryResolveType(System.Type type, System.Type declaredType, DataContractResolver knownTypeResolver, out XmlDictionaryString typeName, out XmlDictionaryString typeNamespace)
        {

            Type iType = ApplicationContext.Current.ObjectTypeResolver.GetObjectType(type);
            // When the resolver maps a type to itself, as DefaultObjectTypeResolver does, the
            // default naming is used unchanged.
            if (iType == type)
            {
                return knownTypeResolver.TryResolveType(type, declaredType, null, out typeName, out typeNamespace);
            }
            

            // The two-entry dictionary holds the name at id 0 and the namespace at id 1. A mapped
            // type Foo in namespace A.B is written with name Foo under the prefix followed by A.B.
            XmlDictionary dictionary = new XmlDictionary(2);
            typeName = new System.Xml.XmlDictionaryString(dictionary, iType.Name, 0);
            typeNamespace = new System.Xml.XmlDictionaryString(dictionary, "http://schemas.datacontract.org" + @"/2004/07/" + iType.Namespace, 1);
            return true;
        }
    }
}
