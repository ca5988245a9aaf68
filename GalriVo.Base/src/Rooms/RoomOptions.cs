/*
 * Options object holding meeting connections, a custom-repository flag and repository connections.
 * It serializes both through data contract attributes and through the reader/writer pair in
 * WriteRaw, ReadRaw and the reader constructor, which must use the same keys. Setters route
 * through SetValue with a callback that stores the field and raises the matching change. Equals
 * and Equalise compare the two lists and the flag before the base, and CreateViewModel exposes the
 * instance through a generic EditableViewModel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Options;
using GalriVo.Base.Repositories;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Base.Commands;

namespace GalriVo.Base.Rooms
{
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class RoomOptions : Options.Options, IEquatable<RoomOptions>
	{
		private static readonly Guid TypeIdentifier = new Guid("13952E2E-C797-4D61-AE66-CB2671A9D18A");

		private List<IMeetingConnection> meetingConnections = null;
		private Boolean useCustomRepository = false;
		private List<IRepositoryConnection> repositoryConnections = null;

		[DataMember]
		public List<IMeetingConnection> MeetingConnections
		{
			get { return this.meetingConnections; }
			// SetValue receives the old value, the new value, a callback and the property name;
			// the callback is what assigns the field and raises the Data change.
			set { this.SetValue(this.meetingConnections, value, (v) => { this.meetingConnections = v; OnPropertyChanged("MeetingConnections", PropertyModifications.Data); }, "MeetingConnections"); }
		}

		/// <summary>
		/// EmitDefaultValue = false leaves a false flag out of data contract output; on read, a
		/// missing member leaves the field at its default of false.
		/// </summary>
		[BooleanParameterType(Name = "RoomOptions_UseCustomRepository", ResourceType = typeof(Properties.Resources))]
		[DataMember(EmitDefaultValue = false)]
		public Boolean UseCustomRepository
		{
			get { return this.useCustomRepository; }
			set { this.SetValue(this.useCustomRepository, value, (v) => { this.useCustomRepository = v; OnPropertyChanged("UseCustomRepository", PropertyModifications.Data); }, "UseCustomRepository"); }
		}

		[DataMember]
		public List<IRepositoryConnection> RepositoryConnections
		{
			get { return this.repositoryConnections; }
			set { this.SetValue(this.repositoryConnections, value, (v) => { this.repositoryConnections = v; OnPropertyChanged("RepositoryConnections", PropertyModifications.Data); }, "RepositoryConnections"); }
		}

		public RoomOptions()
		{
			// Both lists start empty with room for 10 items rather than null, so the list
			// comparisons and the copy constructor get non-null lists from this path.
			this.meetingConnections = new List<IMeetingConnection>(10);
			this.useCustomRepository = false;
			this.repositoryConnections = new List<IRepositoryConnection>(10);
		}

		private RoomOptions(IReader inReader)
			: base(inReader)
		{
			this.meetingConnections = inReader.ReadReadableList<IMeetingConnection>("MeetingConnections");
			// Reads the keys WriteRaw writes, after the base constructor reads its own.
			this.useCustomRepository = inReader.ReadBool("UseCustomRepository");
			this.repositoryConnections = inReader.ReadReadableList<IRepositoryConnection>("RepositoryConnections");
		}

		public RoomOptions(RoomOptions inRoomOptions)
			: this(inRoomOptions, null)
		{
		}
		public RoomOptions(RoomOptions inRoomOptions, CopyingInfos inInfos)
			: base(inRoomOptions, inInfos)
		{
			// Shallow copies: new lists holding the same connection objects. The source lists must
			// be non-null, since the List copy constructor throws on null.
			this.meetingConnections = new List<IMeetingConnection>(inRoomOptions.meetingConnections);
			this.useCustomRepository = inRoomOptions.useCustomRepository;
			this.repositoryConnections = new List<IRepositoryConnection>(inRoomOptions.repositoryConnections);
		}

		public override string Title
		{
			get { return Properties.Resources.RoomOptions_Title; }
		}
		public override String Descr
		{
			get { return Properties.Resources.RoomOptions_Descr; }
		}
		protected override string GetImageResourceName()
		{
			return "GalriVo.Base.Images.create.meeting";
		}

		public override Boolean Equals(object obj)
		{
			RoomOptions castedObj = obj as RoomOptions;
			if (castedObj == null)
				return false;
			// Anything that is not a RoomOptions, including null, is unequal.
			return this.Equals(castedObj);
		}

		public override int GetHashCode()
		{
			// Hash from object identity, not from the compared fields.
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
		{
			// Context and options are ignored; the view model wraps this instance itself rather
			// than a copy.
			return new EditableViewModel<RoomOptions>(this);
		}

		public Boolean Equals(RoomOptions other)
		{
			if (other == null)
				return false;

			if (!this.meetingConnections.ListEquals(other.meetingConnections))
				return false;

			// The flag is compared after the meeting list and before the repository list; the base
			// comparison runs only if all three match.
			if (this.useCustomRepository != other.useCustomRepository)
				return false;

			if (!this.repositoryConnections.ListEquals(other.repositoryConnections))
				return false;

			return base.Equals(other);
		}
		public override Boolean Equalise(Object inOther)
		{
			RoomOptions other = inOther as RoomOptions;
			if (other == null)
				return false;

			Boolean changed = false;
			if (!this.meetingConnections.ListEquals(other.meetingConnections))
			{
				// Goes through the public setter so SetValue and the change notification run; the
				// other instance's list reference is then shared.
				this.MeetingConnections = other.MeetingConnections;
				changed = true;
			}
			if (this.useCustomRepository != other.useCustomRepository)
			{
				this.UseCustomRepository = other.UseCustomRepository;
				changed = true;
			}
			if (!this.repositoryConnections.ListEquals(other.repositoryConnections))
			{
				this.RepositoryConnections = other.RepositoryConnections;
				changed = true;
			}

			// The non-short-circuiting |= keeps the base Equalise running even when a field
			// already changed.
			changed |= base.Equalise(other);
			return changed;
		}

		#region EditableBaseClass
		// Don't delete this method, else it'll break the serialization
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Returns all types from the known-object factory for the data contract serializer's
			// KnownType lookup.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Guid GetTypeIdentifier()
		{
			return RoomOptions.TypeIdentifier;
		}
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new RoomOptions();
		}
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Factory delegate that reaches the private reader constructor.
			return (reader) => new RoomOptions(reader);
		}
		public override Type[] GetKnownTypes()
		{
			return new Type[]
			{
				typeof(RoomOptions)
			};
		}
		public override Object Clone()
		{
			return new RoomOptions(this);
		}
		public override Object Copy(CopyingInfos inInfos)
		{
			return new RoomOptions(this, inInfos);
		}
		protected override Int64 WriteRaw(IWriter inWriter)
		{
			Int64 result = base.WriteRaw(inWriter);
			result += inWriter.WriteWritables("MeetingConnections", this.meetingConnections);
			// The flag sits between the two lists; ReadRaw and the reader constructor read in the
			// same order.
			result += inWriter.WriteBool("UseCustomRepository", this.useCustomRepository);
			result += inWriter.WriteWritables("RepositoryConnections", this.repositoryConnections);
			return result;
		}
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			this.meetingConnections = inReader.ReadReadableList<IMeetingConnection>("MeetingConnections");
			this.useCustomRepository = inReader.ReadBool("UseCustomRepository");
			this.repositoryConnections = inReader.ReadReadableList<IRepositoryConnection>("RepositoryConnections");
		}
		#endregion /// EditableBaseClass
	}
}
