using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.ArFeatures
{
	/// <summary>
	/// Classe représentant un élément de reconnaissance terrain de type surface carroyée.
	/// </summary>
	[DebuggerDisplay("ArMesh '{UserName}'")]
	[KnownType("GetKnownType")]
	[DataContract]
	public sealed class ArMesh : RenderingHybridShape, IArMesh, IEquatable<ArMesh>
	{
		#region Fields

		/// <summary>
		/// Couleur par défaut utilisée à la construction des instances.<br/>
		/// Gris (75, 75, 75), opacité 30%.
		/// </summary>
		public static readonly Color DefaultColor = new( 75, 75, 75, 75 );

		/// <summary>
		/// Changing the mesh identifier is reported as an information-only change, so it is not
		/// treated as a change to geometry.
		/// </summary>
		private const PropertyModifications MeshIdentifierPM = PropertyModifications.InformationsOnly;
		private string meshIdentifier;

		/// <summary>
		/// Identifiant de type utilisé pour les opérations de RW.
		/// </summary>
		private static readonly Guid TypeIdentifier = new( "26EB50BC-81EE-4391-BDD6-78B3581E6AAA" );

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new element of ArMesh + its ArMeshFaceList.
		/// </summary>
		public ArMesh()
		{
			//couleur du polystring
			SetColorRaw( DefaultColor );
		}

		/// <summary>
		/// Constructeur de surface carroyée pour la lecture des instances sauvegardées.
		/// </summary>
		/// <param name="inReader">Lecteur.</param>
		private ArMesh( IReader inReader ) : base( inReader )
		{
			//identifier
			meshIdentifier = inReader.ReadString( nameof( MeshIdentifier ) );
		}

		/// <summary>
		/// Initializes a new element of ArMesh by copy of a other element.
		/// </summary>
		/// <param name="inArMesh">Element de ArMesh à copier.</param>
		public ArMesh( ArMesh inArMesh ) : this( inArMesh, null )
		{ }

		/// <summary>
		/// Initializes a new element of ArMesh by copy of a other element.
		/// </summary>
		/// <param name="inArMesh">Element de ArMesh à copier.</param>
		/// <param name="inInfos">Informations sur le mode et l'environnement de copie (facultatif).</param>
		public ArMesh( ArMesh inArMesh, CopyingInfos inInfos ) : base( inArMesh, inInfos )
		{
			// The identifier is a string, so copying the reference shares an immutable value and
			// is enough for the copy.
			meshIdentifier = inArMesh.meshIdentifier;
		}

		#endregion Constructors

		#region Properties

		#region ILocalizableDisplayable Implementation

		/// <summary>
		/// Nom localisé de la classe.
		/// </summary>
		public static string LocalizedClassName => Resources.ArMesh_ArMesh;

		/// <inheritdoc />
		protected override string GetLocalizedName() => LocalizedClassName;

		#endregion ILocalizableDisplayable Implementation

		#region IImagedDisplayable Implementation

		/// <inheritdoc />
		protected override string GetImageResourceName() => "GalriVo.Geometry.Images.armesh";
		/// <inheritdoc />
		protected override Assembly GetResourceAssembly() => GetType().GetTypeInfo().Assembly;

		#endregion IImagedDisplayable Implementation

		#region IArMesh implemantation

		/// <inheritdoc />
		[DataMember( EmitDefaultValue = false )]
		[DefaultValue( null )]
		public string MeshIdentifier
		{
			get => meshIdentifier;
			set => SetMeshIdentifier( value, true );
		}

		/// <inheritdoc />
		public void SetMeshIdentifier( string inValue, bool inManageUndoRedo ) =>
			this.SetValue( meshIdentifier, inValue, v =>
			{
				meshIdentifier = v;
				OnPropertyChanged( nameof( MeshIdentifier ), MeshIdentifierPM );
			}, nameof( MeshIdentifier ), inManageUndoRedo );

		/// <inheritdoc />
		public void SetMeshIdentifierRaw( string inValue ) => meshIdentifier = inValue;

		#endregion IArMesh implemantation

		#region GalriVo Base Object Members

		/// <summary>
		/// Retourne <see langword="true"/> si l'objet <b>otherObject</b> a les mêmes caractéristiques que l'instance ArMesh.
		/// </summary>
		/// <param name="other">Objet à comparer avec l'instance ArMesh.</param>
		/// <returns><c>true</c> si les ArMesh sont identiques, <c>false</c> sinon.</returns>
		public override bool Equals( Object other ) => Equals( other as ArMesh );
		/// <inheritdoc />
		public override Boolean IsSimilar( Object inOther )
		{
			if( inOther is not ArMesh otherArPlane )
				return false;

			// Mesh identifiers are compared ordinally, and two null identifiers count as equal.
			// The remaining comparison is left to the base class.
			if( !String.Equals( meshIdentifier, otherArPlane.meshIdentifier, StringComparison.Ordinal ) )
				return false;

			return base.IsSimilar( otherArPlane );
		}

		#endregion GalriVo Base Object Members

		#region IEquatable<ArMesh> implementation
		/// <summary>
		/// Retourne <see langword="true"/> si les ArMesh ont les mêmes caractéristiques, <see langword="false"/> sinon.
		/// </summary>
		/// <param name="other">Autre ArMesh.</param>
		/// <returns><see langword="true"/> si les ArMesh sont identiques, <see langword="false"/> sinon.</returns>
		public Boolean Equals( ArMesh other )
		{
			if( other is null )
				return false;

			if( !String.Equals( meshIdentifier, other.meshIdentifier, StringComparison.Ordinal ) )
				return false;

			return base.Equals( other );
		}
		#endregion IEquatable<ArMesh> implementation

		#region Mirror - Uniform/Smooth/Scale/Translate/Rotate

		/// <inheritdoc />
		public override Object Clone() => new ArMesh( this );
		/// <inheritdoc />
		public override Object Copy( CopyingInfos inInfos ) => new ArMesh( this, inInfos );
		/// <inheritdoc />
		public override Boolean Equalise( Object inOther )
		{
			if( inOther is not ArMesh other )
				return false;

			Boolean changed = false;
			if( !String.Equals( meshIdentifier, other.meshIdentifier, StringComparison.Ordinal ) )
			{
				// Going through the public setter records an undo step and raises a property
				// change when the identifier is aligned with the other mesh.
				MeshIdentifier = other.meshIdentifier;
				changed = true;
			}
			// A non-short-circuit OR is used so the base Equalise always runs, even after the
			// identifier has already changed.
			return changed | base.Equalise( inOther );
		}

		#endregion Mirror - Uniform/Smooth/Scale/Translate/Rotate

		#region Statics

		/// <summary>
		/// Retourne la liste des types de surfaces connues par la sérialisation des plans.
		/// </summary>
		/// <returns>la liste des types de surfaces connues par la sérialisation des plans.</returns>
		[PreserveAttribute]
		private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

		#endregion Statics

		#region RW Members

		/// <inheritdoc />
		public override Guid GetTypeIdentifier() => TypeIdentifier;
		/// <inheritdoc />
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new ArMesh();
		/// <inheritdoc />
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => ( IReader reader ) => new ArMesh( reader );
		/// <inheritdoc />
		public override Type[] GetKnownTypes() => new[] { typeof( ArMesh ) };
		#endregion RW Members

		#region Jusqu'à ajout implémentation IRenderingShapesContainer

		/// <inheritdoc />
		public override Boolean Replace( Object inOther, ReplacingInfos inInfos )
		{
			if( inOther is not ArMesh otherArMesh )
				return false;

			// Replacement is refused for anything that is not an ArMesh before the base replace is
			// reached, so a mesh can only be swapped for another mesh.
			return base.Replace( otherArMesh, inInfos );
		}

		#endregion Jusqu'à ajout implémentation IRenderingShapesContainer


		#region Stream Input/Output
		/// <inheritdoc />
		protected override long WriteRaw( IWriter inWriter )
		{
			long count = base.WriteRaw( inWriter );

			// The identifier is written after all base data. The reader constructor and ReadRaw
			// read it back in this same position, so any new field must be added to all three in
			// the same order.
			count += inWriter.WriteString( nameof( MeshIdentifier ), ref meshIdentifier );
			return count;
		}

		/// <summary>
		/// Lit les informations de l'objet depuis le flux donné
		/// </summary>
		/// <param name="inReader">lecteur</param>
		protected override void ReadRaw( IReader inReader )
		{
			base.ReadRaw( inReader );
			// ReadRaw is an override, while the private reader constructor reads the identifier
			// itself after base(inReader). Both paths have to stay in step with WriteRaw.
			meshIdentifier = inReader.ReadString( nameof( MeshIdentifier ) );
		}
		#endregion Stream Input/Output
		#endregion Properties
	}
}
