/*
 * Follows the current scene document and provides that scene's AR environment, creating a new one
 * or asking the user which one to use. The Scene setter detaches from the old scene and resets
 * state through OnSceneChanged. It then waits, via HandleChanged and then GeneratedObjectChanged,
 * until the scene has a handle with a generated object before lookups are allowed. Reading
 * ArEnvironment while none is set either resolves one right away or records a pending request that
 * those handlers serve later. When the scene already holds environments, a delayed message box on
 * a background task chooses between creating a new one, reusing the last one, or turning off AR
 * item creation.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using GalriVo.Base;
using GalriVo.Base.ArFeatures;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.UI;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.ArFeatures
{
  public class ArFeaturesService : DefaultArFeaturesService
  {
    #region Data

    /// <summary>
    /// True while the message box task is pending; it blocks any further GetArEnvironment call.
    /// </summary>
    private Boolean newArEnvironmentMsgBoxIsOpen;
    private IScene scene;
    private IArEnvironment arEnvironment;
    /// <summary>
    /// Set after an environment is created without asking; it blocks later lookups until the scene
    /// changes.
    /// </summary>
    private Boolean initArEnvironment;
    /// <summary>
    /// True only once the scene has a handle with a generated object.
    /// </summary>
    private Boolean canGetArEnvironment;
    /// <summary>
    /// Pending request recorded by the ArEnvironment getter while lookups are not yet possible.
    /// </summary>
    private Boolean requestArEnvironment;
    #endregion

    #region Properties

    public IScene Scene
    {
      get => scene;
      set
      {
        // Ignoring the same scene keeps the event subscriptions from being added twice.
        if (scene == value)
        {
          return;
        }
        if (scene != null)
        {
          scene.HandleChanged -= SceneHandleChanged;
          if (scene.Handle != null)
          {
            scene.Handle.GeneratedObjectChanged -= SceneHandleGeneratedObjectChanged;
          }
        }
        scene = value;
        // Resets every flag, including canGetArEnvironment, so no lookup happens until readiness
        // is confirmed below.
        OnSceneChanged();
        if (scene == null)
        {
          return;
        }
        // The scene is not registered yet, so wait for its handle; SceneHandleChanged continues
        // the same check from there.
        if (scene.Handle == null)
        {
          scene.HandleChanged += SceneHandleChanged;
          return;
        }
        var generatedObject = scene.Handle.GetGeneratedObject();
        if (generatedObject == null)
        {
          scene.Handle.GeneratedObjectChanged += SceneHandleGeneratedObjectChanged;
          return;
        }
        // Only reached when a generated object exists, so this evaluates to true here.
        canGetArEnvironment = (scene != null) &&
          (scene.Handle != null) &&
          (scene.Handle.GetGeneratedObject() != null);
        if (canGetArEnvironment && requestArEnvironment)
        {
          GetArEnvironment();
        }
      }
    }
    /// <summary>
    /// Gets or sets the current environment to be used to display Mr Objects.
    /// </summary>
    public IArEnvironment ArEnvironment
    {
      get
      {
        // Lazy lookup: this call can still return null, either because only a request was recorded
        // or because the choice is made asynchronously.
        if (arEnvironment == null)
        {
          if (canGetArEnvironment)
          {
            GetArEnvironment();
          }
          else
          {
            requestArEnvironment = true;
          }
        }
        return arEnvironment;
      }
      private set
      {
        if (arEnvironment == value)
        {
          return;
        }
        arEnvironment = value;
        OnArEnvironmentChanged();
      }
    }
    #endregion

    #region Constructors
    public ArFeaturesService()
    {
      newArEnvironmentMsgBoxIsOpen = false;
      arEnvironment = null;
      initArEnvironment = false;
      canGetArEnvironment = false;
      requestArEnvironment = false;
    }

    public ArFeaturesService(ArFeaturesService inArFeaturesService)
      : this(inArFeaturesService, null)
    { }

    public ArFeaturesService(ArFeaturesService inArFeaturesService, CopyingInfos inInfos)
      : base(inArFeaturesService, inInfos)
    {
      newArEnvironmentMsgBoxIsOpen = false;
      arEnvironment = null;
      initArEnvironment = false;
    }
    #endregion

    #region Methods

    public override String ToString()
    {
      return "ArFeaturesService";
    }

    public override Boolean Equals(Object obj)
    {
      return Equals(obj as ArFeaturesService);
    }

    public override Int32 GetHashCode()
    {
      return RuntimeHelpers.GetHashCode(this);
    }

    /// <summary>
    /// Takes the scene of the current document if it is a scene document, then follows later
    /// document changes.
    /// </summary>
    protected override Boolean DoRun()
    {
      if (DocumentsStore.Current.CurrentDocument is ISceneDocument doc)
      {
        Scene = doc.Scene;
      }
      DocumentsStore.Current.CurrentDocumentChanged += OnCurrentDocumentChanged;
      return base.DoRun();
    }

    protected override Boolean DoShutdown()
    {
      DocumentsStore.Current.CurrentDocumentChanged -= OnCurrentDocumentChanged;
      return base.DoShutdown();
    }
    public Boolean Equals(ArFeaturesService other)
    {
      if (other == null)
      {
        return false;
      }
      return base.Equals(other);
    }
    public override Boolean Equalise(Object inOther)
    {
      var other = inOther as ArFeaturesService;
      if (other == null)
      {
        return false;
      }
      return base.Equalise(other);
    }
    public override Object Clone()
    {
      return new ArFeaturesService(this);
    }
    public override Object Copy(CopyingInfos inInfos)
    {
      return new ArFeaturesService(this);
    }
    private void OnSceneChanged()
    {
      initArEnvironment = false;
      canGetArEnvironment = false;
      requestArEnvironment = false;
      newArEnvironmentMsgBoxIsOpen = false;
      // Re-enabled for every scene, so a Cancel answer only affects the scene it was given for.
      CreateArItems = true;
      ArEnvironment = null;
      // manage arRenderItems (if any)
      ArMeshesManager?.OnSceneChanged();
      ArPlanesManager?.OnSceneChanged();
    }
    private void OnArEnvironmentChanged()
    {
      // arEnvironment changed previously : refresh the arRenderItems (if any)
      ArMeshesManager?.OnArEnvironmentChanged();
      ArPlanesManager?.OnArEnvironmentChanged();
      OnPropertyChanged(nameof(ArEnvironment),
        PropertyModifications.ArEnvironment);
    }
    private void GetArEnvironment()
    {
      // The pending request is cleared first, even when one of the checks below exits early.
      requestArEnvironment = false;
      if (newArEnvironmentMsgBoxIsOpen)
      {
        return;
      }
      if (initArEnvironment)
      {
        return;
      }
      IArEnvironment env = null;
      // The last environment in the scene's list is the candidate for reuse.
      if (scene.ArEnvironmentList != null && scene.ArEnvironmentList.Count > 0)
      {
        env = scene.ArEnvironmentList.Last();
      }
      if (env == null)
      {
        // create an ArEnvironment
        CreateNewArEnvironment();
        initArEnvironment = true;
        return;
      }
      // ask if the existing environment must be used or if it must be created
      newArEnvironmentMsgBoxIsOpen = true;
      // Captured so the continuation can detect that the scene changed while the box was open and
      // then ignore the answer.
      var askedScene = scene;
      Task.Run(async () =>
      {
        // Waits 3000 ms before showing the box; any exception from the box is turned into Cancel,
        // so t.Result below always has a value.
        await Task.Delay(3000).ConfigureAwait(false);
        try
        {
          var title = Geometry.Properties.Resources.ArEnvironment_Create_MsgBox_Title;
          var text = Geometry.Properties.Resources.ArEnvironment_Create_MsgBox_Text;
          return ApplicationContext.MessageBox(null, title, text,
            MsgBoxButton.YesNoCancel, MsgBoxIcon.QuestionMark, MsgBoxReturn.Yes);
        }
        catch (Exception)
        {
          return MsgBoxReturn.Cancel;
        }
      }).ContinueWith(t =>
      {
        try
        {
          if (scene != askedScene)
          {
            return;
          }
          // Cancel turns off AR item creation, Yes creates a new environment, and any other answer
          // reuses the last existing one.
          if (t.Result == MsgBoxReturn.Cancel)
          {
            CreateArItems = false;
            return;
          }
          if (t.Result == MsgBoxReturn.Yes)
          {
            // create an ArEnvironment
            CreateNewArEnvironment();
          }
          else
          {
            // use the existing ArEnvironment
            ArEnvironment = scene.ArEnvironmentList.Last();
          }
          // Every environment other than the chosen one is hidden, with false passed as the second
          // argument.
          foreach (var item in scene.ArEnvironmentList)
          {
            if (item != arEnvironment)
            {
              item.SetIsVisible(false, false);
            }
          }
        }
        finally
        {
          // Cleared unless the scene changed meanwhile, including on an exception, so later requests can ask again.
          if (scene == askedScene)
          {
            newArEnvironmentMsgBoxIsOpen = false;
          }
        }
      }).ConfigureAwait(false);
    }
    /// <summary>
    /// Creates a new ArEnvironment used by this instance to create ArRenderItems.
    /// </summary>
    private void CreateNewArEnvironment()
    {
      try
      {
        // Number for the default name: for example, with two existing environments n is 3; with no
        // scene or no list it is 1.
        var n = scene == null || scene.ArEnvironmentList == null ? 1 : scene.ArEnvironmentList.Count + 1;
        var env = new ArEnvironment();
        env.SetUserNameRaw(
          String.Format(Geometry.Properties.Resources.ArEnvironment_Username_F2, n, env.CreationDate.ToLocalTime().ToString("f")));
        // Parent links are set raw before the environment is added: the environment's parent is
        // the scene and each child's parent is the environment.
        env.SetParentRaw(scene);
        var meshes = new ArMeshes();
        meshes.SetUserNameRaw(ArMeshes.LocalizedClassName);
        meshes.SetParentRaw(env);
        env.SetMeshesRaw(meshes);
        var planes = new ArPlanes();
        planes.SetUserNameRaw(ArPlanes.LocalizedClassName);
        planes.SetParentRaw(env);
        env.SetPlanesRaw(planes);

        // The environment is added to the scene before it becomes current; if anything throws, the
        // exception is logged and ArEnvironment stays unchanged.
        scene.AddArEnvironment(env, true, HandleContext.Default, false);
        ArEnvironment = env;
      }
      catch (Exception e)
      {
        LogHelper.Exception(nameof(ArFeaturesService), e);
      }
    }
    /// <summary>
    /// Called when the current document change.
    /// </summary>
    private void OnCurrentDocumentChanged(Object sender, CurrentDocumentChangedEventArgs inE)
    {
      // A document that is not a scene document leaves the current Scene as it is.
      if (inE.CurrentDocument is ISceneDocument doc)
      {
        Scene = doc.Scene;
      }
    }
    /// <summary>
    /// Called when scene handle changes (Scene was registered).
    /// </summary>
    private void SceneHandleChanged(ISceneObject inSender, HandleChangedEventArgs inE)
    {
      // One-shot handler that unsubscribes itself, then repeats the Scene setter's check for a
      // generated object.
      scene.HandleChanged -= SceneHandleChanged;
      var generatedObject = scene.Handle.GetGeneratedObject();
      if (generatedObject == null)
      {
        scene.Handle.GeneratedObjectChanged += SceneHandleGeneratedObjectChanged;
        return;
      }
      canGetArEnvironment = (scene != null) &&
        (scene.Handle != null) &&
        (scene.Handle.GetGeneratedObject() != null);
      if (canGetArEnvironment && requestArEnvironment)
      {
        GetArEnvironment();
      }
    }
    /// <summary>
    /// Called when scene handle generated object changes.
    /// </summary>
    private void SceneHandleGeneratedObjectChanged(IHandleTo inSender, GeneratedObjectChangedEventArgs inEvent)
    {
      // One-shot handler that unsubscribes itself; it serves a pending request once the generated
      // object exists.
      scene.Handle.GeneratedObjectChanged -= SceneHandleGeneratedObjectChanged;
      canGetArEnvironment = (scene != null) &&
        (scene.Handle != null) &&
        (scene.Handle.GetGeneratedObject() != null);
      if (canGetArEnvironment && requestArEnvironment)
      {
        GetArEnvironment();
      }
    }
    #endregion
  }
}
