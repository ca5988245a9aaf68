/*
 * A selection dialog's view model that finds assemblies in an IScene by one of several criteria: a
 * user name substring, a layer, a shape color, a shape material, or membership in the same
 * AssemblyOccurrence as a reference assembly. Setting a reference property or RespectCase runs
 * Find, which searches only for the current CustomSelection mode and stores the matching set in
 * that mode's result property, or null when nothing matches. Each mode keeps its own result, so
 * switching modes shows whatever was last found for that mode. Callers then read the result for
 * the current mode as AssemblyReference or SceneObjectReference wrappers.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base;
using GalriVo.Base.Geometry;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Commands
{
    /// <summary>
    /// The title goes to the ViewModel base class. All change notification goes through
    /// OnPropertyChanged with the property name written as a string literal, so renaming a property
    /// means updating its string too.
    /// </summary>
    public sealed class CustomSelectionViewModel : ViewModel
    {

        /// <summary>
        /// The name, color and material searches read this scene; the layer and occurrence searches
        /// do not. The constructor does not check it, so a null scene only fails, with a
        /// NullReferenceException, when one of those three searches runs.
        /// </summary>
        private readonly IScene scene;

        #region Constructor

        /// <summary>
        /// Starts in AllOccurrences mode with every reference null. Every result stays null until a
        /// search succeeds. RespectCase is false until set, so name searches ignore case by
        /// default.
        /// </summary>
        public CustomSelectionViewModel(String inTitle, IScene inScene)
            : base(inTitle)
        {
            scene = inScene;

            // Valor iniciar
            this.customSelection           = CustomSelectionType.AllOccurrences;
            this.byNameReference           = null;
            this.byLayerReference          = null;
            this.byColorReference          = null;
            this.byMaterialReference       = null;
            this.byOccurrenceReference     = null;

        }

        #endregion //Constructor

        #region Properties

        private CustomSelectionType customSelection;
        /// <summary>
        /// Changing the mode only raises the notification and does not call Find. The result for
        /// the new mode stays as it was until a reference or RespectCase changes.
        /// </summary>
        public CustomSelectionType CustomSelection
        {
            get { return this.customSelection; }
            set
            {
                if (this.customSelection == value) return;
                this.customSelection = value;
                this.OnPropertyChanged("CustomSelection");
            }
        }

        private String byNameReference;
        public String ByNameReference
        {
            get { return this.byNameReference; }
            set
            {
                // Equality is exact whatever the case mode, so typing "Bolt"
                // over "bolt" stores the new text and searches again.
                if (String.Equals(this.byNameReference, value, StringComparison.Ordinal)) return;
                this.byNameReference = value;
                // Find runs before this property's own notification, so a ByNameResult change,
                // when the mode is ByUserName, is raised ahead of the ByNameReference change.
                this.Find();
                this.OnPropertyChanged("ByNameReference");
            }
        }

        private Boolean respectCase;
        /// <summary>
        /// The flag is read only by the name search. It is compared at the time Find runs, not
        /// stored with any result.
        /// </summary>
        public Boolean RespectCase
        {
            get { return this.respectCase; }
            set
            {
                if (this.respectCase == value) return;
                this.respectCase = value;
                // Refazer a busca
                this.Find();
                this.OnPropertyChanged("RespectCase");
            }
        }

        private Layer byLayerReference;
        public Layer ByLayerReference
        {
            get { return this.byLayerReference; }
            set
            {
                // Object.Equals returns true for two nulls or for the same instance, and otherwise
                // defers to Layer's Equals. A layer that compares equal to the current one does
                // not trigger a new search.
                if (Object.Equals(byLayerReference, value)) return;
                this.byLayerReference = value;
                // Refazer a busca
                this.Find();
                this.OnPropertyChanged("ByLayerReference");
            }
        }

        private Color byColorReference;
        public Color ByColorReference
        {
            get { return this.byColorReference; }
            set
            {
                // As with the layer, a color that compares equal through Color.Equals is ignored,
                // even if it is a different instance.
                if (Object.Equals(this.byColorReference, value))return;
                this.byColorReference = value;
                // Refazer a busca
                this.Find();
                this.OnPropertyChanged("ByColorReference");
            }
        }

        private IMaterial byMaterialReference;
        public IMaterial ByMaterialReference
        {
            get { return this.byMaterialReference; }
            set
            {
                // Only the same instance counts as unchanged here. A distinct material object,
                // even one its Equals would match, replaces the reference and runs a new search.
                if (Object.ReferenceEquals(this.byMaterialReference, value)) return;
                this.byMaterialReference = value;
                // Refazer a busca
                this.Find();
                this.OnPropertyChanged("ByMaterialReference");
            }
        }

        private IAssembly byOccurrenceReference;
        public IAssembly ByOccurrenceReference
        {
            get { return this.byOccurrenceReference; }
            set
            {
                // Same rule as the material: only the identical assembly instance is ignored. Any
                // other assignment, including null, reruns the search.
                if (Object.ReferenceEquals(this.byOccurrenceReference, value)) return;
                this.byOccurrenceReference = value;
                // Refazer a busca
                this.Find();
                this.OnPropertyChanged("ByOccurrenceReference");
            }
        }

        // Variavel usada para guardar o resultado da procura por nome
        private HashSet<IAssembly> byNameResult;
        /// <summary>
        /// Find always assigns either a newly built set or null. The reference check therefore
        /// raises a notification for every successful search, but not when null replaces null.
        /// </summary>
        public HashSet<IAssembly> ByNameResult
        {
            get { return this.byNameResult; }
            set
            {
                if (Object.ReferenceEquals(this.byNameResult, value)) return;
                this.byNameResult = value;
                this.OnPropertyChanged("ByNameResult");
            }
        }

        // Variavel usada para guardar o resultado da procura por camada
        private HashSet<IAssembly> byLayerResult;
        public HashSet<IAssembly> ByLayerResult
        {
            get { return this.byLayerResult; }
            set
            {
                if (Object.ReferenceEquals(this.byLayerResult, value)) return;
                this.byLayerResult = value;
                this.OnPropertyChanged("ByLayerResult");
            }
        }

        // Variavel usada para guardar o resultado da procura por cor
        private HashSet<IAssembly> byColorResult;
        public HashSet<IAssembly> ByColorResult
        {
            get { return this.byColorResult; }
            set
            {
                if (Object.ReferenceEquals(this.byColorResult, value)) return;
                this.byColorResult = value;
                this.OnPropertyChanged("ByColorResult");
            }
        }

        // Variavel usada para guardar o resultado da procura por material
        private HashSet<IAssembly> byMaterialResult;
        public HashSet<IAssembly> ByMaterialResult
        {
            get { return this.byMaterialResult; }
            set
            {
                if (Object.ReferenceEquals(this.byMaterialResult, value)) return;
                this.byMaterialResult = value;
                this.OnPropertyChanged("ByMaterialResult");
            }
        }

        // Variavel usada para guardar o resultado da procura por ocorrencia
        private HashSet<IAssembly> byOccurrenceResult;
        public HashSet<IAssembly> ByOccurrenceResult
        {
            get { return this.byOccurrenceResult; }
            set
            {
                if (Object.ReferenceEquals(this.byOccurrenceResult, value)) return;
                this.byOccurrenceResult = value;
                this.OnPropertyChanged("ByOccurrenceResult");
            }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Converts the current mode's result into assembly references. It returns null when the
        /// mode's result is null, and also for any mode value the switch does not list.
        /// </summary>
        public List<IAssemblyReference> ResultToAssemblyReferenceList()
        {
            List<IAssemblyReference> referenceList = null;

            switch (customSelection)
            {
                case CustomSelectionType.ByUserName:
                    {
                        referenceList = this.ByNameResultToAssemblyReferenceList();
                    }
                    break;
                case CustomSelectionType.ByLayer:
                    {
                        referenceList = this.ByLayerResultToAssemblyReferenceList();
                    }
                    break;
                case CustomSelectionType.ByColor:
                    {
                        referenceList = this.ByColorResultToAssemblyReferenceList();
                    }
                    break;
                case CustomSelectionType.ByMaterial:
                    {
                        referenceList = this.ByMaterialResultToAssemblyReferenceList();
                    }
                    break;
                // All three occurrence modes read the one shared occurrence result, because
                // TryFind fills ByOccurrenceResult for each of them.
                case CustomSelectionType.AllOccurrences:
                case CustomSelectionType.OccurrencesSameOrientation:
                case CustomSelectionType.OccurrencesSamePlane:
                    {
                        referenceList = this.ByOccurrenceResultToAssemblyReferenceList();
                    }
                    break;
            }
            return referenceList;
        }

        /// <summary>
        /// Mirrors ResultToAssemblyReferenceList, but wraps each assembly in a
        /// SceneObjectReference. The mode-to-result mapping is the same, including the shared
        /// occurrence result.
        /// </summary>
        public List<ISceneObjectReference> ResultToScenObjectReferenceList()
        {
            List<ISceneObjectReference> referenceList = null;

            switch (customSelection)
            {
                case CustomSelectionType.ByUserName:
                    {
                        referenceList = this.ByNameResultToSceneObjectReferenceList();
                    }
                    break;
                case CustomSelectionType.ByLayer:
                    {
                        referenceList = this.ByLayerResultToSceneObjectReferenceList();
                    }
                    break;
                case CustomSelectionType.ByColor:
                    {
                        referenceList = this.ByColorResultToSceneObjectReferenceList();
                    }
                    break;
                case CustomSelectionType.ByMaterial:
                    {
                        referenceList = this.ByMaterialResultToSceneObjectReferenceList();
                    }
                    break;
                case CustomSelectionType.AllOccurrences:
                case CustomSelectionType.OccurrencesSameOrientation:
                case CustomSelectionType.OccurrencesSamePlane:
                    {
                        referenceList = this.ByOccurrenceResultToSceneObjectReferenceList();
                    }
                    break;
            }
            return referenceList;
        }

        /// <summary>
        /// Every call builds a new list and new AssemblyReference wrappers, so two calls never
        /// return the same objects. A null result gives null, never an empty list.
        /// </summary>
        public List<IAssemblyReference> ByNameResultToAssemblyReferenceList()
        {
            // Find stores null whenever a search has no match, so callers must expect null rather
            // than an empty list both before any search and after an unsuccessful one.
            if (this.byNameResult == null) return null;
            // Cria a lista de referencias a montagem a partir de uma das listas internas
            List<IAssemblyReference> referenceList = new List<IAssemblyReference>(this.byNameResult.Count);
            // The list follows the HashSet's enumeration order, which is not the scene order.
            // Callers that need a stable order must sort it themselves.
            foreach (IAssembly assembly in this.byNameResult)
            {
                referenceList.Add(new AssemblyReference(assembly));
            }
            return referenceList;
        }

        /// <summary>
        /// Same shape as the assembly-reference variant: null passes through, and otherwise there
        /// is one new SceneObjectReference per stored assembly.
        /// </summary>
        public List<ISceneObjectReference> ByNameResultToSceneObjectReferenceList()
        {
            if (this.byNameResult == null) return null;
            // Cria a lista de referencias a montagem a partir de uma das listas internas
            List<ISceneObjectReference> referenceList = new List<ISceneObjectReference>(this.byNameResult.Count);
            foreach (IAssembly assembly in this.byNameResult)
            {
                referenceList.Add(new SceneObjectReference(assembly));
            }
            return referenceList;
        }

        /// <summary>
        /// Converts the layer result. The set was filled by TryFindByLayer, so every member came
        /// from the layer's own object list.
        /// </summary>
        public List<IAssemblyReference> ByLayerResultToAssemblyReferenceList()
        {
            if (this.byLayerResult == null) return null;
            // Cria a lista de referencias a montagem a partir de uma das listas internas pre-calculadas
            List<IAssemblyReference> referenceList = new List<IAssemblyReference>(this.byLayerResult.Count);
            foreach (IAssembly assembly in this.byLayerResult)
            {
                referenceList.Add(new AssemblyReference(assembly));
            }
            return referenceList;
        }

        public List<ISceneObjectReference> ByLayerResultToSceneObjectReferenceList()
        {
            if (this.byLayerResult == null) return null;
            // Cria a lista de referencias a montagem a partir de uma das listas internas pre-calculadas
            List<ISceneObjectReference> referenceList = new List<ISceneObjectReference>(this.byLayerResult.Count);
            foreach (IAssembly assembly in this.byLayerResult)
            {
                referenceList.Add(new SceneObjectReference(assembly));
            }
            return referenceList;
        }

        /// <summary>
        /// Converts the color result. It holds parent assemblies, not the matching shapes
        /// themselves.
        /// </summary>
        public List<IAssemblyReference> ByColorResultToAssemblyReferenceList()
        {
            if (this.byColorResult == null) return null;
            // Cria a lista de referencias a montagem a partir de uma das listas internas
            List<IAssemblyReference> referenceList = new List<IAssemblyReference>(this.byColorResult.Count);
            foreach (IAssembly assembly in this.byColorResult)
            {
                referenceList.Add(new AssemblyReference(assembly));
            }
            return referenceList;
        }

        public List<ISceneObjectReference> ByColorResultToSceneObjectReferenceList()
        {
            if (this.byColorResult == null) return null;
            // Cria a lista de referencias a montagem a partir de uma das listas internas
            List<ISceneObjectReference> referenceList = new List<ISceneObjectReference>(this.byColorResult.Count);
            foreach (IAssembly assembly in this.byColorResult)
            {
                referenceList.Add(new SceneObjectReference(assembly));
            }
            return referenceList;
        }

        /// <summary>
        /// Converts the material result. It holds parent assemblies under the same whole-parent
        /// rule as the color search.
        /// </summary>
        public List<IAssemblyReference> ByMaterialResultToAssemblyReferenceList()
        {
            if (this.byMaterialResult == null) return null;
            // Cria a lista de referencias a montagem a partir de uma das listas internas
            List<IAssemblyReference> referenceList = new List<IAssemblyReference>(this.byMaterialResult.Count);
            foreach (IAssembly assembly in this.byMaterialResult)
            {
                referenceList.Add(new AssemblyReference(assembly));
            }
            return referenceList;
        }

        public List<ISceneObjectReference> ByMaterialResultToSceneObjectReferenceList()
        {
            if (this.byMaterialResult == null) return null;
            // Cria a lista de referencias a montagem a partir de uma das listas internas
            List<ISceneObjectReference> referenceList = new List<ISceneObjectReference>(this.byMaterialResult.Count);
            foreach (IAssembly assembly in this.byMaterialResult)
            {
                referenceList.Add(new SceneObjectReference(assembly));
            }
            return referenceList;
        }

        /// <summary>
        /// Converts the occurrence result, which all three occurrence modes share.
        /// </summary>
        public List<IAssemblyReference> ByOccurrenceResultToAssemblyReferenceList()
        {
            if (this.byOccurrenceResult == null) return null;
            // Cria a lista de referencias a montagem a partir de uma das listas internas
            List<IAssemblyReference> referenceList = new List<IAssemblyReference>(this.byOccurrenceResult.Count);
            foreach (IAssembly assembly in this.byOccurrenceResult)
            {
                referenceList.Add(new AssemblyReference(assembly));
            }
            return referenceList;
        }

        public List<ISceneObjectReference> ByOccurrenceResultToSceneObjectReferenceList()
        {
            if (this.byOccurrenceResult == null) return null;
            // Cria a lista de referencias a montagem a partir de uma das listas internas pre-calculadas
            List<ISceneObjectReference> referenceList = new List<ISceneObjectReference>(this.byOccurrenceResult.Count);
            foreach (IAssembly assembly in this.byOccurrenceResult)
            {
                referenceList.Add(new SceneObjectReference(assembly));
            }
            return referenceList;
        }

        /// <summary>
        /// Reruns the search for the current mode and publishes the outcome only through the
        /// matching result property.
        /// </summary>
        public void Find()
        {
            HashSet<IAssembly> assemblySet;
            // Both the boolean and the out set are dropped here. The property assignment inside
            // TryFind is the only effect callers see.
            this.TryFind(out assemblySet);
        }

        /// <summary>
        /// Dispatches on the mode and writes only that mode's result property, leaving the other
        /// four untouched. On success it stores the found set; on failure it stores null. The out
        /// set always matches what was stored.
        /// </summary>
        private Boolean TryFind(out HashSet<IAssembly> outAssemblySet)
        {
            switch (this.customSelection)
            {
                case CustomSelectionType.ByUserName:
                    {
                        // The reference is read through its public getter. A reference left at
                        // null makes the sub-search return false, so the result is cleared.
                        if (this.TryFindByName(this.ByNameReference, out outAssemblySet))
                        {
                            this.ByNameResult = outAssemblySet;
                            return true;
                        }
                        // A failed search sets the result to null instead of an empty set, which
                        // is why the conversion methods return null in that case.
                        this.ByNameResult = null;
                        return false;
                    }
                case CustomSelectionType.ByLayer:
                    {
                        if (this.TryFindByLayer(this.ByLayerReference, out outAssemblySet))
                        {
                            this.ByLayerResult = outAssemblySet;
                            return true;
                        }
                        this.ByLayerResult = null;
                        return false;
                    }
                case CustomSelectionType.ByColor:
                    {
                        if (this.TryFindByColor(this.ByColorReference, out outAssemblySet))
                        {
                            this.ByColorResult = outAssemblySet;
                            return true;
                        }
                        this.ByColorResult = null;
                        return false;
                    }
                case CustomSelectionType.ByMaterial:
                    {
                        if (this.TryFindByMaterial(this.ByMaterialReference, out outAssemblySet))
                        {
                            this.ByMaterialResult = outAssemblySet;
                            return true;
                        }
                        this.ByMaterialResult = null;
                        return false;
                    }
                // AllOccurrences, OccurrencesSameOrientation and OccurrencesSamePlane each call
                // TryFindByOccurrence with the same reference and store into the same property, so
                // the three produce identical results here.
                case CustomSelectionType.AllOccurrences:
                    {
                        if (this.TryFindByOccurrence(this.ByOccurrenceReference, out outAssemblySet))
                        {
                            this.ByOccurrenceResult = outAssemblySet;
                            return true;
                        }
                        this.ByOccurrenceResult = null;
                        return false;
                    }
                case CustomSelectionType.OccurrencesSameOrientation:
                    {
                        if (this.TryFindByOccurrence(this.ByOccurrenceReference, out outAssemblySet))
                        {
                            this.ByOccurrenceResult = outAssemblySet;
                            return true;
                        }
                        this.ByOccurrenceResult = null;
                        return false;
                    }
                case CustomSelectionType.OccurrencesSamePlane:
                    {
                        if (this.TryFindByOccurrence(this.ByOccurrenceReference, out outAssemblySet))
                        {
                            this.ByOccurrenceResult = outAssemblySet;
                            return true;
                        }
                        this.ByOccurrenceResult = null;
                        return false;
                    }
                // This is reached only for a mode value the switch does not list. No result
                // property changes.
                default:
                    outAssemblySet = null;
                    return false;
            }
        }

        /// <summary>
        /// Collects selectable assemblies whose UserName contains the reference text. Assemblies
        /// with a null or empty UserName are skipped. It returns true only when at least one
        /// assembly is found.
        /// </summary>
        private Boolean TryFindByName(String inReferenceName, out HashSet<IAssembly> outAssemblySet)
        {
            outAssemblySet = null;
            if (String.IsNullOrEmpty(inReferenceName)) return false;
            // References shorter than three characters never search: "Bo" returns false, so
            // ByNameResult becomes null, while "Bol" searches.
            if (inReferenceName.Length < 3) return false;

            // Duplicate detection in the set follows SceneObjectReferenceEqualityComparer, not
            // IAssembly's own equality.
            outAssemblySet = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());

            // The case flag picks between the two loops, which differ only in the StringComparison
            // they pass to IndexOf.
            if (this.respectCase)
            {
                foreach (IAssembly assembly in scene.AssemblyList)
                {
                    if (!assembly.IsSelectable) continue;
                    if (String.IsNullOrEmpty(assembly.UserName)) continue;
                    // The match is a culture-sensitive substring test. With RespectCase off,
                    // "bolt" finds "Anchor Bolt M8"; with it on, it does not. The outcome can
                    // depend on the thread's current culture.
                    if (assembly.UserName.IndexOf(inReferenceName, StringComparison.CurrentCulture) < 0) continue;// Nao encontrado
                    outAssemblySet.Add(assembly);
                }
            }
            else
            {
                foreach (IAssembly assembly in scene.AssemblyList)
                {
                    if (!assembly.IsSelectable) continue;
                    if (String.IsNullOrEmpty(assembly.UserName)) continue;
                    if (assembly.UserName.IndexOf(inReferenceName, StringComparison.CurrentCultureIgnoreCase) < 0) continue;// Nao encontrado
                    outAssemblySet.Add(assembly);
                }
            }
            return (outAssemblySet.Count > 0);
        }

        /// <summary>
        /// Takes every object in the layer's SceneObjectList that is an IAssembly and ignores the
        /// scene. A null layer returns false with a null set.
        /// </summary>
        private Boolean TryFindByLayer(Layer inReferenceLayer, out HashSet<IAssembly> outAssemblySet)
        {
            outAssemblySet = null;
            if (inReferenceLayer == null) return false;

            outAssemblySet = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            // No IsSelectable check is made here, unlike the name and color searches, so every
            // IAssembly in the layer's list is kept.
            foreach (ISceneObject sceneObject in inReferenceLayer.SceneObjectList)
            {
                IAssembly assembly = sceneObject as IAssembly;
                if (assembly == null) continue;
                outAssemblySet.Add(assembly);
            }
            return (outAssemblySet.Count > 0);
        }

        /// <summary>
        /// Works in two passes. First it collects the selectable shapes whose Color equals the
        /// reference. Then it promotes to the result each parent assembly whose children are all in
        /// that shape set.
        /// </summary>
        private Boolean TryFindByColor(Color inReferenceColor, out HashSet<IAssembly> outAssemblySet)
        {
            outAssemblySet = null;
            if (inReferenceColor == null) return false;

            outAssemblySet = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            HashSet<IShape> shapeSet = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            foreach (IShape shape in scene.ShapeList)
            {
                // Only selectable shapes enter the set. A non-selectable shape therefore stops its
                // parent from qualifying under the all-children rule.
                if (!shape.IsSelectable) continue;
                Color color = shape.Color;
                if (color == null) continue;
                if (color.Equals(inReferenceColor))
                {
                    shapeSet.Add(shape);
                }
            }
            //Validar se Shape pertence inteiro dentro de outro assembly 
            foreach (IShape shape in shapeSet)
            {
                // Shapes whose Parent is not an IAssembly contribute nothing. The parent's own
                // IsSelectable is not consulted.
                IAssembly parentAssembly = shape.Parent as IAssembly;
                if (parentAssembly != null)
                {
                    // A parent with a single child is added without checking the children.
                    if (parentAssembly.ChildrenCount == 1)
                    {
                        outAssemblySet.Add(parentAssembly);
                    }
                    else
                    {
                        // A parent with three shape children, two red and one blue, fails on the
                        // blue child when red is searched. With all three red it qualifies, and
                        // the set absorbs the repeat adds as each red child reaches it.
                        Boolean flagAllChildren = true;
                        for (int i = 0; i < parentAssembly.ChildrenCount; i++)
                        {
                            IShape childShape = parentAssembly.GetChild(i) as IShape;
                            // A child that is not an IShape, such as a nested assembly,
                            // disqualifies a parent that has more than one child.
                            if (childShape == null)
                            {
                                flagAllChildren = false;
                                break;
                            }

                            if (!shapeSet.Contains(childShape))
                            {
                                flagAllChildren = false;
                                break;
                            }
                        }
                        if (flagAllChildren)
                        {
                            outAssemblySet.Add(parentAssembly);
                        }
                    }
                }
            }
            return (outAssemblySet.Count > 0);
        }

        /// <summary>
        /// Same two-pass rule as the color search, matching shapes whose Material equals the
        /// reference.
        /// </summary>
        private Boolean TryFindByMaterial(IMaterial inReferenceMaterial, out HashSet<IAssembly> outAssemblySet)
        {
            outAssemblySet = null;
            if (inReferenceMaterial == null) return false;

            outAssemblySet = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            HashSet<IShape> shapeSet = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            // Unlike the color search, shapes are not filtered by IsSelectable here, so every
            // shape with an equal material enters the set.
            foreach (IShape shape in scene.ShapeList)
            {
                IMaterial material = shape.Material;
                if (material == null) continue;
                if (material.Equals(inReferenceMaterial))
                {
                    shapeSet.Add(shape);
                }
            }
            //Validar se Shape pertence inteiro dentro de outro assembly 
            foreach (IShape shape in shapeSet)
            {
                // Parents are promoted under the same rule: a single-child parent directly,
                // otherwise only when every child is a shape in the set.
                IAssembly parentAssembly = shape.Parent as IAssembly;
                if (parentAssembly != null)
                {
                    if (parentAssembly.ChildrenCount == 1)
                    {
                        outAssemblySet.Add(parentAssembly);
                    }
                    else
                    {
                        Boolean flagAllChildren = true;
                        for (int i = 0; i < parentAssembly.ChildrenCount; i++)
                        {
                            IShape childShape = parentAssembly.GetChild(i) as IShape;
                            if (childShape == null)
                            {
                                flagAllChildren = false;
                                break;
                            }

                            if (!shapeSet.Contains(childShape))
                            {
                                flagAllChildren = false;
                                break;
                            }
                        }
                        if (flagAllChildren)
                        {
                            outAssemblySet.Add(parentAssembly);
                        }
                    }
                }
            }
            return (outAssemblySet.Count > 0);
        }

        /// <summary>
        /// Finds the occurrence that owns the reference assembly, then gathers the topmost
        /// selectable assemblies beneath that occurrence. A null reference, or one with no such
        /// owner, returns false with a null set.
        /// </summary>
        private Boolean TryFindByOccurrence(IAssembly inReferenceAssembly, out HashSet<IAssembly> outAssemblySet)
        {
            outAssemblySet = null;
            if (inReferenceAssembly == null) return false;

            ISceneObject parent = inReferenceAssembly.Parent;
            // The walk starts at the parent, never the reference itself. It stops at the first
            // ancestor that is selectable or is an AssemblyOccurrence. With reference, then a
            // non-selectable group, then an occurrence, it stops at the occurrence. If the group
            // were selectable, it would stop at the group instead.
            while (parent != null)
            {
                if (parent.IsSelectable) break;
                if (parent is AssemblyOccurrence) break;
                parent = parent.Parent;
            }

            // Only an AssemblyOccurrence stop leads to a search. Stopping at a selectable
            // non-occurrence ancestor, or running past the root, leaves the set null.
            AssemblyOccurrence occurrence = parent as AssemblyOccurrence;
            if (occurrence != null)
            {
                outAssemblySet = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
                GetAssemblies(occurrence, outAssemblySet);
            }

            // The null check covers the case where no occurrence was found and the set was never
            // created.
            return outAssemblySet != null && outAssemblySet.Count > 0;
        }

        /// <summary>
        /// Depth-first walk that adds each selectable child assembly without descending into it,
        /// and descends only through non-selectable ones. GetAssembly must not return null here, or
        /// the IsSelectable read throws.
        /// </summary>
        private static void GetAssemblies(IAssembly inParent, HashSet<IAssembly> set)
        {
            for (int i = 0; i < inParent.AssembliesCount; i++)
            {
                IAssembly assembly = inParent.GetAssembly(i);
                // An occurrence holding A (selectable) and B (not selectable, with selectable
                // child C) yields {A, C}. Anything under A is never visited.
                if (assembly.IsSelectable)
                {
                    set.Add(assembly);
                }
                else
                {
                    GetAssemblies(assembly, set);
                }
            }
        }

        #endregion //Methods
    }
}
