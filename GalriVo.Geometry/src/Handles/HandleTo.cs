/*
 * Base for handles that turn a scene object into a generated object. Generate stores the context
 * and starts the abstract InstantiateAsync without waiting for it. When that finishes, the result
 * is stored through the GeneratedObject setter, which raises GeneratedObjectChanged. Property,
 * reference and parameter changes of the scene object go to abstract hooks. Rendering, visibility,
 * XR, transform and enable notifications are empty virtuals for subclasses to override.
 */
using System;
using System.Threading.Tasks;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Geometry.Configurations.States;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.Handles
{
    public abstract class HandleTo<TSceneObject, TGeneratedObject>
        : Handle<TSceneObject, TGeneratedObject>, IHandleTo
        where TSceneObject : class, ISceneObject
    {
        private bool isRegistered;

        public bool IsRegistered
        {
            get
            {
                return this.isRegistered;
            }
            protected set
            {
                // Setting the same value does nothing, so the scene is told once per false-to-true
                // change; switching back to false notifies no one.
                if (this.isRegistered == value)
                {
                    return;
                }

                this.isRegistered = value;
                if (this.isRegistered)
                {
                    this.Scene.OnRegistered(this.SceneObject);
                }
            }
        }

        public IScene Scene { get; private set; }

        public Type SceneObjectType
        {
            get
            {
                return typeof(TSceneObject);
            }
        }
        public Type GeneratedObjectType
        {
            get
            {
                return typeof(TGeneratedObject);
            }
        }

        /// <summary>
        /// The interface view returns the same Source as SceneObject, typed as ISceneObject.
        /// </summary>
        ISceneObject IHandleTo.SceneObject
        {
            get
            {
                return this.Source;
            }
        }
        public TSceneObject SceneObject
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
        public TGeneratedObject GeneratedObject
        {
            get
            {
                return this.Destination;
            }
            protected set
            {
                this.Destination = value;
                // Raised on every assignment, even of the same object or of null.
                this.OnGeneratedObjectChanged();
            }
        }

        protected HandleTo()
        {
            // The parameterless form leaves Scene null, and the IsRegistered setter calls
            // Scene.OnRegistered, so such a handle cannot be marked registered.
            this.isRegistered = false;
            this.Scene = null;
        }
        protected HandleTo(IScene inScene, TSceneObject inSceneObject)
            : base(inSceneObject)
        {
            this.isRegistered = false;
            this.Scene = inScene;
        }

        public virtual ISceneObject GetSceneObject()
        {
            return this.SceneObject;
        }
        public virtual void AfterSetParent(IHandleTo inChildHandleTo)
        {
        }
        public virtual object GetGeneratedObject()
        {
            return this.GeneratedObject;
        }
        public virtual TObject GetGeneratedObject<TObject>() where TObject : class
        {
            // Yields null when the generated object is not a TObject.
            return this.GeneratedObject as TObject;
        }
        public override void Generate(HandleContext inContext)
        {
            this.Context = inContext;
            // The task is not awaited, so Generate returns before GeneratedObject is set. Failures
            // inside InstantiateAsync end up in the task and go to the logging handler below
            // instead of reaching the caller.
            Task task = this.Insta();
            Action<Exception> onException = ex => LogHelper.Exception("IHandleTo.InstantiateAsync", ex);
            task.SafeFireAndForget(onException, false);
        }
        private async Task Insta()
        {
            // With ConfigureAwait(false), the continuation, and so the setter and its event, may
            // run without returning to the caller's synchronization context.
            TGeneratedObject gobj = await this.InstantiateAsync().ConfigureAwait(false);

            this.GeneratedObject = gobj;
        }
        public override void Destroy()
        {
        }

        /// <summary>
        /// Public entry points that pass each scene object notification unchanged to the matching
        /// abstract hook.
        /// </summary>
        public void OnPropertyChanged(string inPropertyName, Base.Editables.PropertyModifications inModifications)
        {
            this.SceneObjectOnPropertyChanged(inPropertyName, inModifications);
        }
        public void OnReferenceableChanged(Base.Editables.DeepPropertyChange inDeepPropertyChange, Base.Editables.PropertyModifications inModifications)
        {
            this.SceneObjectOnReferenceableChanged(inDeepPropertyChange, inModifications);
        }
        public void OnParameterValueChanged(IParameter inSender, ParameterValueChangedEventArgs inE)
        {
            this.SceneObjectOnParameterValueChanged(inSender, inE);
        }

        public virtual void OnGeneratedObjectTransformChanged(GeneratedObjectTransformChanges inChanges)
        {
        }
        public virtual void OnRenderingModeChanged(RenderingMode inRenderingMode)
        {
        }
        public virtual void OnVisibilityModeChanged(VisibilityMode inVisibilityMode)
        {
        }
        public virtual void OnXRModeChanged(Base.Types.XRMode inXRMode)
        {
        }
        public virtual bool FillProviderDisplay(IProviderDisplay inProviderDisplay, IProviderReference inProviderReference, int inProviderType)
        {
            return true;
        }

        /// <summary>
        /// HandleContext.Generate calls this for handles queued with ToUpdate; it does nothing
        /// unless overridden.
        /// </summary>
        public virtual void UpdateGameObjectsWithMesh(HandleContext inContext)
        {

        }
        public virtual void OnGeneratedObjectEnable()
        {
        }
        public virtual void OnGeneratedObjectDisable()
        {
        }

        public event GeneratedObjectChangedEventHandler GeneratedObjectChanged;
        protected virtual void OnGeneratedObjectChanged()
        {
            this.GeneratedObjectChanged?.Invoke(this, new GeneratedObjectChangedEventArgs(this));
        }
        public event GeneratedObjectContentsChangedEventHandler GeneratedObjectContentsChanged;
        protected virtual void OnGeneratedObjectContentsChanged(GeneratedObjectContentsChanges inChanges)
        {
            this.GeneratedObjectContentsChanged?.Invoke(this, new GeneratedObjectContentsChangedEventArgs(this, inChanges));
        }

        /// <summary>
        /// Returns null when the scene object or its handle is missing. Otherwise it asks that
        /// other object's handle for its generated object as TObject.
        /// </summary>
        protected static TObject GetFromHandle<TSourceSceneObject, TObject>(TSourceSceneObject inSceneObject)
            where TSourceSceneObject : class, ISceneObject
            where TObject : class
        {
            if (inSceneObject is null)
                return default(TObject);
            if (inSceneObject.Handle is null)
                return default(TObject);
            return inSceneObject.Handle.GetGeneratedObject<TObject>();
        }

        protected abstract Task<TGeneratedObject> InstantiateAsync();
        protected abstract void SceneObjectOnPropertyChanged(string inPropertyName, Base.Editables.PropertyModifications inModifications);
        protected abstract void SceneObjectOnReferenceableChanged(Base.Editables.DeepPropertyChange inDeepPropertyChange, Base.Editables.PropertyModifications inModifications);
        protected abstract void SceneObjectOnParameterValueChanged(IParameter inSender, ParameterValueChangedEventArgs inEvent);
    }
}
