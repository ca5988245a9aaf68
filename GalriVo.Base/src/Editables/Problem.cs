using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents a problem.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class Problem : Editable, IProblemDataProvider, IEquatable<Problem>
    {
        /// <summary>
        /// Type <see cref="Guid"/>.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("da16db9f-16da-49aa-9956-f9f955662363");

        /// <summary>
        /// <see cref="ProblemData"/>.
        /// </summary>
        private ProblemData data;

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        [DataMember]
        public ProblemData Data
        {
            get
            {
                return this.data;
            }

            set
            {
                // Routed through SetValue rather than assigned directly so the change goes through
                // the base class's change tracking and raises the Data notification with
                // PropertyModifications.Data.
                this.SetValue(this.data, value, (v) => { this.data = v; this.OnPropertyChanged("Data", PropertyModifications.Data); }, "Data", true);
            }
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public Problem()
        {
            // A fresh problem always owns a data object, so Equals, Equalise and WriteRaw can use
            // data without a null check on this path.
            this.data = new ProblemData(this);
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected Problem(IReader inReader)
            : base(inReader)
        {
            // The key "Data" must match the one WriteRaw writes, or a saved problem reads back
            // with different data.
            this.data = inReader.ReadReadable<ProblemData>("Data");
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inProblem">The <see cref="Problem"/> to clone.</param>
        public Problem(Problem inProblem)
            : this(inProblem, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inProblem">The <see cref="Problem"/> to clone.</param>
        /// <param name="inInfos">The <see cref="CopyingInfos"/>.</param>
        public Problem(Problem inProblem, CopyingInfos inInfos)
            : base(inProblem, inInfos)
        {
            // The data is cloned with this new problem as owner, so the copy never shares a data
            // object with its source.
            this.data = (ProblemData)inProblem.data.Clone(this);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            // The null-conditional keeps ToString working when data is null; the result is then
            // the class name followed by a space.
            return LocalizedClassName + " " + this.data?.ToString();
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this
        /// instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Problem p))
            {
                return false;
            }
            return this.Equals(p);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash is by reference, not by content, so problems that Equals reports equal can
            // hash differently.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        public bool Equals(Problem other)
        {
            // This dereferences both data fields, so a null other or a null data throws instead of
            // returning false.
            if (!this.data.Equals(other.data))
            {
                return false;
            }
            return base.Equals(other);
        }

        /// <summary>
        /// Equalises the content of this instance to the content of the other instance.
        /// </summary>
        /// <param name="inOther">The other instance.</param>
        /// <returns>Whether the content of this instance has changed because of the equalise.</returns>
        public override bool Equalise(object inOther)
        {
            Problem inst = inOther as Problem;
            if (inst == null)
            {
                return false;
            }
            bool result = false;
            // The non-short-circuiting |= makes both parts always equalised, even when the first
            // already reported a change.
            result |= this.data.Equalise(inst.data);
            result |= base.Equalise(inst);
            return result;
        }

        /// <summary>
        /// Gets the known type. Implementation of a <see cref="KnownTypeAttribute"/>.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Named by the KnownType attribute on the class, so renaming this method breaks data
            // contract serialization.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            // Saved data identifies this type by this Guid; changing it orphans problems already
            // written.
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets a <see cref="InstanciateKnownObjectDelegate"/> for this type.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () =>
            {
                return new Problem();
            };
        }

        /// <summary>
        /// Gets a <see cref="InstanciateWithReaderKnownObjectDelegate"/> for this type.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) =>
            {
                return new Problem(reader);
            };
        }

        /// <summary>
        /// Gets all the types that could be encountered in a deserializing procedure.
        /// </summary>
        /// <returns>An array of <see cref="Type"/>.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(Problem) };
        }

        /// <summary>
        /// Copy this instance.
        /// </summary>
        /// <remarks><see cref="Clone"/> covers the copy of all the data.</remarks>
        public override object Clone()
        {
            return new Problem(this);
        }

        /// <summary>
        /// Copy this instance. Globally used for two editables (Cf. <see cref="CopyingInfos"/> members for more informations).
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new Problem(this, inInfos);
        }

        /// <summary>
        /// Writes the object to a writer in the raw variant of <see cref="IWritable"/> pattern.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long result = base.WriteRaw(inWriter);
            // The base part is written first; ReadRaw must read it back in the same order.
            result += inWriter.WriteWritable("Data", this.data);
            return result;
        }

        /// <summary>
        /// Reads the object from a writer.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.data = inReader.ReadReadable<ProblemData>("Data");
        }

        /// <summary>
        /// Gets a value representing a localized name for this class.
        /// </summary>
        public static string LocalizedClassName
        {
            get
            {
                return Properties.Resources.Problem_Problem;
            }
        }

        /// <summary>
        /// Gets a value representing the tooltip of this instance.
        /// </summary>
        protected override string GetToolTip()
        {
            // Throws if Data is null, unlike ToString, which guards against it.
            return this.Data.ToString();
        }

        /// <summary>
        /// Gets a value representing the image resource name of this instance.
        /// </summary>
        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.problem";
        }

        /// <summary>
        /// Gets a value representing the data of this problem.
        /// </summary>
        IProblemData IProblemDataProvider.Data
        {
            get
            {
                return this.Data;
            }
        }

        /// <summary>
        /// Creates the view model.
        /// </summary>
        /// <param name="inContext">The <see cref="GalriVo.Base.Commands.ICommandContext" />.</param>
        /// <param name="inOptions">The <see cref="EditableViewModel.ViewModelCreationOptions"/>.</param>
        public override IViewModel CreateViewModel(Commands.ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<Problem>(this);
        }
    }
}
