/*
 * Turns a read shape representation into assemblies. SetItem sorts each incoming item into a shape
 * list or a shapes-container list. AfterReadingFile then moves the containers' non-null shapes
 * into the shape list, installs that list on ShapesAssembly with every shape parented to it, and
 * adds the chosen assembly to the file. GetAssembly and TryGetSourceAssembly choose between the
 * two assemblies from those lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.RW.Express;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.Geometry;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Curves;

namespace GalriVo.RW.Geometry.Step.Items
{
    public class ShapeRepresentation : Representation
    {
        /// <summary>
        /// Outer assembly; it gains ShapesAssembly as a member only when it already holds
        /// assemblies and shapes or containers were read.
        /// </summary>
        public AssembliesAssembly AssembliesAssembly;
        protected ShapesAssembly ShapesAssembly;
        /// <summary>
        /// Holds shapes given directly through SetItem and, after AfterReadingFile, also the shapes
        /// taken out of containers.
        /// </summary>
        protected List<IShape> shapeList = new List<IShape>();
        /// <summary>
        /// Containers recorded by SetItem; their shapes are extracted only in AfterReadingFile.
        /// </summary>
        protected List<IShapesContainer> shapesContainerList = new List<IShapesContainer>(10);

        public ShapeRepresentation() : base()
        {
            AssembliesAssembly = new AssembliesAssembly();
            ShapesAssembly     = new ShapesAssembly();
            ShapesAssembly.SetUserNameRaw("Geometry");
        }

        public virtual bool IsBaseShapeRepresentation()
            => true;
        
        /// <summary>
        /// Keeps the representation and both assemblies under the same name.
        /// </summary>
        public override void SetName(string inName)
        {
            base.SetName(inName);
            AssembliesAssembly.SetUserNameRaw(inName);
            ShapesAssembly.SetUserNameRaw(inName);
        }
        public override void SetItems(List<IRepresentationItem> inItems)
        {
            base.SetItems(inItems);
            // Only grows shapeList's capacity to fit the items, for example from 0 to 5 for five
            // items; the items themselves are sorted one by one in SetItem.
            if (inItems != null && shapeList.Capacity < inItems.Count)
            {
                shapeList.Capacity = inItems.Count;
            }
        }
        public override void SetItem(int inIndix, IRepresentationItem inItem)
        {
            base.SetItem(inIndix, inItem);
            // An item that is both IShape and IShapesContainer counts only as a shape; items of
            // neither kind are stored in Rep but not tracked here.
            if (inItem is IShape ishape)
            {
                shapeList.Add(ishape);
            }
            else if (inItem is IShapesContainer ishapesContainer)
            {
                shapesContainerList.Add(ishapesContainer);
            }
        }
        
        /// <summary>
        /// Should run after all SetItem calls, since the lists they fill decide what goes into the
        /// assembly.
        /// </summary>
        public override void AfterReadingFile(ExpressFile inFile, IBinder inBinder)
        {
            base.AfterReadingFile(inFile, inBinder);

            // ajout des shapes au ShapesAssembly
            for (int indix = 0; indix < shapesContainerList.Count; ++indix)
            {
                // Example: with two direct shapes, a container of three shapes of which one is
                // null adds two more, giving four in shapeList.
                var shapesContainer = shapesContainerList[indix];
                if (shapesContainer != null)
                {
                    // Transfert des shapes du conteneur dans la liste
                    for (int containerIndix = 0; containerIndix < shapesContainer.ShapesCount; containerIndix++)
                    {
                        var shape = shapesContainer.GetShape(containerIndix);
                        if (shape != null)
                        {
                            shapeList.Add(shape);
                        }
                    }
                }
            }

            // With no shapes at all, ShapesAssembly's list and the parent links are left
            // untouched.
            if (shapeList.Count > 0)
            {
                // modification de la liste de shapes de l'assembly, et rattachement des shapes à l'assembly.
                ShapesAssembly.SetShapeListRaw(new ObservableCollection<IShape>(shapeList));
                // Each shape's parent link points back at ShapesAssembly, matching the list just
                // installed.
                foreach (var shape in shapeList)
                {
                    shape.SetParentRaw(ShapesAssembly);                
                }
            }
            
            // Added after Rep, which the base call already put into the file items.
            IAssembly assembly = GetAssembly();
            if (assembly != null)
                inFile.Items.Add(assembly);
        }

        /// <summary>
        /// Unlike GetAssembly, this returns AssembliesAssembly rather than ShapesAssembly when the
        /// outer assembly has members; it returns false with a null assembly only when both lists
        /// are empty.
        /// </summary>
        public virtual bool TryGetSourceAssembly(out IAssembly outAssembly)
        {
            // If we have shapeList or shapesContainerList, then need to return some Assembly.
            if (shapeList.Count > 0 || shapesContainerList.Count > 0)
            {
                if (AssembliesAssembly.AssembliesCount > 0)
                {
                    bool hasShapesAssembly = false;
                    for (int indix = 0; indix < AssembliesAssembly.AssembliesCount; ++indix)
                    {
                        var assembly = AssembliesAssembly.GetAssembly(indix);
                        if (assembly == ShapesAssembly)
                        {
                            hasShapesAssembly = true;
                            break;
                        }
                    }
                    if (hasShapesAssembly == false)
                    {
                        AssembliesAssembly.AddAssemblyRaw(ShapesAssembly);
                    }

                    outAssembly = AssembliesAssembly;
                    return true;
                }
                else
                {
                    // With no outer assemblies, the shapes assembly alone is the source.
                    outAssembly = ShapesAssembly;
                    return true;
                }
            }

            outAssembly = null;
            return false;
        }
        /// <summary>
        /// Succeeds only while shapeList is empty; because AfterReadingFile adds container shapes
        /// to shapeList, a container holding non-null shapes also makes this return false after
        /// reading.
        /// </summary>
        public virtual bool TryGetAssembly(out AssembliesAssembly outAssembly)
        {
            // in there is a list of shape, this bag don't have a AssembliesBag to point to.
            if (shapeList.Count > 0)
            {
                outAssembly = null;
                return false;
            }
            else
            {
                outAssembly = AssembliesAssembly;
                return true;
            }
        }
        /// <summary>
        /// Returns ShapesAssembly whenever shapes or containers exist, even after nesting it inside
        /// AssembliesAssembly, and returns AssembliesAssembly otherwise.
        /// </summary>
        public virtual IAssembly GetAssembly()
        {
            // If we have shapeList or shapesContainerList, then need to return some Assembly.
            if (shapeList.Count > 0 || shapesContainerList.Count > 0)
            {
                if (AssembliesAssembly.AssembliesCount > 0)
                {
                    bool hasShapesAssembly = false;
                    for (int indix = 0; indix < AssembliesAssembly.AssembliesCount; ++indix)
                    {
                        var assembly = AssembliesAssembly.GetAssembly(indix);
                        if (assembly == ShapesAssembly)
                        {
                            hasShapesAssembly = true;
                            break;
                        }
                    }
                    if (hasShapesAssembly == false)
                    {
                        AssembliesAssembly.AddAssemblyRaw(ShapesAssembly);
                    }
                }
                return ShapesAssembly;
            }
            else
            {
                return AssembliesAssembly;
            }
        }
    }
}
