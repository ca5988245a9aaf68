/*
 * Turns a product definition shape read from a Step file into assembly structure. When the shape's
 * definition is a product definition, it gets the assembly found through its shape representation.
 * When the definition is a product definition relationship, the child product's assembly is linked
 * into the parent's; if the relationship has a transformation, the child is wrapped in an
 * AssemblyOccurrence carrying it. Assemblies that are found are cached on the
 * ProductDefinitionShape objects. The resulting assembly takes this item's name and description
 * and is added to the file's items, all under one static lock.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Scenes;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;
using ProductDefinitionShape = GalriVo.RW.Geometry.Step.Items.ProductDefinitionShape;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class ProductDefinitionShapeMapper : ProductDefinitionShapeBaseMapper<ProductDefinitionShape, CharacterizedDefinition>
    {
        #region Private Fields

        /// <summary>
        /// Static, so it serialises this after-read step across every mapper instance and thread.
        /// The step reads and writes assemblies and ProductDefinitionShape objects that other items
        /// also touch, and it adds to the file's item list.
        /// </summary>
        private static readonly object ThreadLock = new object();

        #endregion Private Fields

        #region Overridden Protected Methods

        protected override void SetName(ProductDefinitionShape inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(ProductDefinitionShape inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override void SetDefinition(ProductDefinitionShape inItem, CharacterizedDefinition inDefinition)
        {
            inItem.Definition = inDefinition;
        }

        protected override string GetName(ProductDefinitionShape inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(ProductDefinitionShape inItem)
        {
            return inItem.Description;
        }

        protected override CharacterizedDefinition GetDefinition(ProductDefinitionShape inItem)
        {
            return inItem.Definition;
        }

        protected override void AfterReadingFileTyped(int inId, ProductDefinitionShape inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

            lock (ThreadLock)
            {
                // Name and description are captured before any lookup, so they can be stamped on
                // whichever assembly ends up in curAssembly.
                string itemName = inItem.GetUserName();
                string itemDescr = inItem.GetUserDescr();

                // Search if we have an assembly/part associated to the element found in the file
                IAssembly curAssembly = null;

                // Leaf case: the assembly comes from the first parent
                // ShapeDefinitionRepresentation of this item. If there is none, curAssembly stays
                // null and nothing is named or added.
                if (inItem.Definition is ProductDefinition productDefinition)
                {
                    ShapeDefinitionRepresentation<PropertyDefinition, ShapeRepresentation> sdr =
                        inBinder.GetFirstParentItemOrDefault<ShapeDefinitionRepresentation<PropertyDefinition, ShapeRepresentation>>(inId, out int _);

                    if (sdr != null)
                    {
                        // A source assembly is preferred, and an AssembliesAssembly is tried only
                        // when the used representation yields none. Whichever is found is cached
                        // on the matching property of this item.
                        if (sdr.UsedRepresentation.TryGetSourceAssembly(out IAssembly assemblyFound))
                        {
                            // We set the assembly for the current definition (found in the file)
                            inItem.ShapesAssembly = assemblyFound;
                            curAssembly = assemblyFound;
                        }
                        else if (sdr.UsedRepresentation.TryGetAssembly(out AssembliesAssembly assemblyFound2))
                        {
                            // We set the assembly for the current definition (found in the file)
                            inItem.AssembliesAssembly = assemblyFound2;
                            curAssembly = assemblyFound2;
                        }
                    }
                }
                else if (inItem.Definition is ProductDefinitionRelationship productDefinitionRelationship)
                {
                    // Walks ids downward: first this item's definition, then the related (child)
                    // and relating (parent) product definitions under it. From each of those two
                    // it then goes up to the first ProductDefinitionShape above it.
                    int definitionId = inBinder.GetChildId(inId, inItem.Definition);
                    int childProductDefinitionShapeId = inBinder.GetChildId(definitionId, productDefinitionRelationship.RelatedProductDefinition);
                    int parentProductDefinitionShapeId = inBinder.GetChildId(definitionId, productDefinitionRelationship.RelatingProductDefinition);

                    ProductDefinitionShape childProductDefinitionShape =
                        inBinder.GetFirstParentItemOrDefault<ProductDefinitionShape>(childProductDefinitionShapeId, out int childShapeId);

                    ProductDefinitionShape parentProductDefinitionShape =
                        inBinder.GetFirstParentItemOrDefault<ProductDefinitionShape>(parentProductDefinitionShapeId, out int parentShapeId);

                    // Both start from the AssembliesAssembly already cached on each shape; a null
                    // there sends the code to the lookups below.
                    IAssembly childAssembly = childProductDefinitionShape.AssembliesAssembly;
                    AssembliesAssembly parentAssembly = parentProductDefinitionShape.AssembliesAssembly;

                    ShapeDefinitionRepresentation<PropertyDefinition, ShapeRepresentation> sdr =
                        inBinder.GetFirstParentItemOrDefault<ShapeDefinitionRepresentation<PropertyDefinition, ShapeRepresentation>>(childShapeId, out int shapeDefId);

                    // The id of the child's representation, compared later with the relationship's
                    // representations to decide the transformation's direction.
                    int repChildId = inBinder.GetChildId(shapeDefId, sdr.UsedRepresentation);

                    // We set the assembly for the current definition, and current file
                    if (childAssembly == null)
                    {
                        // Same preference as the leaf case: a source assembly first, then an
                        // AssembliesAssembly, with the result cached on the child shape.
                        if (sdr.UsedRepresentation.TryGetSourceAssembly(out IAssembly assemblyFound))
                        {
                            // We set the assembly for the current definition (found in the file)
                            childProductDefinitionShape.ShapesAssembly = assemblyFound;
                            childAssembly = assemblyFound;
                        }
                        else if (sdr.UsedRepresentation.TryGetAssembly(out AssembliesAssembly assemblyFound2))
                        {
                            // We set the assembly for the current definition (found in the file)
                            childProductDefinitionShape.AssembliesAssembly = assemblyFound2;
                            childAssembly = assemblyFound2;
                        }
                    }

                    ShapeDefinitionRepresentation<PropertyDefinition, ShapeRepresentation> sdrParent =
                        inBinder.GetFirstParentItemOrDefault<ShapeDefinitionRepresentation<PropertyDefinition, ShapeRepresentation>>(parentShapeId, out int parentShapeDefId);

                    // The parent's counterpart to repChildId.
                    int repParentId = inBinder.GetChildId(parentShapeDefId, sdrParent.UsedRepresentation);

                    if (parentAssembly == null)
                    {
                        if (sdrParent.UsedRepresentation.TryGetSourceAssembly(out IAssembly parentAssemblyFound))
                        {
                            // We set the assembly for the current definition, and current file
                            parentProductDefinitionShape.ShapesAssembly = parentAssemblyFound;
                            // A source assembly that is not an AssembliesAssembly leaves
                            // parentAssembly null here, so the method returns just below.
                            parentAssembly = parentAssemblyFound as AssembliesAssembly;
                        }
                        else if (sdrParent.UsedRepresentation.TryGetAssembly(out AssembliesAssembly assemblyFound2))
                        {
                            // We set the assembly for the current definition, and current file
                            parentProductDefinitionShape.AssembliesAssembly = assemblyFound2;
                            parentAssembly = assemblyFound2;
                        }
                    }

                    // In this branch, the assembly named and added at the end is the parent's.
                    curAssembly = parentAssembly;

                    // With no parent assembly there is nothing to attach the child to. Returning
                    // here also skips the naming and adding at the end.
                    if (curAssembly == null)
                        return;

                    // The placement comes from the first ContextDependentShapeRepresentation above
                    // this item. Without one, or without its relationship, the child is not
                    // attached, but the parent is still named and added.
                    ContextDependentShapeRepresentation<ShapeRepresentationRelationship<ShapeRepresentation>, ProductDefinitionShape> cdsr =
                        inBinder.GetFirstParentItemOrDefault<ContextDependentShapeRepresentation<ShapeRepresentationRelationship<ShapeRepresentation>, ProductDefinitionShape>>(inId, out int cdsrId);

                    if (cdsr != null)
                    {
                        IRepresentationRelationship repRel = cdsr.RepresentationRelation;

                        if (repRel != null)
                        {
                            // The relationship's id is sought under Relationship1 first, then
                            // under Relationship2, with -1 meaning not found.
                            int relRepId = inBinder.GetChildId(cdsrId, repRel.Relationship1);
                            if (relRepId == -1)
                                relRepId = inBinder.GetChildId(cdsrId, repRel.Relationship2);

                            ShapeRepresentation rep1 = repRel.GetRep1<ShapeRepresentation>();
                            ShapeRepresentation rep2 = repRel.GetRep2<ShapeRepresentation>();

                            // Each representation id is first sought as a child of the
                            // relationship. If that fails, or there is no relationship id, it
                            // falls back to a global id lookup.
                            int rep1Id = -1;
                            if (relRepId != -1)
                                rep1Id = inBinder.GetChildId(relRepId, rep1);

                            if (rep1Id == -1)
                                rep1Id = inBinder.GetId(rep1);

                            int rep2Id = -1;
                            if (relRepId != -1)
                                rep2Id = inBinder.GetChildId(relRepId, rep2);

                            if (rep2Id == -1)
                                rep2Id = inBinder.GetId(rep2);

                            // Apply transformation operator if any
                            IAssembly occurrenceAssembly = childAssembly;
                            AssembliesAssembly partAssembly = parentAssembly;
                            // True only when rep1 is the child's representation and rep2 the
                            // parent's. In every other case the transformation is reversed in
                            // place before use; for example, a relationship listing the parent
                            // first and the child second gets reversed.
                            bool fileRepIsRep1 = rep1Id == repChildId && rep2Id == repParentId;

                            bool instanceIsNew = true;

                            if (repRel.TryGetTransformation(out IRelationshipTransformation transfo))
                            {
                                if (!fileRepIsRep1)
                                    transfo.ReverseRaw();

                                // The transformation takes this shape's name and description.
                                transfo.SetUserNameRaw(inItem.GetUserName());
                                transfo.SetUserDescrRaw(inItem.GetUserDescr());

                                AssemblyOccurrence occur = null;
                                // Looks for an occurrence already in the part assembly whose
                                // source is this child and whose parent is the part assembly. If
                                // one is found, a second placement of the same child adds its
                                // transformation to that occurrence instead of creating another.
                                for (int cptOccur = 0; cptOccur < partAssembly.AssembliesCount; cptOccur++)
                                {
                                    if (partAssembly.GetAssembly(cptOccur) is AssemblyOccurrence occurrence &&
                                        occurrence.Source == occurrenceAssembly &&
                                        occurrence.Parent == partAssembly)
                                    {
                                        occur = occurrence;
                                        break;
                                    }
                                }

                                if (occur == null)
                                {
                                    // A new occurrence marks the child assembly as ghost and wraps
                                    // it. The occurrence is added to the file's items, and further
                                    // below to the part assembly, in place of the bare child.
                                    occurrenceAssembly.SetIsGhostRaw(true);
                                    occur = new AssemblyOccurrence();
                                    occur.SetUserNameRaw("AssemblyOccurrence");
                                    occur.SetUserDescrRaw("AssemblyOccurrence");
                                    occur.SetSourceRaw(occurrenceAssembly);
                                    inFile.Items.Add(occur);
                                }
                                else
                                {
                                    instanceIsNew = false;
                                }
                                // Each placement contributes one transformation, so an occurrence
                                // reused for a child placed twice ends up with two.
                                occur.AddTransfoRaw(transfo);
                                occurrenceAssembly = occur;
                            }
                            else
                            {
                                // Without a transformation the child itself goes in, unless the
                                // part assembly already holds that same instance, compared by
                                // reference.
                                for (int cpt = 0; cpt < partAssembly.AssembliesCount; cpt++)
                                {
                                    IAssembly asm = partAssembly.GetAssembly(cpt);
                                    if (asm != null && asm == occurrenceAssembly)
                                    {
                                        instanceIsNew = false;
                                        break;
                                    }
                                }
                            }

                            // Only a newly created occurrence, or a child not yet present, is
                            // added to the part assembly.
                            if (instanceIsNew)
                                partAssembly.AddAssemblyRaw(occurrenceAssembly);
                        }
                    }
                }

                // Runs for both branches. In the leaf case the product's own assembly, and in the
                // relationship case the parent's, takes this item's name and description and is
                // added to the file's items.
                if (curAssembly != null)
                {
                    curAssembly.SetUserNameRaw(itemName);
                    curAssembly.SetUserDescrRaw(itemDescr);
                    inFile.Items.Add(curAssembly);
                }
            }
        }

        #endregion  Overridden Protected Methods
    }
}
