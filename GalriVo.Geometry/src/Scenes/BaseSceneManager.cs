/*
 * Manages the life cycle of one scene at a time and relays the scene's parameter changes and a
 * progress source's state to listeners. The expected sequence is InitializeScene to store the
 * scene, RegisterScene to hook parameter events on the scene and its children, then
 * UnRegisterScene and DisposeScene to undo those steps. RegisterScene, UnRegisterScene,
 * DisposeScene and UpdateSceneObject return false when no scene is stored, and each calls a
 * virtual hook that subclasses override. Parameter changes come back out as
 * SceneObjectValueChanged, and the progress properties read whatever provider StartProgress
 * attached.
 */
using System;
using System.ComponentModel;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Geometry.Extensions;

namespace GalriVo.Geometry.Scenes {
    public class BaseSceneManager : ISceneManager, ISceneProgressProvider, INotifyPropertyChanged {
        // Members
        protected Scene initializedScene;
        /// <summary>
        /// Source for IsInProgress, TotalProgress and Progress; while it is null, these report
        /// false, 0 and 0.
        /// </summary>
        protected ISceneProgressProvider progressProvider;

        // Properties
        public bool IsInProgress {
            get {
                if (progressProvider == null) {
                    return false;
                }
                return progressProvider.IsInProgress;
            }
        }
        public int TotalProgress {
            get {
                if (progressProvider == null) {
                    return 0;
                }
                return progressProvider.TotalProgress;
            }
        }
        public int Progress {
            get {
                if (progressProvider == null) {
                    return 0;
                }
                return progressProvider.Progress;
            }
        }

        // Constructor
        public BaseSceneManager() : base() {
            this.initializedScene = null;
            this.progressProvider = null;
        }

        // Methods
        public Scene GetInitializedScene() {
            // Goes through the virtual hook so that a subclass can return a different scene; by
            // default this is the stored scene, or null before InitializeScene.
            return this.OnGetInitializedScene();
        }
        public bool InitializeScene(Scene inScene) {
            if (inScene == null) {
                return false;
            }
            // The scene is stored before OnInitializeScene runs, so the hook can read
            // initializedScene; if the hook returns false, the scene stays stored.
            this.initializedScene = inScene;
            return this.OnInitializeScene();
        }
        public bool StartProgress(ISceneProgressProvider inProgressProvider) {
            // A null provider returns true and leaves any existing provider and subscription as
            // they were.
            if (inProgressProvider == null) {
                return true;
            }
            this.progressProvider = inProgressProvider;
            this.progressProvider.PropertyChanged += this.ProgressProviderPropertyChanged;
            return true;
        }
        public bool EndProgress() {
            if (this.progressProvider != null) {
                // Only unsubscribes; progressProvider keeps its reference, so after EndProgress
                // the progress properties go on reading the last provider's values.
                this.progressProvider.PropertyChanged -= this.ProgressProviderPropertyChanged;
            }
            return true;
        }
        public bool RegisterScene() {
            if (this.initializedScene == null) {
                return false;
            }
            // The scene's parameter events are enabled before the handler is attached;
            // UnRegisterScene does the same two steps in reverse order.
            this.initializedScene.RegisterParametersEvent();
            this.initializedScene.ParameterValueChanged += this.SceneParameterValueChanged;
            // Scene's children
            int childCount = this.initializedScene.ChildrenCount;
            for (int i = 0; i < childCount; i++) {
                ISceneObject child = this.initializedScene.GetChild(i);
                child.RegisterParametersEvent();
                child.ParameterValueChanged += this.SceneParameterValueChanged;
            }
            return this.OnRegisterScene();
        }
        public bool UnRegisterScene() {
            if (this.initializedScene == null) {
                return false;
            }
            this.initializedScene.ParameterValueChanged -= this.SceneParameterValueChanged;
            this.initializedScene.UnregisterParametersEvent();
            // Scene's children
            int childCount = this.initializedScene.ChildrenCount;
            for (int i = 0; i < childCount; i++) {
                ISceneObject child = this.initializedScene.GetChild(i);
                child.ParameterValueChanged -= this.SceneParameterValueChanged;
                child.UnregisterParametersEvent();
            }
            return this.OnUnRegisterScene();
        }
        /// <summary>
        /// Drops the scene reference only when OnDisposeScene returns true; otherwise the scene
        /// stays stored and false is returned. No event subscriptions are removed here; that is
        /// done by UnRegisterScene.
        /// </summary>
        public bool DisposeScene() {
            if (this.initializedScene == null) {
                return false;
            }
            if (!this.OnDisposeScene()) {
                return false;
            }
            this.initializedScene = null;
            return true;
        }
        /// <summary>
        /// Finds the child by Guid, resolves the identifier string to a parameter type path, and
        /// lets that path deserialize the string and write the value onto the object. Any failed
        /// lookup returns false before anything is written, and the hook runs only after the write.
        /// </summary>
        public bool UpdateSceneObject(Guid inSceneObjectIdentifier, string inParameterTypePathIdentifier, string inSerializedValue) {
            if (this.initializedScene == null) {
                return false;
            }
            ISceneObject sceneObject = this.initializedScene.GetChildByIdentifier<ISceneObject>(inSceneObjectIdentifier);
            if (sceneObject == null) {
                return false;
            }
            IParameterTypePath parameterTypePath = inParameterTypePathIdentifier.GetParameterTypePathFromIdentifier();
            if (parameterTypePath == null) {
                return false;
            }
            parameterTypePath.SetValue(sceneObject, parameterTypePath.DeserializeValue(inSerializedValue));
            return this.OnUpdateSceneObject(inSceneObjectIdentifier, inParameterTypePathIdentifier, inSerializedValue);
        }
        // Events
        public event SceneObjectChangedEventHandler SceneObjectValueChanged;
        // Virtual
        protected virtual Scene OnGetInitializedScene() {
            return this.initializedScene;
        }
        protected virtual bool OnInitializeScene() {
            return true;
        }
        protected virtual bool OnRegisterScene() {
            return true;
        }
        protected virtual bool OnUnRegisterScene() {
            return true;
        }
        protected virtual bool OnDisposeScene() {
            return true;
        }
        protected virtual bool OnUpdateSceneObject(Guid inSceneObjectIdentifier, string inParameterTypePathIdentifier, string inSerializedValue) {
            return true;
        }
        // Members
        private void SceneParameterValueChanged(IParameter inSender, ParameterValueChangedEventArgs inE) {
            // Drops changes whose owner is not an ISceneObject; the others are re-raised with the
            // owner as the sender and, together with the changed parameter, in the event args.
            ISceneObject sceneObject = inE.Owner as ISceneObject;
            if (sceneObject == null) {
                return;
            }
            if (this.SceneObjectValueChanged != null) {
                this.SceneObjectValueChanged(sceneObject, new SceneObjectChangedEventArgs(sceneObject, inE.Parameter));
            }
        }
        // Events
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string inPropertyName) {
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(inPropertyName));
            }
        }
        private void ProgressProviderPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Relays only these three property names, each under the same name; the provider's
            // other notifications are ignored.
            if (string.Equals(e.PropertyName, "IsInProgress", StringComparison.Ordinal)) {
                this.OnPropertyChanged("IsInProgress");
            }
            if (string.Equals(e.PropertyName, "TotalProgress", StringComparison.Ordinal)) {
                this.OnPropertyChanged("TotalProgress");
            }
            if (string.Equals(e.PropertyName, "Progress", StringComparison.Ordinal)) {
                this.OnPropertyChanged("Progress");
            }
        }
    }
}
