using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Extensions;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Base.Options
{
	/// <summary>
	/// Class ArFeaturesOptions.
	/// Implements the <see cref="GalriVo.Base.Options.Options" />
	/// Implements the <see cref="System.IEquatable{ArFeaturesOptions}" />
	/// </summary>
	/// <seealso cref="GalriVo.Base.Options.Options" />
	/// <seealso cref="System.IEquatable{ArFeaturesOptions}" />
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public sealed class ArFeaturesOptions : Options, IEquatable<ArFeaturesOptions>
	{
		/// <summary>
		/// Gets or sets a value indicating whether [create ar planes].
		/// </summary>
		/// <value><c>true</c> if [create ar planes]; otherwise, <c>false</c>.</value>
		[BooleanParameterType(Name = nameof(Properties.Resources.ArFeaturesOptions_CreateArPlanes), ResourceType = typeof(Properties.Resources))]
		[DataMember]
		public bool CreateArPlanes
		{
			get { return createArPlanes; }
			// The callback sets the field and raises the change as a data modification. Writing
			// the field directly skips that notification.
			set { SetValue(createArPlanes, value, b => { createArPlanes = b; OnPropertyChanged(nameof(CreateArPlanes), PropertyModifications.Data); }, nameof(CreateArPlanes)); }
		}
		/// <summary>
		/// The create ar planes
		/// </summary>
		private bool createArPlanes;
		/// <summary>
		/// Gets or sets a value indicating whether [create ar meshes].
		/// </summary>
		/// <value><c>true</c> if [create ar meshes]; otherwise, <c>false</c>.</value>
		[BooleanParameterType(Name = nameof(Properties.Resources.ArFeaturesOptions_CreateArMeshes), ResourceType = typeof(Properties.Resources))]
		[DataMember]
		public bool CreateArMeshes
		{
			get { return createArMeshes; }
			set { SetValue(createArMeshes, value, b => { createArMeshes = b; OnPropertyChanged(nameof(CreateArMeshes), PropertyModifications.Data); }, nameof(CreateArMeshes)); }
		}
		/// <summary>
		/// The create ar meshes
		/// </summary>
		private bool createArMeshes;
		/// <summary>
		/// Gets or sets the mesh density.
		/// </summary>
		/// <value>The mesh density.</value>
		[FactorParameterType(Name = nameof(Properties.Resources.ArFeaturesOptions_MeshDensity), ResourceType = typeof(Properties.Resources))]
		[DataMember]
		public double MeshDensity
		{
			get { return meshDensity; }
			set { SetValue(meshDensity, value, b => { meshDensity = b; OnPropertyChanged(nameof(MeshDensity), PropertyModifications.Data); }, nameof(MeshDensity)); }
		}
		/// <summary>
		/// The mesh density
		/// </summary>
		private double meshDensity;

		/// <summary>
		/// Gets or sets a value indicating whether [create ar anchors].
		/// </summary>
		/// <value><c>true</c> if [create ar anchors]; otherwise, <c>false</c>.</value>
		[BooleanParameterType(Name = nameof(Properties.Resources.ArFeaturesOptions_CreateArAnchors), ResourceType = typeof(Properties.Resources))]
		[DataMember]
		public bool CreateArAnchors
		{
			get { return createArAnchors; }
			set { SetValue(createArAnchors, value, b => { createArAnchors = b; OnPropertyChanged(nameof(CreateArAnchors), PropertyModifications.Data); }, nameof(CreateArAnchors)); }
		}
		/// <summary>
		/// The create ar anchors
		/// </summary>
		private bool createArAnchors;

		/// <summary>
		/// Initializes a new instance of the <see cref="ArFeaturesOptions"/> class.
		/// </summary>
		public ArFeaturesOptions()
		{
			// Defaults for a new instance: planes and meshes off, anchors on, mesh density 0.5.
			createArPlanes = false;
			createArMeshes = false;
			meshDensity = .5;
			createArAnchors = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ArFeaturesOptions"/> class.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		private ArFeaturesOptions(IReader inReader) :
			base(inReader)
		{
			// This uses the same field order as ReadRaw and WriteRaw, after the base class has
			// read its own data.
			createArPlanes = inReader.ReadBool(nameof(CreateArPlanes));
			createArMeshes = inReader.ReadBool(nameof(CreateArMeshes));
			meshDensity = inReader.ReadDouble(nameof(MeshDensity));
			createArAnchors = inReader.ReadBool(nameof(CreateArAnchors));
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ArFeaturesOptions"/> class.
		/// </summary>
		/// <param name="inArFeaturesOptions">The in ar features options.</param>
		public ArFeaturesOptions(ArFeaturesOptions inArFeaturesOptions) :
			this(inArFeaturesOptions, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ArFeaturesOptions"/> class.
		/// </summary>
		/// <param name="inArFeaturesOptions">The in ar features options.</param>
		/// <param name="inInfos">The in infos.</param>
		public ArFeaturesOptions(ArFeaturesOptions inArFeaturesOptions, CopyingInfos inInfos) :
			base(inArFeaturesOptions, inInfos)
		{
			// Fields are copied from the source's private members, so no change notifications are
			// raised during construction.
			createArPlanes = inArFeaturesOptions.createArPlanes;
			createArMeshes = inArFeaturesOptions.createArMeshes;
			meshDensity = inArFeaturesOptions.meshDensity;
			createArAnchors = inArFeaturesOptions.createArAnchors;
		}

		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <value>The title.</value>
		public override string Title
		{
			get { return Properties.Resources.ArFeaturesOptions_Title; }
		}

		/// <summary>
		/// Gets the descr.
		/// </summary>
		/// <value>The descr.</value>
		public override string Descr
		{
			get { return Properties.Resources.ArFeaturesOptions_Descr; }
		}

		/// <summary>
		/// Gets the name of the image resource.
		/// </summary>
		/// <returns>System.String.</returns>
		protected override string GetImageResourceName()
		{
			// This name must match an embedded image resource in the assembly.
			return "GalriVo.Base.Images.arfeatures.options";
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			ArFeaturesOptions other = obj as ArFeaturesOptions;
			if (other == null)
				return false;

			return Equals(other);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
		public override int GetHashCode()
		{
			// The hash comes from the object's identity, not from its fields, so it stays the same
			// while setters change the settings. Two instances that compare equal through Equals
			// usually get different hashes.
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Called when [deserializing].
		/// </summary>
		/// <param name="inContext">The in context.</param>
		protected override void OnDeserializing(StreamingContext inContext)
		{
			// A DataContract load does not run the constructor, so the defaults are set here. A
			// field that is missing from the stream then keeps the constructor's value instead of
			// the type default, for example anchors stay true.
			base.OnDeserializing(inContext);
			createArPlanes = false;
			createArMeshes = false;
			createArAnchors = true;
		}

		/// <summary>
		/// Creates the view model.
		/// </summary>
		/// <param name="inContext">The in context.</param>
		/// <param name="inOptions">The in options.</param>
		/// <returns>IViewModel.</returns>
		public override IViewModel CreateViewModel(Commands.ICommandContext inContext, ViewModelCreationOptions inOptions)
		{
			return new EditableViewModel<ArFeaturesOptions>(this);
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		/// <returns>true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.</returns>
		public bool Equals(ArFeaturesOptions other)
		{
			// A null argument gives false instead of throwing.
			if (other == null)
				return false;

			if (createArPlanes != other.createArPlanes)
				return false;
			if (createArMeshes != other.createArMeshes)
				return false;
			// Mesh density is compared with a tolerance, so tiny floating-point differences count
			// as equal. Equalise uses the same test, so it does not copy them.
			if (!meshDensity.EqualsWithTol(other.meshDensity))
				return false;
			if (createArAnchors != other.createArAnchors)
				return false;

			// Equality also needs the base Options state to match, not only these four fields.
			return base.Equals(other);
		}

		/// <summary>
		/// Equalises the specified in other.
		/// </summary>
		/// <param name="inOther">The in other.</param>
		/// <returns></returns>
		public override bool Equalise(object inOther)
		{
			// Equalise copies every differing value from the other object and returns true if
			// anything changed. A null argument or one of another type changes nothing and returns
			// false.
			ArFeaturesOptions other = inOther as ArFeaturesOptions;
			if (other == null)
				return false;

			bool changed = false;

			if (createArPlanes != other.createArPlanes)
			{
				// Values go through the property setters rather than the fields, so each change
				// raises its property-changed notification.
				CreateArPlanes = other.createArPlanes;
				changed = true;
			}
			if (createArMeshes != other.createArMeshes)
			{
				CreateArMeshes = other.createArMeshes;
				changed = true;
			}
			if (!meshDensity.EqualsWithTol(other.meshDensity))
			{
				MeshDensity = other.meshDensity;
				changed = true;
			}
			if (createArAnchors != other.createArAnchors)
			{
				CreateArAnchors = other.createArAnchors;
				changed = true;
			}

			// Non-short-circuit |= makes sure the base class always equalises its own state, even
			// when a field here already changed.
			changed |= base.Equalise(other);

			return changed;
		}

		/// <summary>
		/// Gets the known type.
		/// </summary>
		/// <returns>IEnumerable&lt;Type&gt;.</returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// DataContract finds this method by name through the KnownType attribute. It supplies
			// every type the known-object factory holds.
			return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		/// <summary>
		/// The type identifier
		/// </summary>
		private readonly static Guid TypeIdentifier = new Guid("4A86BF89-C2BE-46AD-841E-2D7D45B33916");
		/// <summary>
		/// Gets the type identifier.
		/// </summary>
		/// <returns>Guid.</returns>
		public override Guid GetTypeIdentifier()
		{
			// Every instance returns the same fixed identifier for this type.
			return TypeIdentifier;
		}
		/// <summary>
		/// Gets the instanciate known object delegate.
		/// </summary>
		/// <returns>InstanciateKnownObjectDelegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new ArFeaturesOptions();
		}
		/// <summary>
		/// Gets the instanciate with reader known object delegate.
		/// </summary>
		/// <returns>InstanciateWithReaderKnownObjectDelegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// This is used to build an instance from stored data through the private reader
			// constructor.
			return reader => new ArFeaturesOptions(reader);
		}
		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns>Type[].</returns>
		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(ArFeaturesOptions) };
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public override object Clone()
		{
			// Clone copies with null copying infos, the same as the single-argument copy
			// constructor.
			return new ArFeaturesOptions(this);
		}
		/// <summary>
		/// Copies the specified in infos.
		/// </summary>
		/// <param name="inInfos">The in infos.</param>
		/// <returns></returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new ArFeaturesOptions(this, inInfos);
		}

		/// <summary>
		/// Writes the raw.
		/// </summary>
		/// <param name="inWriter">The in writer.</param>
		/// <returns>
		///   A signed count of the number of elements written to the stream.
		/// </returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			// Fields are written in the same order in which ReadRaw and the reader constructor
			// read them back. Adding, removing or reordering a field here needs the same change in
			// both readers, or later values land in the wrong fields.
			long r = base.WriteRaw(inWriter);
			r += inWriter.WriteBool(nameof(CreateArPlanes), createArPlanes);
			r += inWriter.WriteBool(nameof(CreateArMeshes), createArMeshes);
			r += inWriter.WriteDouble(nameof(MeshDensity), meshDensity);
			r += inWriter.WriteBool(nameof(CreateArAnchors), createArAnchors);
			return r;
		}

		/// <summary>
		/// Reads the raw.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			// This order must match WriteRaw: planes, meshes, density, anchors, after the base
			// class data.
			base.ReadRaw(inReader);
			createArPlanes = inReader.ReadBool(nameof(CreateArPlanes));
			createArMeshes = inReader.ReadBool(nameof(CreateArMeshes));
			meshDensity = inReader.ReadDouble(nameof(MeshDensity));
			createArAnchors = inReader.ReadBool(nameof(CreateArAnchors));
		}
	}
}
