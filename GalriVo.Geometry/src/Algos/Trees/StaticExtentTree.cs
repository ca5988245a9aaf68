/*
 * Bounding-volume tree over a fixed set of 3D extents paired with objects, built once by Fill and
 * then queried. Fill wraps each pair in a Leaf, and Build recursively reorders the leaves array,
 * splitting each range at its midpoint along its widest axis until at most Nodecard leaves remain.
 * Build writes nodes in post-order, so children precede parents and the root is the last written
 * node. The GetIntersection overloads walk down from that root, pruning subtrees whose box misses
 * the query and collecting whole subtrees whose box lies inside it. The hierarchy methods expose
 * the same nodes by index, wrapped in EuclideanSearchNode objects.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Algos.Trees
{
    /// <summary>
    /// A static binary extent tree
    /// </summary>
    public class StaticExtentTree<T> : IHierarchy<T, Range3D>
    {
        #region Nested Types

        /// <summary>
        /// Relation of a tested box to a query region: In means fully contained, Out means
        /// disjoint, Partial means overlapping but reaching outside.
        /// </summary>
        enum IntersectionResult : byte
        {
            In = 1,

            Out = 2,

            Partial = 3,
        }

        #endregion

        /// <summary>
        /// Shared stateless comparers used by Build to order leaves by the minimum coordinate of
        /// one axis.
        /// </summary>
        private static readonly XComparer xComp = new XComparer();

        private static readonly YComparer yComp = new YComparer();

        private static readonly ZComparer zComp = new ZComparer();

        /// <summary>
        /// Largest number of leaves a node may cover before Build splits it.
        /// </summary>
        private const int Nodecard = 5;
        /// <summary>
        /// Nodes in post-order; a parent is written right after its two subtrees, so index
        /// nodeCount - 1 is the root.
        /// </summary>
        private Node[] nodes;
        /// <summary>
        /// Extent/object pairs, reordered in place by Build so that each node covers a contiguous
        /// inclusive range of this array.
        /// </summary>
        private Leaf[] leaves;
        /// <summary>
        /// Number of slots of nodes in use; zero means empty, both before Fill and after filling
        /// with no extents.
        /// </summary>
        private int nodeCount;

        #region Comparers

        private class XComparer : IComparer<Leaf>
        {
            public XComparer() {}

            /// <summary>
            /// Orders by XMin only, so boxes with equal XMin compare equal whatever their size; the
            /// Y and Z comparers below follow the same pattern.
            /// </summary>
            public int Compare(Leaf x, Leaf y)
            {
                if (x.Extent.XMin < y.Extent.XMin)
                {
                    return -1;
                }
                if (x.Extent.XMin > y.Extent.XMin)
                {
                    return 1;
                }
                return 0;
            }
        }

        private class YComparer : IComparer<Leaf>
        {
            public YComparer() {}

            public int Compare(Leaf x, Leaf y)
            {
                if (x.Extent.YMin < y.Extent.YMin)
                {
                    return -1;
                }
                if (x.Extent.YMin > y.Extent.YMin)
                {
                    return 1;
                }
                return 0;
            }
        }

        private class ZComparer : IComparer<Leaf>
        {
            public ZComparer() {}

            public int Compare(Leaf x, Leaf y)
            {
                if (x.Extent.ZMin < y.Extent.ZMin)
                {
                    return -1;
                }
                if (x.Extent.ZMin > y.Extent.ZMin)
                {
                    return 1;
                }
                return 0;
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes an empty tree
        /// </summary>
        public StaticExtentTree() {}

        /// <summary>
        /// Gets whether or not this tree is empty 
        /// </summary>
        public bool IsEmpty
        {
            get { return nodeCount == 0; }
        }

        /// <summary>
        /// Fills the tree with the given extents/object pairs, optionally splitting based on z coordinate. It will check by default
        /// whether the extent with the largest dimension is XY or XZ.
        /// </summary>
        public void Fill(IList<Range3D> inExtents, IList<T> inObjs, bool inSplitZ)
        {
            // Extents and objects are paired by index, so the two lists must have equal length.
            if (inExtents.Count != inObjs.Count)
            {
                throw new Exception("Incompatible count");
            }

            leaves = new Leaf[inExtents.Count];
            for (int i = 0; i < inExtents.Count; i++)
            {
                leaves[i] = new Leaf(inExtents[i], inObjs[i]);
            }
            if (inExtents.Count == 0)
            {
                nodeCount = 0;
                return;
            }
            // Upper bound on the node count; the division is integer before the logarithm. For 12
            // extents: (12 + 4) / 5 = 3, log2 of 3 rounds up to 2, 2 << 3 = 16, minus 1 gives 15
            // slots, while Build writes 7 nodes.
            int tmpMaxSize = ((2 << (1 + (int)Math.Ceiling(Math.Log((inExtents.Count + Nodecard - 1) / Nodecard) / Math.Log(2)))) -
                              1);
            nodes = new Node[tmpMaxSize];
            nodeCount = 0;

            // Builds over the whole inclusive range; the root ends up at nodes[nodeCount - 1].
            Build(0, inExtents.Count - 1, inSplitZ);
        }

        /// <summary>
        /// Recursive function in which an intermediate object of the tree is built
        /// </summary>
        private void Build(int inMin, int inMax, bool inSplitZ)
        {
            // Calculates the size of the group 
            int tmpSize = inMax - inMin + 1;

            // Gets the extent of the node
            Range3D tmpExtent = GetExtent(inMin, inMax);

            // If we're at a leaf, creates one
            if (tmpSize <= Nodecard)
            {
                // A leaf node keeps its inclusive range of leaves and has no children; Link1 stays
                // -1, which is what IsLeaf checks.
                nodes[nodeCount] = new Node(tmpExtent, inMin, inMax);
                nodeCount++;
                return;
            }

            IComparer<Leaf> tmpComp;
            // Splits along the wider of X and Y, with ties going to Y; Z replaces the winner only
            // when inSplitZ is set and its span is strictly larger. For spans X 10, Y 4, Z 12 with
            // inSplitZ, the Z comparer is chosen.
            if (tmpExtent.XSpan > tmpExtent.YSpan)
            {
                tmpComp = inSplitZ && tmpExtent.ZSpan > tmpExtent.XSpan
                              ? zComp
                              : xComp;
            }
            else
            {
                tmpComp = inSplitZ && tmpExtent.ZSpan > tmpExtent.YSpan
                              ? zComp
                              : yComp;
            }
            int tmpMin = inMin;
            // Midpoint of the inclusive range: for 0..11 the halves are 0..5 and 6..11, and for an
            // odd size the left half gets the extra element.
            int tmpMiddle = (inMin + inMax) / 2;
            int tmpMiddle2 = tmpMiddle + 1;
            int tmpMax = inMax;
            // Reorders leaves[inMin..inMax] in place with the chosen comparer so the two halves
            // are grouped along that axis; the returned index is not used.
            Algos.Trees.Selector.Select<Leaf>(tmpMiddle, tmpMin, tmpMax - tmpMin + 1, tmpComp, leaves);

            // Recurse until the leaf size is reached
            Build(tmpMin, tmpMiddle, inSplitZ);
            // Because nodes are written in post-order, the left subtree's root is the last node
            // written by the first call.
            int tmpIndex = nodeCount - 1;
            Build(tmpMiddle2, tmpMax, inSplitZ);
            int tmpIndex2 = nodeCount - 1;
            // The parent takes the next free slot, right after the right subtree's root, and its
            // box is the union of its children's boxes.
            int tmpInd = tmpIndex2 + 1;
            tmpExtent = nodes[tmpIndex].Extent;
            tmpExtent.Unite(nodes[tmpIndex2].Extent);
            nodes[tmpInd] = new Node(tmpExtent, inMin, inMax);
            nodes[tmpInd].Link1 = tmpIndex;
            nodes[tmpInd].Link2 = tmpIndex2;
            nodeCount++;
        }

        private Range3D GetExtent(int inMin, int inMax)
        {
            // Starts from Range3D.Empty and unites each leaf box in the inclusive range.
            Range3D tmpExtent = Range3D.Empty;
            for (int i = inMin; i <= inMax; i++)
            {
                tmpExtent.Unite(leaves[i].Extent);
            }
            return tmpExtent;
        }

        /// <summary>
        /// Adds every object under a node without testing boxes; used once a node is known to lie
        /// wholly inside the query.
        /// </summary>
        private void Gather(int inNode, ICollection<T> ioObjs)
        {
            if (nodes[inNode].IsLeaf())
            {
                for (int i = nodes[inNode].Min; i <= nodes[inNode].Max; i++)
                {
                    ioObjs.Add(leaves[i].Obj);
                }
                return;
            }
            Gather(nodes[inNode].Link1, ioObjs);
            Gather(nodes[inNode].Link2, ioObjs);
        }

        #endregion

        #region Intersections

        /// <summary>
        /// Classifies node box inE1 against query inE2. The comparisons are strict, so boxes that
        /// only touch on a face count as overlapping. Out is returned for separation on any axis,
        /// Partial if inE1 sticks out of inE2 on any side, and In otherwise. For X ranges 0..5
        /// against 2..8 the result is Partial, because XMin 0 is below 2.
        /// </summary>
        private static IntersectionResult IntersectExtents(Range3D inE1, Range3D inE2)
        {
            if (inE1.XMax < inE2.XMin)
            {
                return IntersectionResult.Out;
            }

            if (inE1.XMin > inE2.XMax)
            {
                return IntersectionResult.Out;
            }

            if (inE1.YMax < inE2.YMin)
            {
                return IntersectionResult.Out;
            }

            if (inE1.YMin > inE2.YMax)
            {
                return IntersectionResult.Out;
            }

            if (inE1.ZMin > inE2.ZMax)
            {
                return IntersectionResult.Out;
            }

            if (inE1.ZMax < inE2.ZMin)
            {
                return IntersectionResult.Out;
            }

            if (inE1.XMax > inE2.XMax)
            {
                return IntersectionResult.Partial;
            }

            if (inE1.XMin < inE2.XMin)
            {
                return IntersectionResult.Partial;
            }

            if (inE1.YMax > inE2.YMax)
            {
                return IntersectionResult.Partial;
            }

            if (inE1.YMin < inE2.YMin)
            {
                return IntersectionResult.Partial;
            }

            if (inE1.ZMin < inE2.ZMin)
            {
                return IntersectionResult.Partial;
            }

            if (inE1.ZMax > inE2.ZMax)
            {
                return IntersectionResult.Partial;
            }
            return IntersectionResult.In;
        }

        /// <summary>
        /// Same classification against a 2D region; Z is not compared, so any Z span passes.
        /// </summary>
        private static IntersectionResult IntersectExtents(Range3D inE1, Range2D inE2)
        {
            if (inE1.XMax < inE2.XMin)
            {
                return IntersectionResult.Out;
            }

            if (inE1.XMin > inE2.XMax)
            {
                return IntersectionResult.Out;
            }

            if (inE1.YMax < inE2.YMin)
            {
                return IntersectionResult.Out;
            }

            if (inE1.YMin > inE2.YMax)
            {
                return IntersectionResult.Out;
            }

            if (inE1.XMax > inE2.XMax)
            {
                return IntersectionResult.Partial;
            }

            if (inE1.XMin < inE2.XMin)
            {
                return IntersectionResult.Partial;
            }

            if (inE1.YMax > inE2.YMax)
            {
                return IntersectionResult.Partial;
            }

            if (inE1.YMin < inE2.YMin)
            {
                return IntersectionResult.Partial;
            }

            return IntersectionResult.In;
        }

        /// <summary>
        /// Using the given extent, gets the intersection of objects that lie on the given region
        /// </summary>
        public void GetIntersection(Range3D inExtent, ICollection<T> outObjs)
        {
            // Clears the output first, so results never accumulate across calls.
            outObjs.Clear();
            if (IsEmpty)
            {
                return;
            }
            // Starts from the root, the last node written by Build.
            GetIntersectionRecurs(nodeCount - 1, inExtent, outObjs);
        }

        private void GetIntersectionRecurs(int inNode, Range3D inExtent, ICollection<T> outObjs)
        {
            IntersectionResult tmpCheck = IntersectExtents(nodes[inNode].Extent, inExtent);

            // A node wholly inside the query contributes all its objects without per-leaf tests.
            if (tmpCheck == IntersectionResult.In)
            {
                Gather(inNode, outObjs);
                return;
            }

            if (tmpCheck == IntersectionResult.Out)
            {
                // Does not intersect
                return;
            }

            // For a partial leaf node each stored box is tested, and any box that is not Out is
            // added, including partial overlaps.
            if (nodes[inNode].IsLeaf())
            {
                for (int i = nodes[inNode].Min; i <= nodes[inNode].Max; i++)
                {
                    if (IntersectExtents(leaves[i].Extent, inExtent) != IntersectionResult.Out)
                    {
                        outObjs.Add(leaves[i].Obj);
                    }
                }
                return;
            }

            GetIntersectionRecurs(nodes[inNode].Link1, inExtent, outObjs);
            GetIntersectionRecurs(nodes[inNode].Link2, inExtent, outObjs);
        }

        /// <summary>
        /// Using the given extent, gets the intersection of objects that lie on the given region
        /// </summary>
        public void GetIntersection(Range2D inExtent, ICollection<T> outObjs)
        {
            outObjs.Clear();
            if (IsEmpty)
            {
                return;
            }
            GetIntersectionRecurs(nodeCount - 1, inExtent, outObjs);
        }

        private void GetIntersectionRecurs(int inNode, Range2D inExtent, ICollection<T> outObjs)
        {
            // Mirrors the 3D traversal, using the 2D classification that ignores Z.
            IntersectionResult tmpCheck = IntersectExtents(nodes[inNode].Extent, inExtent);

            if (tmpCheck == IntersectionResult.In)
            {
                Gather(inNode, outObjs);
                return;
            }

            if (tmpCheck == IntersectionResult.Out)
            {
                // Does not intersect
                return;
            }

            if (nodes[inNode].IsLeaf())
            {
                for (int i = nodes[inNode].Min; i <= nodes[inNode].Max; i++)
                {
                    if (IntersectExtents(leaves[i].Extent, inExtent) != IntersectionResult.Out)
                    {
                        outObjs.Add(leaves[i].Obj);
                    }
                }
                return;
            }

            GetIntersectionRecurs(nodes[inNode].Link1, inExtent, outObjs);
            GetIntersectionRecurs(nodes[inNode].Link2, inExtent, outObjs);
        }

        /// <summary>
        /// Gets the intersection of the pick ray with the objects of the tree
        /// </summary>
        public void GetIntersection(Axis inAxis, ICollection<T> outObjs)
        {
            outObjs.Clear();
            if (IsEmpty)
            {
                return;
            }

            GetIntersectionRecurs(nodeCount - 1, inAxis, outObjs);
        }

        private void GetIntersectionRecurs(int inNode, Axis inAxis, ICollection<T> outObjs)
        {
            // Only a yes/no test from Range3D.Intersects is available for the axis, so there is no
            // containment shortcut, and every reached leaf box is tested individually.
            if (!nodes[inNode].Extent.Intersects(inAxis))
            {
                return;
            }

            if (nodes[inNode].IsLeaf())
            {
                for (int i = nodes[inNode].Min; i <= nodes[inNode].Max; i++)
                {
                    if (leaves[i].Extent.Intersects(inAxis))
                    {
                        outObjs.Add(leaves[i].Obj);
                    }
                }
                return;
            }

            GetIntersectionRecurs(nodes[inNode].Link1, inAxis, outObjs);
            GetIntersectionRecurs(nodes[inNode].Link2, inAxis, outObjs);
        }

        /// <summary>
        /// Performs a search using a specialized delegate. The search is done using a depth first approach.
        /// 
        /// The function TestBranchExtent will check whether a certain node is viable. If so, even if the node is a target leaf node,
        /// the function TestLeafExtent will not be called for each element in the subtree.
        /// If the function returns a negative value on the other hand, the search will prune that subtree and not search for matching leaves there. 
        /// 
        /// Otherwise, when the function reaches a leaf node, it will check whether each element stored in the leaf qualify.
        /// </summary>
        public void GetIntersection(IExtentTreeSearch inResearch, ICollection<T> outObjs)
        {
            outObjs.Clear();
            if (IsEmpty)
            {
                return;
            }
            // NotifyStart and NotifyEnd bracket the whole walk, while NotifyDown and NotifyUp
            // bracket each descent into a child.
            inResearch.NotifyStart();
            GetIntersectionRecurs(nodeCount - 1, inResearch, outObjs);
            inResearch.NotifyEnd();
        }

        /// <summary>
        /// The node passed in is not itself given to TestBranchExtent. Each child is tested before
        /// it is visited, so the root box is never tested, and a root that is a leaf node has all
        /// its boxes passed to TestLeafExtent.
        /// </summary>
        private void GetIntersectionRecurs(int inNode, IExtentTreeSearch inResearch, ICollection<T> outObjs)
        {
            int tmpI;

            // Checks whether this is a leaf
            if (nodes[inNode].IsLeaf())
            {
                for (tmpI = nodes[inNode].Min; tmpI <= nodes[inNode].Max; tmpI++)
                {
                    if (inResearch.TestLeafExtent(leaves[tmpI].Extent))
                    {
                        outObjs.Add(leaves[tmpI].Obj);
                    }
                }
                return;
            }

            int link = nodes[inNode].Link1;
            // A positive result gathers the whole child without leaf tests, zero descends into it,
            // and a negative result skips it.
            int tmpResult = inResearch.TestBranchExtent(nodes[link].Extent);
            if (tmpResult > 0)
            {
                // In
                Gather(link, outObjs);
            }
            else if (tmpResult == 0)
            {
                inResearch.NotifyDown();
                GetIntersectionRecurs(link, inResearch, outObjs);
                inResearch.NotifyUp();
            }

            link = nodes[inNode].Link2;
            tmpResult = inResearch.TestBranchExtent(nodes[link].Extent);
            if (tmpResult > 0)
            {
                // In
                Gather(link, outObjs);
            }
            else if (tmpResult == 0)
            {
                inResearch.NotifyDown();
                GetIntersectionRecurs(link, inResearch, outObjs);
                inResearch.NotifyUp();
            }
        }

        #endregion

        #region Hierarchy interface

        public IHierarchyNode GetRoot()
        {
            // Leaf or Container is chosen from the root node's links; the handle stores the root's
            // slot.
            return new EuclideanSearchNode(nodes[nodeCount - 1].IsLeaf() ? HierarchyNodeType.Leaf : HierarchyNodeType.Container,
                                           nodeCount - 1);
        }

        public IHierarchyNode CreateElementNode(T inElement)
        {
            // Element handles carry the object itself and leave Node at its default of 0.
            return new EuclideanSearchNode(inElement);
        }

        public T GetElement(IHierarchyNode inElementNode)
        {
            var tmpEuclideanNode = (EuclideanSearchNode)inElementNode;
            return tmpEuclideanNode.Index;
        }

        public IEnumerable<T> GetContainedElements(IHierarchyNode inNode)
        {
            var tmpEuclideanNode = (EuclideanSearchNode)inNode;
            // Only leaf nodes hold objects directly; containers yield nothing here and are
            // explored through GetChildrenContainers.
            if (tmpEuclideanNode.Type != HierarchyNodeType.Leaf)
            {
                yield break;
            }
            var tmpNode = tmpEuclideanNode.Node;
            for (int i = nodes[tmpNode].Min; i <= nodes[tmpNode].Max; i++)
            {
                yield return leaves[i].Obj;
            }
        }

        public IEnumerable<IHierarchyNode> GetChildrenContainers(IHierarchyNode inContainerNode)
        {
            var tmpEuclideanNode = (EuclideanSearchNode)inContainerNode;
            int tmpNode = tmpEuclideanNode.Node;
            int link = nodes[tmpNode].Link1;
            // Yields the two children in link order, each tagged Leaf or Container from its own
            // links.
            yield return new EuclideanSearchNode(nodes[link].IsLeaf() ? HierarchyNodeType.Leaf : HierarchyNodeType.Container, link);
            link = nodes[tmpNode].Link2;
            yield return new EuclideanSearchNode(nodes[link].IsLeaf() ? HierarchyNodeType.Leaf : HierarchyNodeType.Container, link);
        }

        public Range3D GetNodeBox(IHierarchyNode inNode)
        {
            var tmpEuclideanNode = (EuclideanSearchNode)inNode;
            int tmpNode = tmpEuclideanNode.Node;
            return nodes[tmpNode].Extent;
        }

        public double GetNodeBoxVolume(IHierarchyNode inNode)
        {
            var tmpEuclideanNode = (EuclideanSearchNode)inNode;
            int tmpNode = tmpEuclideanNode.Node;
            // Each span is clamped to at least 1e-10, so flat boxes keep a nonzero volume: spans
            // 2, 3 and 0 give 2 * 3 * 1e-10 = 6e-10.
            Range3D tmpExtent = nodes[tmpNode].Extent;
            // To avoid zero problems, we calculate
            double tmpXSpan = Math.Max(1.0E-10, tmpExtent.XSpan);
            double tmpYSpan = Math.Max(1.0E-10, tmpExtent.YSpan);
            double tmpZSpan = Math.Max(1.0E-10, tmpExtent.ZSpan);
            return tmpXSpan * tmpYSpan * tmpZSpan;
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Tree node: Min and Max are an inclusive range into leaves, Link1 and Link2 are child
        /// indexes into nodes, and -1 in Link1 marks a leaf node.
        /// </summary>
        private struct Node
        {
            public Range3D Extent;

            public int Min;

            public int Max;

            public int Link1;

            public int Link2;

            public Node(Range3D inExtent, int inMin, int inMax)
            {
                Extent = inExtent;
                Min = inMin;
                Max = inMax;
                Link1 = -1;
                Link2 = -1;
            }

            public bool IsLeaf()
            {
                // Only Link1 is checked; Build sets both links together on inner nodes.
                return Link1 == -1;
            }
        }

        private struct Leaf
        {
            public Range3D Extent;

            public T Obj;

            public Leaf(Range3D inExtent, T inObj)
            {
                Extent = inExtent;
                Obj = inObj;
            }
        }

        /// <summary>
        /// Handle given out by the hierarchy methods: container and leaf handles carry a node index
        /// in Node, and element handles carry the object in Index.
        /// </summary>
        private class EuclideanSearchNode : IHierarchyNode
        {
            public HierarchyNodeType Type;

            public int Node;

            public T Index;

            public EuclideanSearchNode(HierarchyNodeType inType, int inNode)
            {
                Type = inType;
                Node = inNode;
                Index = default(T);
            }

            public EuclideanSearchNode(T inIndex)
            {
                Type = HierarchyNodeType.Element;
                Index = inIndex;
            }

            public HierarchyNodeType GetNodeType()
            {
                return Type;
            }
        }

        #endregion
    }
}
