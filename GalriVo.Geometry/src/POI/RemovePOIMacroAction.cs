/*
 * Records one POI removal in a macro so that it can be stored, copied and replayed. The base class
 * keeps the identifier of the removed POI. This class adds a fixed type identifier, factory
 * delegates that rebuild an instance either empty or from a reader, and copy constructors used by
 * Clone and Copy.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Editables;
using GalriVo.Base.Context;
using GalriVo.Base.Attributes;

using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.POI
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class RemovePOIMacroAction : SceneObjectIdentifierMacroAction<IPOI>, IEquatable<RemovePOIMacroAction>
    {
        /// <summary>
        /// This is a fixed value for the class, returned by GetTypeIdentifier for every instance.
        /// It is distinct from the per-object identifier held by the base.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("F18E9B62-D4E4-4DB4-89A0-2120A94AFE79");

        public RemovePOIMacroAction()
        {
        }

        public RemovePOIMacroAction(IPOI inSceneObject) : base(inSceneObject)
        {
        }

        /// <summary>
        /// This constructor is private and is reached through
        /// GetInstanciateWithReaderKnownObjectDelegate. The base reads the stored fields.
        /// </summary>
        private RemovePOIMacroAction(IReader inReader) : base(inReader)
        {
        }

        public RemovePOIMacroAction(RemovePOIMacroAction inRemovePOIMacroAction) : this(inRemovePOIMacroAction, null)
        {
        }

        public RemovePOIMacroAction(RemovePOIMacroAction inRemovePOIMacroAction, CopyingInfos inInfos) : base(inRemovePOIMacroAction, inInfos)
        {
        }

        public override String ToString()
        {
            return "RemovePOIMacroAction";
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as RemovePOIMacroAction);
        }

        public override Int32 GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// A null argument yields false. Otherwise the base comparison decides, because this class
        /// adds no fields of its own.
        /// </summary>
        public Boolean Equals(RemovePOIMacroAction other)
        {
            if (other == null)
            {
                return false;
            }
            return base.Equals(other);
        }

        public override Guid GetTypeIdentifier() { return TypeIdentifier; }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new RemovePOIMacroAction();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => new RemovePOIMacroAction(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(RemovePOIMacroAction) };
        }

        /// <summary>
        /// Clone goes through the copy constructor with null copying infos, which is the same path
        /// as Copy(null).
        /// </summary>
        public override Object Clone()
        {
            return new RemovePOIMacroAction(this);
        }

        public override Object Copy(CopyingInfos inInfos)
        {
            return new RemovePOIMacroAction(this, inInfos);
        }
    }
}
