/*
 * Generic base holding the source, the destination and the context shared by both handle
 * directions. The from and to subclasses give Source and Destination their own names.
 */
using System;
using GalriVo.Base.Context;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Handles
{
    public abstract class Handle<TSource, TDestination> : IHandle
    {
        public abstract void Generate(HandleContext inContext);
        public abstract void Destroy();
        /// <summary>
        /// Progress weight counted by HandleContext. A weight of 0 leaves the handle out of the
        /// total, and its Done call then reports nothing.
        /// </summary>
        public virtual int ManageProgress { get { return 0; } }

        public TSource Source { get; protected set; }
        public TDestination Destination { get; protected set; }

        public virtual Type AssociatedType { get { return typeof(TSource); } }
        public virtual bool IsAvailable { get { return true; } }
        public virtual Type[] OverridedTypes { get { return null; } }

        public HandleContext Context { get; protected set; }

        protected Handle()
        {
        }
        protected Handle(TSource inSource)
        {
            this.Source = inSource;
        }
    }
}
