/*
 * Editable record of a file version and a list of storage connector configurations, persisted as
 * XML through the inherited Editable Load and Save. FillFromContext fills it from the running
 * application's current file version and storage options. The Load overloads rebuild it from a
 * byte array or a stream. Equals, IsSimilar and Equalise compare the same two fields before
 * delegating to the base, and WriteRaw, ReadRaw and the reader constructor must agree on the field
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Storages;
using GalriVo.Base.Repositories;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.IO;
using System.Threading;
using GalriVo.Core.Types;
using GalriVo.Base.Options;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Rooms
{
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class RoomInfos : Editable, IEquatable<RoomInfos>
	{
		/// <summary>
		/// Fixed identifier returned by GetTypeIdentifier for this type.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("61706AD3-4D39-4A85-8761-9EA4F057C1DB");

		private SemVersion fileVersion = null;
		private List<IStorageConnectorConfiguration> connectorConfigurations = null;

		public SemVersion FileVersion
		{
			get { return this.fileVersion; }
			set
			{
				// Equal values, including both null, return early without raising a change.
				if (Object.Equals(this.fileVersion, value))
					return;

				this.fileVersion = value;
				this.OnPropertyChanged("FileVersion", PropertyModifications.Data);
			}
		}

		public List<IStorageConnectorConfiguration> ConnectorConfigurations
		{
			get { return this.connectorConfigurations; }
			set
			{
				// Unlike FileVersion, this setter raises the change even when the same list is
				// assigned again.
				this.connectorConfigurations = value;
				this.OnPropertyChanged("ConnectorConfigurations", PropertyModifications.Data);
			}
		}

		#region Constructors and destructor

		public RoomInfos()
		{
			this.fileVersion = null;
			this.connectorConfigurations = null;
		}

		private RoomInfos(IReader inReader)
			: base(inReader)
		{
			// Keys and order match WriteRaw; the base constructor reads its own fields first.
			this.fileVersion = inReader.ReadReadable<SemVersion>("FileVersion");
			this.connectorConfigurations = inReader.ReadReadableList<IStorageConnectorConfiguration>("ConnectorConfigurations");
		}

		public RoomInfos(RoomInfos inRoomInfos)
			: this(inRoomInfos, null)
		{

		}
		public RoomInfos(RoomInfos inRoomInfos, CopyingInfos inInfos)
			: base(inRoomInfos, inInfos)
		{
			// The version is copied into a new SemVersion. The list is a new List holding the same
			// configuration objects, so edits to an element show in both copies.
			this.fileVersion = (inRoomInfos.FileVersion != null) ? new SemVersion(inRoomInfos.FileVersion) : null;
			this.connectorConfigurations = (inRoomInfos.connectorConfigurations != null) ? new List<IStorageConnectorConfiguration>(inRoomInfos.connectorConfigurations) : null;
		}
		#endregion /// Constructors and destructor

		public override bool Equals(object obj)
		{
			return this.Equals(obj as RoomInfos);
		}
		public override int GetHashCode()
		{
			// Identity hash from the runtime, independent of the fields Equals compares, so it
			// stays stable while the object is edited.
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public void FillFromContext()
		{
			// Fields are set directly, so no FileVersion or ConnectorConfigurations change
			// notification is raised here.
			this.fileVersion = new SemVersion(CurrentVersions.FileVersion);
			StoragesServiceOptions storageOptions = ApplicationContext.Current.OptionsManager.Get<StoragesServiceOptions>();
			if (storageOptions != null)
			{
				// Stores a reference to the options' own list rather than a copy; if Get returns
				// null, the previous configurations stay.
				this.connectorConfigurations = storageOptions.ConnectorConfigurations;
			}
		}
		public static RoomInfos Load(byte[] inBuffer)
		{
			using (var ms = new MemoryStream(inBuffer))
				return RoomInfos.Load<RoomInfos>(ms, SerializerType.Xml, CancellationToken.None, null);
		}

		public static RoomInfos Load(Stream inStream)
		{
			return Editable.Load<RoomInfos>(inStream, SerializerType.Xml, CancellationToken.None, null);
		}
		public byte[] Save()
		{
			using (var ms = new MemoryStream())
			{
				this.Save(ms, SerializerType.Xml, WriterOptions.None, CancellationToken.None, null);
				// ToArray copies the written bytes before the using block disposes the stream.
				return ms.ToArray();
			}
		}

		public Boolean Save(Stream inStream)
		{
			return this.Save(inStream, SerializerType.Xml, WriterOptions.None, CancellationToken.None, null);
		}

		public override bool IsSimilar(object inOther)
		{
			RoomInfos other = inOther as RoomInfos;
			if (other == null)
				return false;

			if (!Object.Equals(this.fileVersion, other.fileVersion))
				return false;
			if (!this.connectorConfigurations.ListEquals(other.connectorConfigurations))
				return false;

			return base.IsSimilar(other);
		}
		public bool Equals(RoomInfos other)
		{
			if (other == null)
				return false;

			if (!Object.Equals(this.fileVersion, other.fileVersion))
				return false;
			if (!this.connectorConfigurations.ListEquals(other.connectorConfigurations))
				return false;

			return base.Equals(other);
		}
		public override bool Equalise(object inOther)
		{
			RoomInfos other = inOther as RoomInfos;
			if (other == null)
				return false;

			bool changed = false;
			if (!Object.Equals(this.fileVersion, other.fileVersion))
			{
				this.FileVersion = other.fileVersion;
				changed = true;
			}
			if (!this.connectorConfigurations.ListEquals(other.connectorConfigurations))
			{
				// Assigns the other instance's list reference through the setter so the change is
				// announced; both objects then share that list.
				this.ConnectorConfigurations = other.connectorConfigurations;
				changed = true;
			}

			// |= does not short-circuit, so the base Equalise still runs after a field changed,
			// and its result is merged in.
			changed |= base.Equalise(inOther);
			return changed;
		}

		// Don't delete this method, else it'll break the serialization
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Lists every type the known-object factory holds, so the data contract serializer can
			// resolve the concrete configuration types.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Guid GetTypeIdentifier()
		{
			return RoomInfos.TypeIdentifier;
		}
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new RoomInfos();
		}
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Builds instances from a reader through the private constructor.
			return (reader) => new RoomInfos(reader);
		}
		public override Type[] GetKnownTypes()
		{
			return new Type[]
			{
				typeof(RoomInfos)
			};
		}
		public override Object Clone()
		{
			return new RoomInfos(this);
		}
		public override Object Copy(CopyingInfos inInfos)
		{
			return new RoomInfos(this, inInfos);
		}
		protected override Int64 WriteRaw(IWriter inWriter)
		{
			Int64 result = base.WriteRaw(inWriter);
			result += inWriter.WriteWritable("FileVersion", this.fileVersion);
			// Sums the values returned by each write after the base fields.
			result += inWriter.WriteWritables("ConnectorConfigurations", this.connectorConfigurations);
			return result;
		}
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			this.fileVersion = inReader.ReadReadable<SemVersion>("FileVersion");
			this.connectorConfigurations = inReader.ReadReadableList<IStorageConnectorConfiguration>("ConnectorConfigurations");
		}
	}
}
