/*
 * Base for handles where a generator object is the source and a scene object the destination.
 * Generate stores the context and builds the scene object synchronously through the abstract
 * Instanciate. AddInScene is the hook subclasses use to place the built object into a scene; by
 * default it accepts without adding anything.
 */
using System;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Handles
{
    public abstract class HandleFrom<TGeneratorObject, TSceneObject>
        : Handle<TGeneratorObject, TSceneObject>, IHandleFrom
        where TGeneratorObject : class
        where TSceneObject : ISceneObject
    {
        public System.Type SceneObjectType
        {
            get
            {
                return typeof(TSceneObject);
            }
        }
        public System.Type GeneratorObjectType
        {
            get
            {
                return typeof(TGeneratorObject);
            }
        }

        public TGeneratorObject GeneratorObject
        {
            get
            {
                return this.Source;
            }
            protected set
            {
                this.Source = value;
            }
        }
        public TSceneObject SceneObject
        {
            get
            {
                return this.Destination;
            }
            protected set
            {
                this.Destination = value;
            }
        }

        protected HandleFrom()
        {
        }
        protected HandleFrom(TGeneratorObject inGeneratorObject)
            : base(inGeneratorObject)
        {
        }

        public override void Generate(HandleContext inContext)
        {
            this.Context = inContext;
            // Each call replaces the scene object built by a previous call with a new one.
            this.SceneObject = this.Instanciate();
        }
        public override void Destroy()
        {
        }

        public virtual bool AddInScene(Scene inScene)
        {
            return true;
        }

        protected abstract TSceneObject Instanciate();
    }
}
