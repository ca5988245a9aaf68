/*
 * Records a step that recolours one face of a shape. It stores the face index and the colour, and
 * its base class keeps only the target shape's identifier, not the shape. An instance can be built
 * directly, cloned or copied, or rebuilt from an IReader through the delegate from
 * GetInstanciateWithReaderKnownObjectDelegate. WriteRaw and ReadRaw handle the base fields first
 * and then the index and colour. Equality compares index and colour, then leaves the identifier
 * check to the base class.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Macros
{
    [DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    public sealed class ChangeFaceColorMacroAction : SceneObjectIdentifierMacroAction<IWithFacesShape>, System.IEquatable<ChangeFaceColorMacroAction>
    {
        /// <summary>
        /// Returned by GetTypeIdentifier, so every instance of this class reports the same Guid.
        /// </summary>
        private static readonly System.Guid TypeIdentifier = new System.Guid("911B34DA-762D-4082-83D8-167F02A087E6");

        /// <summary>
        /// Stays -1 until it is set by the three-argument constructor, the Indix setter, a copy or
        /// a read.
        /// </summary>
        private int indix;
        private Color color;

        [DataMember]
        public int Indix
        {
            get { return indix; }
            set { indix = value; }
        }

        [DataMember]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public ChangeFaceColorMacroAction() : base()
        {
            // These defaults last until Indix and Color are assigned, for example by data contract
            // deserialization or by ReadRaw.
            indix = -1;
            color = null;
        }

        public ChangeFaceColorMacroAction(int inFaceIndix, Color inColor, IWithFacesShape inSceneObject) : base(inSceneObject)
        {
            indix = inFaceIndix;
            color = inColor;
        }

        /// <summary>
        /// Private, and reached through the delegate from
        /// GetInstanciateWithReaderKnownObjectDelegate. The base constructor reads the base fields
        /// first, then "Indix" and "Color" are read in the order WriteRaw writes them.
        /// </summary>
        private ChangeFaceColorMacroAction(IReader inReader) : base(inReader)
        {
            indix = inReader.ReadInt("Indix");
            color = inReader.ReadReadable<Color>("Color");
        }

        public ChangeFaceColorMacroAction(ChangeFaceColorMacroAction inChangeFaceColorMacroAction) : this(inChangeFaceColorMacroAction, null)
        {
        }

        /// <summary>
        /// Only the reference to the colour is copied, so the original and the copy share one Color
        /// instance.
        /// </summary>
        public ChangeFaceColorMacroAction(ChangeFaceColorMacroAction inChangeFaceColorMacroAction, CopyingInfos inInfos) : base(inChangeFaceColorMacroAction, inInfos)
        {
            indix = inChangeFaceColorMacroAction.indix;
            color = inChangeFaceColorMacroAction.color;
        }

        public override string ToString()
        {
            return "ChangeFaceColorMacroAction";
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ChangeFaceColorMacroAction);
        }

        public override int GetHashCode()
        {
            // Uses the base hash of the identifier, which Equals also compares, so equal steps
            // hash alike.
            return base.GetHashCode();
        }

        [Preserve]
        private static IEnumerable<System.Type> GetKnownType()
        {
            // Lets the KnownType attribute use every type in the current application's
            // known-object factory, so the data contract serializer can accept derived runtime
            // types of members such as Color.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(ChangeFaceColorMacroAction other)
        {
            if (other == null)
            {
                return false;
            }

            // The index is checked first. The colour goes through object.Equals, so two null
            // colours count as equal. The base identifier check runs last.
            if (indix != other.indix)
            {
                return false;
            }
            if (!object.Equals(color, other.color))
            {
                return false;
            }

            return base.Equals(other);
        }

        public override System.Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Gives an instance with index -1 and a null colour, for callers that fill in its
            // fields afterwards.
            return () => new ChangeFaceColorMacroAction();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => new ChangeFaceColorMacroAction(reader);
        }
        public override System.Type[] GetKnownTypes()
        {
            return new System.Type[]
            {
                typeof (ChangeFaceColorMacroAction)
            };
        }

        public override object Clone()
        {
            return new ChangeFaceColorMacroAction(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new ChangeFaceColorMacroAction(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long writtenSize = 0;

            // Base fields come first, then Indix and Color, the same order that ReadRaw and the
            // reader constructor use. The result is the sum of the sizes each write reports.
            writtenSize += base.WriteRaw(inWriter);
            writtenSize += inWriter.WriteInt("Indix", indix);
            writtenSize += inWriter.WriteWritable<Color>("Color", color);

            return writtenSize;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            indix = inReader.ReadInt("Indix");
            // Overwrites the fields of an existing instance, as the private reader constructor
            // does for a new one.
            color = inReader.ReadReadable<Color>("Color");
        }
    }
}
