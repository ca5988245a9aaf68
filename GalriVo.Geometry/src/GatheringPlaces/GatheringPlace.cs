/*
 * Defines a positionable scene object that has no geometry of its own, so both bounding-box
 * computations return an empty range. It adds no fields, so equality, similarity and equalisation
 * defer to the base after a type check. It supplies what the object factory and the serializer
 * need: a fixed type identifier, creation delegates for the default and reader constructors, and
 * its known types. It also gives a localized name and an image resource for display. Cloning and
 * copying go through the copy constructors, which pass the copying infos to the base.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.GatheringPlaces
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class GatheringPlace :
        PositionableSceneObject,
        IGatheringPlace,
        IEquatable<GatheringPlace>
    {
        /// <summary>
        /// Returned by GetTypeIdentifier, so every GatheringPlace instance reports the same
        /// identifier whatever its state.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("FFCE7ABE-A854-4672-9BE4-19369BB5C173");

        public GatheringPlace()
        {
        }
        public GatheringPlace(IReader inReader)
            : base(inReader)
        {
        }
        public GatheringPlace(GatheringPlace inGatheringPlace)
            : this(inGatheringPlace, null)
        {
        }
        public GatheringPlace(GatheringPlace inGatheringPlace, CopyingInfos inInfos)
            : base(inGatheringPlace, inInfos)
        {
        }
        public GatheringPlace(IDocument inDocument, GatheringPlaceMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
        }

        public override bool Equals(object obj)
        {
            // An argument of another type becomes null through the as cast, and the typed Equals
            // then rejects it.
            return this.Equals(obj as GatheringPlace);
        }

        public override bool IsSimilar(object inOther)
        {
            GatheringPlace other = inOther as GatheringPlace;
            // Type check first, so an object of another type is never handed to the base
            // comparison.
            if (other is null) { return false; }
            return base.IsSimilar(other);
        }
        public bool Equals(GatheringPlace other)
        {
            if (other is null) { return false; }
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            GatheringPlace other = inOther as GatheringPlace;
            if (other is null) { return false; }

            // There are no fields of its own to copy, so the result is only whether the base
            // changed anything. An argument of another type returns false without reaching the
            // base.
            bool ret = false;
            return ret | base.Equalise(inOther);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new GatheringPlace();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new GatheringPlace(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[]
            {
            typeof(GatheringPlace)
            };
        }

        /// <summary>
        /// No extent: the object adds an empty range to any box computation, oriented or not.
        /// </summary>
        public override Range3D ComputeBox()
        {
            return Range3D.Empty;
        }
        public override Range3D ComputeOrientedBox(Frame inFrame)
        {
            return Range3D.Empty;
        }
        public override object Clone()
        {
            return new GatheringPlace(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new GatheringPlace(this, inInfos);
        }

        public static string LocalizedClassName
        {
            get { return Resources.GatheringPlace_GatheringPlace; }
        }
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }
        protected override string GetImageResourceName()
        {
            return "GalriVo.Geometry.Images.gatheringpoint";
        }
        protected override Assembly GetResourceAssembly()
        {
            // Uses the runtime type, so a subclass in another assembly looks up its image in its
            // own assembly.
            return this.GetType().GetTypeInfo().Assembly;
        }
    }
}
