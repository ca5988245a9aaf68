using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Faces
{
    /// <summary>
    /// Represents an identifier pointing at a face that belongs to an <see cref="IWithFacesShape"/> instance.
    /// </summary>
    [DataContract]
    [KnownType( "GetKnownType" )]
    public sealed class FaceIdentifier : IReferenceableIdentifier, IWritable, IKnownObject, IReadable, IEquatable<FaceIdentifier>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the owner identifier.
        /// </summary>
        /// <value>
        /// The owner identifier.
        /// </value>
        [DataMember]
        public Guid OwnerIdentifier
        {
            get
            {
                return ownerIdentifier;
            }
            set
            {
                if ( ownerIdentifier == value )
                {
                    return;
                }

                ownerIdentifier = value;
            }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember]
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                if ( id == value )
                {
                    return;
                }

                id = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [back side].
        /// </summary>
        /// <value>
        /// <c>true</c> if [back side]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool BackSide
        {
            get
            {
                return backSide;
            }
            set
            {
                if ( backSide == value )
                {
                    return;
                }

                backSide = value;
            }
        }

        /// <summary>
        /// Left out of data-contract output while false, so contracts written without it read back
        /// as unreversed.
        /// </summary>
        [DataMember( EmitDefaultValue = false )]
        public bool IsReversed
        {
            get
            {
                return isReversed;
            }
            set
            {
                if ( isReversed == value )
                {
                    return;
                }

                isReversed = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceIdentifier"/> class.
        /// </summary>
        public FaceIdentifier()
        {
            ownerIdentifier = Guid.Empty;
            // -1 marks an identifier that points at no face yet, paired with an empty owner.
            id = -1;
            backSide = false;
            isReversed = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceIdentifier"/> class.
        /// </summary>
        /// <param name="inShape">[in] The in shape.</param>
        /// <param name="inFace">[in] The in face.</param>
        /// <param name="inBackSide">[in] if set to <c>true</c> [in back side].</param>
        /// <param name="inIsReversed">[in] if set to <c>true</c> [in is reversed].</param>
        public FaceIdentifier( IWithFacesShape inShape, IFace inFace, bool inBackSide, bool inIsReversed )
        {
            ownerIdentifier = inShape.Identifier;
            // Id is whatever IndexOfFace reports; if the face is not on the shape this is
            // presumably -1, the same value the default constructor uses, and GetFace will later
            // be asked for it.
            id = inShape.IndexOfFace( inFace );
            backSide = inBackSide;
            isReversed = inIsReversed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceIdentifier"/> class.
        /// </summary>
        /// <param name="inReader">[in] The in reader.</param>
        private FaceIdentifier( IReader inReader )
        {
            ownerIdentifier = inReader.ReadGuid( "OwnerIdentifier" );
            id = inReader.ReadInt( "Id" );

            // Files written before format 1.0.11 have no "BackSide" entry, so nothing is read for
            // it and the flag defaults to front side. Reading it anyway would consume or miss the
            // next value in an older file.
            if ( inReader.FileVersion.IsBefore( 1, 0, 11 ) == true )
            {
                backSide = false;
            }
            else
            {
                backSide = inReader.ReadBool( "BackSide" );
            }

            // "IsReversed" only exists from format 1.0.38 onward; older files leave the face
            // unreversed. The order of reads must stay OwnerIdentifier, Id, BackSide, IsReversed
            // to match Write.
            if ( inReader.FileVersion.IsBefore( 1, 0, 38 ) == true )
            {
                isReversed = false;
            }
            else
            {
                isReversed = inReader.ReadBool( "IsReversed" );
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceIdentifier"/> class.
        /// </summary>
        /// <param name="inFaceIdentifier">The in face identifier.</param>
        public FaceIdentifier( FaceIdentifier inFaceIdentifier )
        {
            ownerIdentifier = inFaceIdentifier.ownerIdentifier;
            id = inFaceIdentifier.id;
            backSide = inFaceIdentifier.backSide;
            isReversed = inFaceIdentifier.isReversed;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Only owner and index are shown; two identifiers differing in side or orientation
            // print the same.
            return string.Format( "{0}=[{1}][{2}]", "FaceIdentifier", ownerIdentifier, id );
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals( object obj )
        {
            return Equals( obj as FaceIdentifier );
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash is built from the same fields that Equals compares.
            return HashCode.Combine( ownerIdentifier, id, backSide, isReversed );
        }

        public static FaceIdentifier Create( IFace inFace )
        {
            IWithFacesShape owner;
            // Returns null when no shape holding this face can be found; callers must check for
            // it.
            if ( inFace.TryGetOwner( s => s.IndexOfFace( inFace ) != -1, out owner ) == false )
            {
                return null;
            }

            IWithFacesShape originalOwner;
            // When the face's owner itself has an owner that also contains this face, the
            // identifier is bound to that outer shape, so it resolves through the outermost shape
            // found rather than an intermediate one.
            if ( owner.TryGetOwner( s => s.IndexOfFace( inFace ) != -1, out originalOwner ) == true )
            {
                // Identifiers built here always start on the front side and unreversed.
                return new FaceIdentifier( originalOwner, inFace, false, false );
            }

            return new FaceIdentifier( owner, inFace, false, false );
        }

        /// <summary>
        /// Tries the get by identifier.
        /// </summary>
        /// <param name="inDocument">The <see cref="IDocument"/> containing the IReferenceable instance.</param>
        /// <param name="outReferenceable">[out] The IReferenceable instance corresponding to this reference.</param>
        /// <returns><c>True</c> if the IReferenceable instance was found.</returns>
        public bool TryGetByIdentifier( IDocument inDocument, out IReferenceable outReferenceable )
        {
            IWithFacesShape owner;
            if ( inDocument.TryGetByIdentifier( OwnerIdentifier, out owner ) == true )
            {
                // Succeeds only if GetFace yields a face for this index, as TryCreateReference
                // does.
                outReferenceable = owner.GetFace( id );
                return outReferenceable != null;
            }

            outReferenceable = null;
            return false;
        }

        /// <summary>
        /// Tries the create reference.
        /// </summary>
        /// <param name="inDocument">[in] The in document.</param>
        /// <param name="outReference">[out] The out reference.</param>
        /// <returns><c>True</c> if reference is found.</returns>
        public bool TryCreateReference( IDocument inDocument, out IReference outReference )
        {
            outReference = null;

            IWithFacesShape owner;
            if ( inDocument.TryGetByIdentifier( ownerIdentifier, out owner ) == false )
            {
                return false;
            }

            // A stale index, after faces were removed or renumbered, leaves face null and the
            // reference is not created.
            IFace face = owner.GetFace( id );
            if ( face == null )
            {
                return false;
            }

            // The side and orientation flags are carried into the reference; they play no part in
            // finding the face.
            outReference = new FaceReference( owner, face, backSide, isReversed );
            return true;
        }

        /// <summary>
        /// Tries the create reference.
        /// </summary>
        /// <typeparam name="TReference">The type of the reference.</typeparam>
        /// <param name="inDocument">[in] The in document.</param>
        /// <param name="outReference">[out] The out reference.</param>
        /// <returns><c>True</c> if reference is found.</returns>
        public bool TryCreateReference<TReference>( IDocument inDocument, out TReference outReference )
            where TReference : class, IReference
        {
            IReference iReference;
            // Fails also when a reference is created but is not of the requested type, so false
            // does not always mean the face is missing.
            outReference = ( TryCreateReference( inDocument, out iReference ) == true ) ? iReference as TReference : null;
            return outReference != null;
        }

        /// <summary>
        /// Gets the type of the known.
        /// </summary>
        /// <returns></returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Lists every type the known-object factory holds so data-contract serialization can
            // handle any of them; it needs ApplicationContext.Current to be set when serialization
            // starts.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets this instance's type identifier.
        /// </summary>
        /// <returns>The type identifier.</returns>
        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the instanciate known object delegate for this type.
        /// </summary>
        /// <returns>The InstanciateKnownObjectDelegate for this type.</returns>
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new FaceIdentifier();
        }

        /// <summary>
        /// Gets the instanciate with reader delegate for this type.
        /// </summary>
        /// <returns>The InstanciateKnownObjectWithReaderDelegate for this type.</returns>
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return ( reader ) => new FaceIdentifier( reader );
        }

        /// <summary>
        /// Gets this instance's known types.
        /// </summary>
        /// <returns>The known types.</returns>
        public Type[] GetKnownTypes()
        {
            return new Type[]
            {
                typeof( FaceIdentifier )
            };
        }

        #endregion

        #region IEquatable Methods

        /// <summary>
        /// Determines whether the specified <see cref="FaceIdentifier" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="FaceIdentifier" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="FaceIdentifier" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals( FaceIdentifier other )
        {
            if ( other == null )
            {
                return false;
            }
            if ( ownerIdentifier != other.ownerIdentifier )
            {
                return false;
            }
            if ( id != other.id )
            {
                return false;
            }
            if ( backSide != other.backSide )
            {
                return false;
            }
            if ( isReversed != other.isReversed )
            {
                return false;
            }

            return true;
        }

        #endregion

        #region ICloneable members

        /// <summary>
        /// Clone the object.
        /// </summary>
        /// <returns>New instance of the cloned object.</returns>
        public object Clone()
        {
            // Copies all four fields; the result is equal to the source under Equals.
            return new FaceIdentifier( this );
        }

        #endregion

        #region IWritable Members

        /// <summary>
        /// Writes the object to a file.
        /// </summary>
        /// <param name="inWriter">[in] The writer used to write the file.</param>
        /// <returns>
        /// The number of bytes written.
        /// </returns>
        public long Write( IWriter inWriter )
        {
            long result = 0;

            // Write always emits all four fields in the order the read paths expect, so a file
            // written now carries both flags regardless of the version it was read from.
            result += inWriter.WriteGuid( "OwnerIdentifier", ref ownerIdentifier );
            result += inWriter.WriteInt( "Id", id );
            result += inWriter.WriteBool( "BackSide", backSide );
            result += inWriter.WriteBool( "IsReversed", isReversed );

            return result;
        }

        #endregion

        #region IReadable Members

        /// <summary>
        /// Reads the object from a file.
        /// </summary>
        /// <param name="inReader">[in] The reader used to read the file.</param>
        public void Read( IReader inReader )
        {
            ownerIdentifier = inReader.ReadGuid( "OwnerIdentifier" );
            id = inReader.ReadInt( "Id" );

            // Same version gates as the reader constructor; the two read paths must stay in step
            // or files will load differently depending on which one the serializer picks.
            if ( inReader.FileVersion.IsBefore( 1, 0, 11 ) == true )
            {
                backSide = false;
            }
            else
            {
                backSide = inReader.ReadBool( "BackSide" );
            }

            if ( inReader.FileVersion.IsBefore( 1, 0, 38 ) == true )
            {
                isReversed = false;
            }
            else
            {
                isReversed = inReader.ReadBool( "IsReversed" );
            }
        }

        /// <summary>
        /// Called after all objects were read. This allows to resolve references.
        /// </summary>
        /// <param name="inReader">[in] The reader used to read the file.</param>
        public void AfterRead( IReader inReader )
        {
        }

        #endregion

        #region Fields

        private Guid ownerIdentifier;
        private int id;
        private bool backSide;
        private bool isReversed;

        /// <summary>
        /// The type identifier
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid( "EB06F957-844B-48A9-8815-043985D43EC3" );

        #endregion
    }
}
