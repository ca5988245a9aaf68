/*
 * Pairs a member's data with its session data as one editable, serializable object. Instances are
 * created empty, read from a reader, or copied from another session. A copy shares the source's
 * member data object and always starts with a new session data. WriteRaw writes MemberData and
 * then SessionData after the base fields, and the reader constructor and ReadRaw read them back by
 * name in that order. Equality compares both parts and then the base, while the hash code comes
 * from object identity.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Base.Sessions
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class MemberSession : Editable, IEquatable<MemberSession>
    {
        public MemberSession()
        {
            memberData = new MemberData();
            sessionData = new SessionData();
        }
        
        protected MemberSession(IReader inReader) : base(inReader)
        {
            // These entry names and this order must match the ones WriteRaw uses.
            memberData = inReader.ReadReadable<MemberData>("MemberData");
            sessionData = inReader.ReadReadable<SessionData>("SessionData");
        }

        public MemberSession(MemberSession inMemberSession)
            : this(inMemberSession, null)
        {
        }

        public MemberSession(MemberSession inMemberSession, CopyingInfos inInfos)
            : base(inMemberSession, inInfos)
        {
            // The member data is shared by reference, and a new SessionData replaces the source's.
            // A clone or copy therefore never carries the source's session data.
            memberData = inMemberSession.memberData;
            sessionData = new SessionData();
        }

        public override string ToString()
        {
            // The null-conditional makes a missing member data print as the class name followed by
            // a space.
            return LocalizedClassName + " " + memberData?.ToString();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is MemberSession editableMemberSession))
            {
                return false;
            }
            return Equals(editableMemberSession);
        }

        public override int GetHashCode()
        {
            // The hash uses reference identity, so it stays fixed while MemberData and SessionData
            // are edited.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        #region Accessors

        [DataMember]
        public MemberData MemberData
        {
            get { return memberData; }
            set
            {
                // The assignment goes through SetValue, which receives the old and new values, a
                // delegate that stores the value and raises PropertyChanged with a Data
                // modification, the property name and a flag.
                SetValue(memberData, value, delegate (MemberData v) { memberData = v; OnPropertyChanged("MemberData", PropertyModifications.Data); }, "MemberData", true);
            }
        }
        private MemberData memberData;

        [DataMember]
        public SessionData SessionData
        {
            get { return sessionData; }
            set
            {
                SetValue(sessionData, value, delegate (SessionData v) { sessionData = v; OnPropertyChanged("SessionData", PropertyModifications.Data); }, "SessionData", true);
            }
        }
        private SessionData sessionData;
        #endregion

        #region IEquatable

        public bool Equals(MemberSession other)
        {
            // Member data is dereferenced without a check, so this instance must have member data
            // and other must not be null.
            if (!memberData.Equals(other.memberData))
            {
                return false;
            }
            // Session data is compared only when both sides have it. If either side is null, this
            // check passes, and the result rests on the member data and the base.
            if (sessionData != null && other.sessionData != null && !sessionData.Equals(other.sessionData))
            {
                return false;
            }
            return base.Equals(other);
        }
        #endregion

        #region IEqualisable
        public override bool Equalise(object inOther)
        {
            if (!(inOther is MemberSession editableMemberSession))
            {
                return false;
            }
            var result = false;
            // The partial results are OR-ed, so the method returns true as soon as any part
            // reports true.
            result |= memberData.Equalise(editableMemberSession.memberData);
            if (sessionData != null)
            {
                result |= sessionData.Equalise(editableMemberSession.sessionData);
            }
            else if (editableMemberSession.sessionData != null)
            {
                // When this session has no session data, it adopts the other's object by
                // reference, and that adoption alone makes the result true.
                sessionData = editableMemberSession.sessionData;
                result = true;
            }
            result |= base.Equalise(editableMemberSession);
            return result;
        }
        #endregion

        #region IKnownObject

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // The KnownType attribute names this method, so the data contract serializer takes
            // every type registered with the known-object factory as a known type.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        /// <summary>
        /// A constant, so every MemberSession reports the same identifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("991AF330-8BDE-4816-ABFF-6D784CE0639F");

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate () { return new MemberSession(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // This factory delegate goes through the protected reader constructor, so the
            // known-object machinery can create instances from a reader.
            return delegate (IReader reader) { return new MemberSession(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new[]
            {
                typeof(MemberSession)
            };
        }
        #endregion

        #region ICloneable

        public override object Clone()
        {
            return new MemberSession(this);
        }
        #endregion

        #region ICopyable

        public override object Copy(CopyingInfos inInfos)
        {
            return new MemberSession(this, inInfos);
        }
        #endregion

        #region IWritable

        /// <summary>
        /// Writes the member data and the session data after the base fields, matching ReadRaw
        /// and the reader constructor.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The sizes returned by the base write and by each entry are added into the total that
            // is returned.
            var size = base.WriteRaw(inWriter);
            size += inWriter.WriteWritable("MemberData", memberData);
            size += inWriter.WriteWritable("SessionData", sessionData);
            return size;
        }
        #endregion

        #region IReadable

        protected override void ReadRaw(IReader inReader)
        {
            // Base fields are read first, mirroring WriteRaw, before the two named entries.
            base.ReadRaw(inReader);
            memberData = inReader.ReadReadable<MemberData>("MemberData");
            sessionData = inReader.ReadReadable<SessionData>("SessionData");
        }
        #endregion

        #region IDisplayable
        public static string LocalizedClassName
        {
            get
            {
                return Properties.Resources.MemberSession_MemberSession;
            }
        }

        protected override string GetToolTip()
        {
            // Unlike ToString, this does not check for null, so MemberData must be set.
            return MemberData.ToString();
        }

        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.member.session";
        }

        public override UI.ViewModels.IViewModel CreateViewModel(Commands.ICommandContext inContext, UI.ViewModels.ViewModelCreationOptions inOptions)
        {
            return new UI.ViewModels.EditableViewModel<MemberSession>(this);
        }
        #endregion
    }
}
