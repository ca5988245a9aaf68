/*
 * Maps a RepresentationRelationship between two Representations, including its two embedded
 * relationship slots. Name, description and the two representations are plain properties. The
 * first embedded relationship goes into Relationship1 on the first call. A later call puts it into
 * Relationship2 and cross-links the item and both embedded relationships through their free slots.
 * After reading, the item and the file are passed to a helper.
 */
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Geometry.Step.Extensions;
using GalriVo.Base;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Express;
using Utilities = GalriVo.RW.Geometry.Step.Extensions.Utilities;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class RepresentationRelationshipMapper : RepresentationRelationshipBaseMapper<RepresentationRelationship<Representation>, Representation, IRepresentationRelationship, IRepresentationRelationship>
    {
        protected override void SetName(RepresentationRelationship<Representation> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(RepresentationRelationship<Representation> inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override void SetRep1(RepresentationRelationship<Representation> inItem, Representation inRep1)
        {
            inItem.Rep1 = inRep1;
        }

        protected override void SetRep2(RepresentationRelationship<Representation> inItem, Representation inRep2)
        {
            inItem.Rep2 = inRep2;
        }

        /// <summary>
        /// Worked case: a first call with A finds Relationship1 null and only stores A. A second
        /// call with B stores B as Relationship2 and builds {item, A, B}. A skips itself and gets
        /// item in its empty Relationship1 and B in its Relationship2. B likewise gets item and A.
        /// Slots that are already filled are left alone.
        /// </summary>
        protected override void SetFirstEmbeddedNamedUnit(RepresentationRelationship<Representation> inItem, IRepresentationRelationship inFirstEmbeddedItem)
        {
            if (inItem.Relationship1 != null)
            {
                inItem.Relationship2 = inFirstEmbeddedItem;

                // Includes the item itself, so each embedded relationship is linked back to the
                // relationship that holds it as well as to its sibling.
                IRepresentationRelationship[] arr = new IRepresentationRelationship[] { inItem, inItem.Relationship1, inItem.Relationship2 };

                if (inItem.Relationship1 != null) 
                {
                    for (int i = 0; i < arr.Length; i++)
                    {
                        // The comparison is on interface-typed values, so it is by reference: an
                        // element is skipped only if it is the same object as Relationship1.
                        if (arr[i] != inItem.Relationship1)
                        {
                            // The first other element fills the first slot and the next fills the
                            // second slot, ending the loop. If the first slot was already set, the
                            // first other element takes the second slot. If both slots are set,
                            // nothing changes.
                            if (inItem.Relationship1.Relationship1 == null)
                            {
                                inItem.Relationship1.Relationship1 = arr[i];
                            }
                            else
                            {
                                if (inItem.Relationship1.Relationship2 == null)
                                {
                                    inItem.Relationship1.Relationship2 = arr[i];
                                    break;
                                }
                            }
                        }
                    }
                }

                // Skipped when inFirstEmbeddedItem was null, since Relationship2 has just been set
                // to it. Otherwise the same slot filling is done for the new second relationship.
                if (inItem.Relationship2 != null)
                {
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (arr[i] != inItem.Relationship2)
                        {
                            if (inItem.Relationship2.Relationship1 == null)
                            {
                                inItem.Relationship2.Relationship1 = arr[i];
                            }
                            else
                            {
                                if (inItem.Relationship2.Relationship2 == null)
                                {
                                    inItem.Relationship2.Relationship2 = arr[i];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                inItem.Relationship1 = inFirstEmbeddedItem;
            }
        }

        /// <summary>
        /// The base processing runs first, then the item and the file go to
        /// Utilities.ConnectRepresentationsWithoutTransformation.
        /// </summary>
        protected override void AfterReadingFileTyped(int inId, RepresentationRelationship<Representation> inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            Utilities.ConnectRepresentationsWithoutTransformation(inItem, inFile);
		}

        /// <summary>
        /// Unlike the first slot, this simply overwrites Relationship2 and does no cross-linking.
        /// </summary>
        protected override void SetSecondEmbeddedNamedUnit(RepresentationRelationship<Representation> inItem, IRepresentationRelationship inSecondEmbeddedItem)
        {
            inItem.Relationship2 = inSecondEmbeddedItem;
        }

        protected override IRepresentationRelationship GetFirstEmbeddedNamedUnit(RepresentationRelationship<Representation> inItem)
        {
            return inItem.Relationship1;
        }

        protected override IRepresentationRelationship GetSecondEmbeddedNamedUnit(RepresentationRelationship<Representation> inItem)
        {
            return inItem.Relationship2;
        }

        protected override string GetName(RepresentationRelationship<Representation> inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(RepresentationRelationship<Representation> inItem)
        {
            return inItem.Description;
        }

        protected override Representation GetRep1(RepresentationRelationship<Representation> inItem)
        {
            return inItem.Rep1;
        }

        protected override Representation GetRep2(RepresentationRelationship<Representation> inItem)
        {
            return inItem.Rep2;
        }
    }
}
