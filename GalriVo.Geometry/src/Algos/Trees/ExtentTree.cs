/*
 * Stores Range3D boxes keyed by ids in a balanced tree whose nodes hold up to five branches, and
 * answers box, flat-box, axis, ray and caller-driven searches over them. Insertion walks down from
 * the root, choosing the branch that grows least, and adds the entry at the target level. When a
 * node overflows, its six entries are split into two groups; the split is passed upward and grows
 * a new root if it reaches the top. Deletion finds the stored box through a side dictionary,
 * removes the leaf entry, and reinserts the entries of any node left with fewer than two branches.
 * Freed nodes go onto a recycle chain for later allocations, and one shared branch buffer and one
 * partition state serve every split.
 */
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalriVo.Geometry.Algos.Trees
{
	/// <summary>
	/// Based on the principles explained in:
	/// https://www.sciencedirect.com/science/article/pii/000437029290037H
	/// </summary>
	[DebuggerTypeProxy(typeof(ExtentTree<>.ExtentTreeProxy))]
	public class ExtentTree<T> : IHierarchy<T, Range3D>, IEnumerable<KeyValuePair<T, Range3D>>
	{

		/// <summary>
		/// Five slots fit in the low five bits of Node's byte mask. An overflowing node briefly has
		/// six entries, which is why the split buffers are sized Nodecard + 1.
		/// </summary>
		private const int Nodecard = 5; // Maximum amount of branches a node has before it is split.
		/// <summary>
		/// Pigeonhole stops adding to a group once it holds Nodecard + 1 - MinFill = 4 entries, so
		/// each half of a split keeps at least two. DeleteExtent2 queues any child left with fewer
		/// than two for reinsertion.
		/// </summary>
		private const int MinFill = 2; // Minimum amount of branches a node keeps before it is reinserted.

		// MethodZero Partition variables.
		private class PartitionVars
		{
			/// <summary>
			/// Number of buffer entries placed so far in group 0 and in group 1.
			/// </summary>
			public int Count0, Count1;
			/// <summary>
			/// Group of each buffer slot: 0 or 1, or -1 until Classify assigns it. LoadNodes skips
			/// any slot still at -1.
			/// </summary>
			public int[] Partition = new int[Nodecard + 1];
			public bool[] Taken = new bool[Nodecard + 1];
			/// <summary>
			/// Union of the boxes placed in each group; Classify overwrites it with the first box
			/// placed in that group.
			/// </summary>
			public Range3D Cover0 = Range3D.Empty;
			public Range3D Cover1 = Range3D.Empty;
			/// <summary>
			/// GetExtentVolume of Cover0 and Cover1, recomputed after each placement.
			/// </summary>
			public double Area0, Area1;
		}

		/// <summary>
		/// A node at Level 0 is a leaf whose branches carry ids; a higher level means its branches
		/// carry child nodes. Slots may be filled in any order, so the mask, not the slot position,
		/// decides which branches are live.
		/// </summary>
		private class Node
		{
			private sbyte count;
			/// <summary>
			/// Example: a mask of 0b00101 means slots 0 and 2 are live; count is kept separately by
			/// callers.
			/// </summary>
			private byte filledBranches; // Bit 0 is set if branch 0 is active etc.
			/// <summary>
			/// Init sets Level to -1; NewIndex then sets it to 0, node_Split puts a new root one
			/// above the old one, and SplitNode gives both halves the level of the node that was
			/// split.
			/// </summary>
			public short Level /* Zero is leaf */;
			public Branch[] Branches = new Branch[Nodecard];

			public Node()
			{
				Init();
			}

			/// <summary>
			/// Branch is a struct, so each slot value is copied, while Child references still point
			/// at the same child nodes.
			/// </summary>
			public Node(Node inNode)
			{
				count = inNode.count;
				filledBranches = inNode.filledBranches;
				Level = inNode.Level;
				for (var i = 0; i < Nodecard; ++i)
					Branches[i] = inNode.Branches[i];
			}

			public Node CloneSame()
			{
				return new Node(this);
			}

			public T GetId(int branch) /* Only Leaf */
			{
				return Branches[branch].id;
			}

			public Node GetChild(int branch) /* Only NonLeaf */
			{
				return Branches[branch].Child;
			}

			public Range3D GetExtent(int branch)
			{
				return Branches[branch].Rect;
			}

			public void SetExtent(int branch, Range3D extent)
			{
				Branches[branch].Rect = extent;
			}
			
			public sbyte Count { get => count; set => count = value; }

			/// <summary>
			/// Tests bit 'branch' of the mask; for example, branch 3 checks 1 &lt;&lt; 3 = 8.
			/// </summary>
			public bool IsBranchEmpty(int branch) // Finds if the given branch is empty.
			{
				return (filledBranches & (1 << branch)) == 0;
			}

			/// <summary>
			/// Marks the slot in the mask but leaves count unchanged; AddBranch increments Count
			/// itself.
			/// </summary>
			public void SetBranch(int ibranch, Branch branch)
			{
				Branches[ibranch] = branch;
				filledBranches |= (byte)(1 << ibranch);
			}

			/// <summary>
			/// Also used by FreeNode before recycling and by GetBranches before a node is refilled
			/// from the split buffer.
			/// </summary>
			public void Init()
			{
				count = 0;
				filledBranches = 0;
				Level = -1;

				for (int brIdx = 0; brIdx < Nodecard; ++brIdx)
					Branches[brIdx].Init();
			}

			/// <summary>
			/// Returns Range3D.Empty when no slot is live.
			/// </summary>
			public Range3D GetCover() // Finds the minimum extent that covers the branches of this node.
			{
				var cover = Range3D.Empty;
				for (int i = 0; i < Nodecard; ++i)
				{
					if (!IsBranchEmpty(i))
						cover.Unite(Branches[i].Rect);
				}

				return cover;
			}

			/// <summary>
			/// Picks the live branch whose box needs the smallest volume increase to include inR.
			/// On a tie within tolerance, it picks the branch with the smaller current volume. It
			/// returns -1 only when the node has no live branch.
			/// </summary>
			public int PickBranch(Range3D inR) /* Remember to only call on-non leaf. */
			{
				var first = true;
				var pickIdx = -1;
				double addedArea;
				double minAddedArea = 0;

				// Smallest extent volume found so far.
				double minArea = Double.PositiveInfinity;

				// Extent volume.
				double volume;

				for (var i0 = 0; i0 < Nodecard; ++i0)
				{
					if (IsBranchEmpty(i0))
						continue;
					var added = Branches[i0].Rect;


					// Prior to adding this branch, it has a specific area.
					volume = added.Area;
					// After adding the added box.
					added.Unite(inR);
					// The delta.
					addedArea = added.Area - volume;
					// 'first' makes the first live branch the initial pick even when its increase
					// is positive, so minAddedArea always starts from a real candidate.
					if (addedArea < minAddedArea || first)
					{
						pickIdx = i0;
						minArea = volume;
						minAddedArea = addedArea;
						first = false;
					}
					else if (addedArea.EqualsWithTol(minAddedArea) && volume < minArea)
					{
						pickIdx = i0;
						minArea = volume;
						minAddedArea = addedArea;
					}
				
				}

				return pickIdx;
			}

			/// <summary>
			/// Resets the slot to an empty branch, clears its mask bit and lowers count. Example: a
			/// mask of 0b00111 with inBranch 1 becomes 0b00101.
			/// </summary>
			public void DisconnectBranch(int inBranch)
			{
				Branches[inBranch].Init();
				filledBranches &= (byte)(0xFF & ~(byte)(1 << inBranch));
				--count;
			}
		}

		/// <summary>
		/// Leaf branches carry an id and a null Child; inner branches carry a Child node. In both
		/// cases Rect bounds everything stored under the slot.
		/// </summary>
		private struct Branch
		{
			private Range3D extent;
			public Node Child;
			public T id;

			public Branch(Branch inBranch)
			{
				extent = inBranch.extent;
				Child = inBranch.Child;
				id = inBranch.id;
			}

			public Range3D Rect
			{
				get => extent;
				set => extent = value;
			}

			public void Init()
			{
				extent = Range3D.Empty;
				Child = null;
				id = default(T);
			}

			/// <summary>
			/// Index order is 0-2 for XMin, YMin, ZMin and 3-5 for XMax, YMax, ZMax, so bound i + 3
			/// is the upper side of bound i. Any other index yields 0.
			/// </summary>
			public double GetBound(int inBound)
			{
				switch (inBound)
				{
					case 0:
						return extent.XMin;
					case 1:
						return extent.YMin;
					case 2:
						return extent.ZMin;
					case 3:
						return extent.XMax;
					case 4:
						return extent.YMax;
					case 5:
						return extent.ZMax;
					default:
						return 0;
				}
			}
		}

		/// <summary>
		/// Singly linked stack of nodes that DeleteExtent2 detaches for reinsertion; DeleteExtent1
		/// drains it.
		/// </summary>
		private class NodeList
		{
			public Node Node;
			public NodeList Next;
		}

		/// <summary>
		/// Wraps a Node, or a lone element id, for the IHierarchy interface. The Type field tells
		/// consumers whether it stands for a container, a leaf or an element.
		/// </summary>
		private class EuclideanSearchNode : IHierarchyNode
		{
			public HierarchyNodeType Type;
			public Node Node;
			public T Index;

			public EuclideanSearchNode(HierarchyNodeType inType, Node inNode)
			{
				Type = inType;
				Node = inNode;
				Index = default(T);
			}

			public EuclideanSearchNode(T inIndex)
			{
				Type = HierarchyNodeType.Element;
				Node = null;
				Index = inIndex;
			}

			public HierarchyNodeType GetNodeType()
			{
				return Type;
			}
		}

		// Used for quick inspection of elements on a tree.
		class ExtentTreeProxy
		{
			private ExtentTree<T> tree;

			public ExtentTreeProxy(ExtentTree<T> inTree)
			{
				tree = inTree;
			}

			/// <summary>
			/// Builds an array of tree.Count entries, filled in the order Keys yields them.
			/// </summary>
			public T[] Items
			{
				get
				{
					T[] items = new T[tree.Count];
					int j = 0;
					foreach (var key in tree.Keys)
					{
						items[j++] = key;
					}

					return items;
				}
			}
		}

		/// <summary>
		/// A null comparer makes the other constructor fall back to
		/// EqualityComparer&lt;T&gt;.Default.
		/// </summary>
		public ExtentTree() : this(null)
		{
		}

		/// <summary>
		/// These buffers are shared by all splits. LoadNodes puts at most four entries into each
		/// fresh half, so it never triggers a nested split that would overwrite them.
		/// </summary>
		private PartitionVars partitions = new PartitionVars();
		/// <summary>
		/// Holds the overflowing node's five branches plus the incoming one during a split.
		/// </summary>
		private Branch[] branchBuf = new Branch[Nodecard + 1];
		/// <summary>
		/// Union of all six buffered boxes, set by GetBranches and read by PickSeeds for per-axis
		/// widths.
		/// </summary>
		Range3D coverSplit = Range3D.Empty;
		private Node root;
		/// <summary>
		/// Head of the recycle chain; each freed node links to the next one through its
		/// Branches[0].Child.
		/// </summary>
		private Node deleted; // List of deleted ExtentTree.Nodes for recycling.

		// Deleting code is in progress...
		bool deleting;
		/// <summary>
		/// Number of stored entries. InsertExtent1 skips its increment while 'deleting' is set, so
		/// reinsertions during DeleteExtent1 leave the count unchanged.
		/// </summary>
		int rectCount = 0;

		/// <summary>
		/// Maps each id to the box it was inserted with; ContainsKey and DeleteExtent read it. It
		/// uses the default equality of T, while 'comparer' applies only to leaf matching in
		/// DeleteExtent2.
		/// </summary>
		private System.Collections.Generic.Dictionary<T, Range3D> boxes = new System.Collections.Generic.Dictionary<T, Range3D>();
		System.Collections.Generic.IEqualityComparer<T> comparer;

		public ExtentTree(System.Collections.Generic.IEqualityComparer<T> inComparer)
		{
			comparer = inComparer ?? System.Collections.Generic.EqualityComparer<T>.Default;

			// Clear gives the tree an empty leaf root, so root is never null after construction.
			Clear();
		}

		public bool IsEmpty
		{
			get { return rectCount == 0; }
		}

		public int Count => rectCount;

		/// <summary>
		/// Depth-first walk with an explicit stack. Children are pushed in reverse slot order so
		/// they pop in slot order, and each leaf yields its ids in slot order.
		/// </summary>
		public IEnumerable<T> Keys
		{
			get
			{
				if (IsEmpty) yield break;
				var visits = new Stack<Node>();

				visits.Push(root);

				while(visits.Count > 0)
				{
					var node = visits.Pop();
					if (node.Level>0)
					{
						for(int i = Nodecard - 1; i >= 0; --i)
						{
							if (!node.IsBranchEmpty(i))
							{
								visits.Push(node.GetChild(i));
							}
						}
					}
					else
					{
						for (int i = 0; i < Nodecard; ++i)
						{
							if (!node.IsBranchEmpty(i))
							{ 
								yield return node.GetId(i);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Drops the recycle chain rather than the old nodes, then starts over with a fresh empty
		/// leaf root.
		/// </summary>
		public void Clear()
		{
			deleted = null;
			rectCount = 0;
			boxes.Clear();
			root = NewIndex();

			ClearBranchBuf();
		}

		/// <summary>
		/// Resets all six slots so the buffer keeps no Child or id from the last split.
		/// </summary>
		void ClearBranchBuf()
		{
			for (int i = 0; i <= Nodecard; ++i)
			{
				branchBuf[i].Init();
			}
		}

		/// <summary>
		/// Pops the head of the recycle chain when there is one and clears its link slot, so a
		/// reused node arrives with every branch empty.
		/// </summary>
		private Node NewNode()
		{
			Node newNode;
			if (deleted != null)
			{
				newNode = deleted;
				deleted = deleted.Branches[0].Child;
				newNode.Branches[0].Child = null;
			}
			else
			{
				newNode = new Node();
			}

			return newNode;
		}

		/// <summary>
		/// Init must run before the node is linked, since Init clears Branches[0].Child, which then
		/// becomes the chain link.
		/// </summary>
		private void FreeNode(Node inNode)
		{
			inNode.Init();
			inNode.Branches[0].Child = deleted;
			deleted = inNode;
		}

		public Range3D GetGlobalExtent()
		{
			if (!IsEmpty) return root.GetCover();

			return Range3D.Empty;
		}

		/// <summary>
		/// Adds the branch to the first free slot when there is room. Otherwise it splits the node,
		/// and outNewNode receives the new sibling, which the caller must attach one level up.
		/// </summary>
		private bool AddBranch(Branch inBranch, Node inNode, out Node outNewNode) /* Returns true if node split */
		{
			outNewNode = null;

			// Example: with count 3 and a mask of 0b01011, slot 2 is the first empty one and
			// receives the branch.
			if (inNode.Count < Nodecard)
			{
				for (int i = 0; i < Nodecard; ++i)
				{
					if (inNode.IsBranchEmpty(i))
					{
						inNode.SetBranch(i, inBranch);
						inNode.Count++;
						break;
					}
				}

				return false;
			}

			SplitNode(inNode, inBranch, out outNewNode);

			return true;
		}

		public bool ContainsKey(T inId)
		{
			return boxes.ContainsKey(inId);
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate id before the tree is touched. root is passed by
		/// ref because a split at the top replaces it, and level 0 targets the leaves.
		/// </summary>
		public bool InsertExtent(Range3D inExtent, T inId)
		{
			// The id is recorded before the tree is updated.
			boxes.Add(inId, inExtent);

			var result = InsertExtent1(inExtent, inId, null, ref root, 0);
			ClearBranchBuf();
			return result;
		}

		/// <summary>
		/// DeleteExtent1 also calls this to reinsert whole branches at their original level,
		/// passing the child node that travels with them.
		/// </summary>
		private bool InsertExtent1(Range3D inExtent, T inId, Node inChild, ref Node ioRoot, int inLevel) /* Add Node. */
		{
			if (!deleting) ++rectCount;

			if (InsertExtent2(inExtent, inId, inChild, ioRoot, out var newNode, inLevel))
			{
				// The top node split, so a new root is built over the old root and its new
				// sibling.
				node_Split(inExtent, inId, ref ioRoot, newNode);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Creates a root one level above the old one, with two branches whose boxes are the covers
		/// of the old root and of the sibling from the split.
		/// </summary>
		private void node_Split(Range3D inExtent, T inId, ref Node ioRoot, Node newNode)
		{
			//  Grow tree taller and new root.
			var newRoot = NewNode();
			newRoot.Level = (short)(ioRoot.Level + 1);

			

			Branch b;
			b = new Branch();
			b.Init();
			b.Rect = ioRoot.GetCover();
			b.Child = ioRoot;
			// AddBranch on a node with free slots never splits, so its output is discarded.
			AddBranch(b, newRoot, out _);
			b.Rect = newNode.GetCover();
			b.Child = newNode;
			AddBranch(b, newRoot, out _);

			ioRoot = newRoot;
		}

		/// <summary>
		/// Recurses down through PickBranch until it reaches inLevel, then adds the branch there. A
		/// true result means inNode split and outNewRoot holds its sibling for the caller to
		/// attach.
		/// </summary>
		private bool InsertExtent2(Range3D inExtent, T inId, Node inChild, Node inNode, out Node outNewRoot, int inLevel) /* Insert_Extent recursing subroutine. */
		{
			// Insert bottom up, recursively.
			Node otherNode;
			if (inNode.Level > inLevel) // Still above level for insertion ... go down tree recursively to find a branch.
			{
				// Level > inLevel >= 0 guarantees an inner node here, which PickBranch and
				// GetChild require.
				var index = inNode.PickBranch(inExtent);
				var l_childNode = inNode.GetChild(index);

				if (!InsertExtent2(inExtent, inId, inChild, l_childNode, out otherNode, inLevel))
				{
					// Child was not split; merge the extent of these node boundaries.
					var merged = inNode.GetExtent(index);
					// Without a split below, it is enough to grow this slot's box so it also
					// covers the new extent.
					merged.Unite(inExtent);
					
					inNode.SetExtent(index, merged);

					outNewRoot = null;
					return false;
				}

				// Child was split, the old extent is too big.
				inNode.SetExtent(index, inNode.GetChild(index).GetCover());

				// After a child split, the child's slot box is recomputed from its remaining
				// branches and the sibling gets its own branch here. Adding it may split this node
				// too, which returns true to the next level up.
				Branch b;
				b = new Branch();
				b.Init();
				b.Child = otherNode;
				b.Rect = otherNode.GetCover();

				// Find space for the new extent.
				return AddBranch(b, inNode, out outNewRoot);
			}

			if (inNode.Level == inLevel) // Have reached level for insertion. Add extent, split if necessary.
			{
				Branch b;
				b = new Branch();
				b.Init();
				b.Rect = inExtent;
				// Child is null for a new leaf entry and non-null when DeleteExtent1 reinserts an
				// inner branch.
				b.Child = inChild;
				b.id = inId;

				// Find space for the new extent.
				return AddBranch(b, inNode, out outNewRoot);
			}
			// Invalid level
			outNewRoot = null;
			return false;
		}

		/// <summary>
		/// Returns false for an unknown id. The stored box steers the descent, and the id leaves
		/// the dictionary only after the tree is updated.
		/// </summary>
		public bool DeleteExtent(T inId)
		{
			if (!boxes.TryGetValue(inId, out var box)) return false;

			var result = DeleteExtent1(box, inId, ref root);

			boxes.Remove(inId);
			ClearBranchBuf();
			return result;
		}

		/// <summary>
		/// Removes the entry, then drains the reinsertion list. Finally, if the root is an inner
		/// node left with one branch, the root is replaced by that branch's child, which lowers the
		/// tree by one level.
		/// </summary>
		private bool DeleteExtent1(Range3D inExtent, T inId, ref Node outRootNode) /* 1st Part. */
		{
			Node t = null;
			NodeList ee = null;

			// While this is set, InsertExtent1 does not count reinserted entries as new ones.
			deleting = true;
			if (DeleteExtent2(inExtent, inId, outRootNode, ref ee))
			{
				--rectCount;

				// Each queued node's live branches are reinserted at that node's own level. Leaf
				// entries keep their ids, and inner entries carry whole subtrees. The emptied node
				// is then recycled.
				while (ee != null)
				{
					t = ee.Node;
					for (var i = 0; i < Nodecard; ++i)
					{
						if (!t.IsBranchEmpty(i))
						{
							InsertExtent1(t.GetExtent(i), t.GetId(i), t.GetChild(i), ref outRootNode, t.Level);
						}
					}

					var l = ee;
					ee = ee.Next;
					FreeNode(l.Node);
					FreeListNode(l);
				}

				// Shrink tree if needed.
				if (outRootNode.Count == 1 && outRootNode.Level > 0)
				{
					// The remaining branch may sit in any slot, so the loop takes the first
					// non-null child.
					for (var i = 0; i < Nodecard; ++i)
					{
						t = outRootNode.GetChild(i);
						if (t != null) break;
					}

					FreeNode(outRootNode);
					outRootNode = t;
				}
				deleting = false;
				return true;
			}

			deleting = false;
			return false;
		}

		/// <summary>
		/// At inner nodes it descends only into branches whose boxes clash with the stored box, and
		/// it stops at the first subtree that reports the removal. At leaves it matches live slots
		/// by comparer. ioEE collects underfull nodes for reinsertion.
		/// </summary>
		private bool DeleteExtent2(Range3D inExtent, T inId, Node inNode, ref NodeList ioEE) /* 2nd Part. */
		{
			if (inNode.Level > 0)
			{
				for (var i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i) && inExtent.Clashes(inNode.GetExtent(i)))
					{
						if (DeleteExtent2(inExtent, inId, inNode.GetChild(i), ref ioEE))
						{
							// Example: a child that drops from two entries to one fails this test,
							// so it is queued whole and its slot is emptied; otherwise only its
							// box shrinks to its new cover.
							if (inNode.GetChild(i).Count >= MinFill)
							{ 
								inNode.SetExtent(i, inNode.GetChild(i).GetCover());
							}
							else
							{ 
								ReInsert(inNode.GetChild(i), ref ioEE);
								inNode.DisconnectBranch(i);
							}
								
							return true;
						}
					}
				}

				return false;
			}
			else
			{
				for (var i = 0; i < Nodecard; ++i)
				{
					// Matches by comparer among filled branches only, so an empty slot is never
					// compared using its default id.
					if(!inNode.IsBranchEmpty(i) && comparer.Equals(inNode.GetId(i), inId))
					{
						inNode.DisconnectBranch(i);
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Splits the five existing branches plus inBranch into two groups, keeping one group in
		/// inNode and putting the other in a new node at the same level.
		/// </summary>
		private void SplitNode(Node inNode, Branch inBranch, out Node outNewNode)
		{
			PartitionVars p;
			// The level is saved first because GetBranches calls Init, which resets Level to -1.
			var level = inNode.Level;

			// load all the branches into the buffer
			GetBranches(inNode, inBranch);

			// Find partition.
			p = partitions;
			MethodZero(p);

			// Put branches from buffer into 2 nodes
			// according to the chosen partition
			outNewNode = NewNode();
			outNewNode.Level = inNode.Level = level;
			LoadNodes(inNode, outNewNode, p);
		}

		/// <summary>
		/// Copies the six entries into branchBuf, computes coverSplit over them, then empties
		/// inNode so LoadNodes can refill it.
		/// </summary>
		private void GetBranches(Node inNode, Branch inBranch) /* Get entries and then split the node set. */
		{
			int i;
			for (i = 0; i < Nodecard; ++i) branchBuf[i] = inNode.Branches[i];
			branchBuf[Nodecard] = inBranch;
			coverSplit = branchBuf[0].Rect;
			for (i = 1; i <= Nodecard; ++i)
			{
				coverSplit.Unite(branchBuf[i].Rect);
			}

			inNode.Init();
		}

		/// <summary>
		/// Resets the partition state, places two seed entries, then assigns every remaining entry.
		/// </summary>
		private void MethodZero(PartitionVars inP) /* Classify them. */
		{
			InitPVars(inP);

			PickSeeds(inP);

			Pigeonhole(inP);
		}

		/// <summary>
		/// For each axis it finds the entry with the greatest lower bound and the entry with the
		/// smallest upper bound. It measures their gap divided by the cover's width on that axis,
		/// and takes the pair with the largest normalized gap as seeds.
		/// </summary>
		private void PickSeeds(PartitionVars inP)
		{
			// Select first two as far apart as you can in 6d. No, just three dimensions.
			int i, j, k;
			Range3D r, rr;

			double separation;

			double sep = 0;

			var rmost = new int[3];
			var lmost = new int[3];
			var width = new double[3];

			var seed0 = -1;
			var seed1 = -1;

			for (i = 0; i < 3; ++i)
			{
				j = i + 3;
				lmost[i] = rmost[i] = 0;
				for (k = 1; k <= Nodecard; ++k)
				{
					// GetBound(i) is a lower bound and GetBound(j) the matching upper bound; ties
					// keep the earlier index.
					if (branchBuf[k].GetBound(i) > branchBuf[rmost[i]].GetBound(i))
					{
						rmost[i] = k;
					}

					if (branchBuf[k].GetBound(j) < branchBuf[lmost[i]].GetBound(j))
					{
						lmost[i] = k;
					}
				}

				width[i] = GetBound(coverSplit, j) - GetBound(coverSplit, i);
			}

			// Get largest width dimension.
			for (i = 0; i < 3; ++i)
			{
				j = i + 3;

				//To avoid DIV0.
				double widthCalc;
				// An axis narrower than 1e-9 is divided by 1 instead of its near-zero width.
				if (width[i] < 1e-9) widthCalc = 1;
				else widthCalc = width[i];

				r = branchBuf[lmost[i]].Rect;
				rr = branchBuf[rmost[i]].Rect;
				if (i == 0)
				{
					seed0 = lmost[0];
					seed1 = rmost[0];
					// Example: with an upper X of 2, a lower X of 7 and a width of 10, the gap is
					// (7 - 2) / 10 = 0.5. Y and Z replace the X pair only with a strictly larger
					// value.
					separation = sep = (rr.XMin - r.XMax) / widthCalc;
				}
				else if (i == 1)
				{
					separation = (rr.YMin - r.YMax) / widthCalc;
					if (separation > sep)
					{
						seed0 = lmost[i];
						seed1 = rmost[i];
						sep = separation;
					}
				}
				else
				{
					separation = (rr.ZMin - r.ZMax) / widthCalc;
					if (separation > sep)
					{
						seed0 = lmost[i];
						seed1 = rmost[i];
						sep = separation;
					}
				}
			}

			// Classify the two.
			if (seed0 != seed1)
			{
				// When the same entry is extreme on both sides of the chosen axis, no seed is
				// placed and Pigeonhole assigns all six entries.
				Classify(seed0, 0, inP);
				Classify(seed1, 1, inP);
			}
		}

		/// <summary>
		/// Assigns each unplaced entry to the group whose cover volume grows least. Ties fall to
		/// the group with the smaller volume, then the smaller count, then group 1.
		/// </summary>
		private void Pigeonhole(PartitionVars inP)
		{
			for (int i = 0; i <= Nodecard; ++i)
			{
				if (!inP.Taken[i])
				{
					#region Empty Boxes Check.
					// Example: once group 0 holds 4 of the 6 entries, all the rest go to group 1
					// so it ends with at least MinFill = 2.
					if (inP.Count0 >= Nodecard + 1 - MinFill)
					{
						Classify(i, 1, inP);
					}
					else if (inP.Count1 >= Nodecard + 1 - MinFill)
					{
						Classify(i, 0, inP);
					}
					#endregion
					else
					{
						// Growth cost is the volume of the group's cover united with this box,
						// minus the group's current volume; an empty group uses the box alone.
						var cover0 = branchBuf[i].Rect;
						if (inP.Count0 > 0) cover0.Unite(inP.Cover0);
						var area = GetExtentVolume(cover0);
						var diff0 = area - inP.Area0;

						// Find possible second extent increment.
						var cover1 = branchBuf[i].Rect;
						if (inP.Count1 > 0) cover1.Unite(inP.Cover1);
						var area1 = GetExtentVolume(cover1);
						var diff1 = area1 - inP.Area1;

						// Pick better group for this extent.
						if (diff0 < diff1) Classify(i, 0, inP);
						else if (diff1 < diff0) Classify(i, 1, inP);
						#region Smaller grow of area and pick group by "area" and "count".
						else if (inP.Area0 < inP.Area1) Classify(i, 0, inP);
						else if (inP.Area1 < inP.Area0) Classify(i, 1, inP);
						else if (inP.Count0 < inP.Count1) Classify(i, 0, inP);
						else Classify(i, 1, inP);
						#endregion
					}
				}
			}
		}

		/// <summary>
		/// Records the group and extends that group's cover and volume. The first entry in a group
		/// replaces its cover outright instead of uniting with it.
		/// </summary>
		private void Classify(int inBranch, int inGroup, PartitionVars inP) /* Put branch in one of two groups. */
		{
			inP.Partition[inBranch] = inGroup;
			inP.Taken[inBranch] = true;

			if (inGroup == 0)
			{
				if (inP.Count0 == 0) inP.Cover0 = branchBuf[inBranch].Rect;
				else inP.Cover0.Unite(branchBuf[inBranch].Rect);
				inP.Area0 = GetExtentVolume(inP.Cover0);
				++inP.Count0;
			}
			else // inGroup == 1
			{
				if (inP.Count1 == 0) inP.Cover1 = branchBuf[inBranch].Rect;
				else inP.Cover1.Unite(branchBuf[inBranch].Rect);
				inP.Area1 = GetExtentVolume(inP.Cover1);
				++inP.Count1;
			}
		}

		/// <summary>
		/// Group 0 entries return to the emptied original node and group 1 entries go to the new
		/// node; entries still at -1 are skipped.
		/// </summary>
		private void LoadNodes(Node inNode, Node inNewNode, PartitionVars inP) /* Put branches from buffer into 2 nodes according to chosen partition. */
		{
			for (int i = 0; i <= Nodecard; ++i)
			{
				if (inP.Partition[i] == 0)
				{
					AddBranch(branchBuf[i], inNode, out _);
				}
				else if (inP.Partition[i] == 1)
				{
					AddBranch(branchBuf[i], inNewNode, out _);
				}
			}
		}

		/// <summary>
		/// Counts, Taken flags and Partition are reset here; Classify sets each group's cover on
		/// that group's first entry.
		/// </summary>
		private void InitPVars(PartitionVars inP)
		{
			inP.Count0 = inP.Count1 = 0;
			for (int i = 0; i <= Nodecard; ++i)
			{
				inP.Taken[i] = false;
				inP.Partition[i] = -1;
			}
		}

		/// <summary>
		/// Same index mapping as Branch.GetBound; PickSeeds uses it on coverSplit to get per-axis
		/// widths.
		/// </summary>
		private double GetBound(Range3D inExtent, int inBound)
		{
			switch (inBound)
			{
				case 0:
					return inExtent.XMin;
				case 1:
					return inExtent.YMin;
				case 2:
					return inExtent.ZMin;
				case 3:
					return inExtent.XMax;
				case 4:
					return inExtent.YMax;
				case 5:
					return inExtent.ZMax;
				default:
					return 0;
			}
		}

		private NodeList NewListNode()
		{
			return new NodeList();
		}

		private void FreeListNode(NodeList inList)
		{
		}

		/// <summary>
		/// Takes a node from NewNode and makes it a leaf; Clear uses it for the root.
		/// </summary>
		private Node NewIndex()
		{
			var newNode = NewNode();
			newNode.Level = 0; // Leaf.
			return newNode;
		}

		/// <summary>
		/// Pushes the node onto the head of the list, so DeleteExtent1 reinserts queued nodes in
		/// reverse order of queuing.
		/// </summary>
		private void ReInsert(Node inNode, ref NodeList ioEE)
		{
			var newNode = NewListNode();
			newNode.Node = inNode;
			newNode.Next = ioEE;
			ioEE = newNode;
		}

		/// <summary>
		/// Replaces the contents of outIds with the ids whose boxes overlap inExtent; touching
		/// boxes count as overlapping.
		/// </summary>
		public void GetIntersection(Range3D inExtent, ICollection<T> outIds) /* Search in subtree. */
		{
			outIds.Clear();

			if (IsEmpty) return;

			GetIntersection1(root, inExtent, outIds);
		}

		/// <summary>
		/// In means the first box lies fully inside the query, Out means they are disjoint, and
		/// Half means they partly overlap.
		/// </summary>
		private enum IntersectionType : byte
		{
			In = 1,
			Out = 2,
			Half = 3
		}

		/// <summary>
		/// A subtree whose box lies fully inside the query is gathered without further tests, a
		/// partly overlapping one is searched again, and a disjoint one is skipped.
		/// </summary>
		private void GetIntersection1(Node inNode, Range3D inExtent, ICollection<T> ioIds)
		{
			if (inNode.Level > 0)
			{
				for (var i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i))
					{
						var type = IntersectExtent(inNode.GetExtent(i), inExtent);
						if (type == IntersectionType.In) // Promote to larger set of Ids.
						{
							Gather(inNode.GetChild(i), ioIds);
						}
						else if (type == IntersectionType.Half) // Keep searching.
						{
							GetIntersection1(inNode.GetChild(i), inExtent, ioIds);
						}
						// Else Search was out.
					}
				}
			}
			else
			{
				for (var i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i))
					{
						var type = IntersectExtent(inNode.GetExtent(i), inExtent);
						if (type != IntersectionType.Out)
						{
							ioIds.Add(inNode.GetId(i));
						}
					}
				}
			}
		}

		/// <summary>
		/// Example: a box spanning X 1-3 against a query spanning X 0-2, with Y and Z inside, is
		/// not disjoint but exceeds XMax 2, so it is Half.
		/// </summary>
		private IntersectionType IntersectExtent(Range3D inB1, Range3D inB2)
		{
			if (inB1.XMax < inB2.XMin) return IntersectionType.Out;
			if (inB1.XMin > inB2.XMax) return IntersectionType.Out;
			if (inB1.YMax < inB2.YMin) return IntersectionType.Out;
			if (inB1.YMin > inB2.YMax) return IntersectionType.Out;
			if (inB1.ZMax < inB2.ZMin) return IntersectionType.Out;
			if (inB1.ZMin > inB2.ZMax) return IntersectionType.Out;

			if (inB1.XMax > inB2.XMax) return IntersectionType.Half;
			if (inB1.XMin < inB2.XMin) return IntersectionType.Half;
			if (inB1.YMax > inB2.YMax) return IntersectionType.Half;
			if (inB1.YMin < inB2.YMin) return IntersectionType.Half;
			if (inB1.ZMax > inB2.ZMax) return IntersectionType.Half;
			if (inB1.ZMin < inB2.ZMin) return IntersectionType.Half;

			return IntersectionType.In;
		}

		/// <summary>
		/// Same search with a flat query that constrains only X and Y.
		/// </summary>
		public void GetIntersection(Range2D inExtent, ICollection<T> outIds) /* Search in subtree. */
		{
			outIds.Clear();

			if (IsEmpty) return;

			GetIntersection1(root, inExtent, outIds);
		}

		private void GetIntersection1(Node inNode, Range2D inExtent, ICollection<T> ioIds)
		{
			if (inNode.Level > 0)
			{
				for (var i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i))
					{
						var type = IntersectExtent(inNode.GetExtent(i), inExtent);
						if (type == IntersectionType.In) // Promote to larger set of Ids.
						{
							Gather(inNode.GetChild(i), ioIds);
						}
						else if (type == IntersectionType.Half) // Keep searching.
						{
							GetIntersection1(inNode.GetChild(i), inExtent, ioIds);
						}
						// Else Search was out.
					}
				}
			}
			else
			{
				for (var i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i))
					{
						var type = IntersectExtent(inNode.GetExtent(i), inExtent);
						if (type != IntersectionType.Out)
						{
							ioIds.Add(inNode.GetId(i));
						}
					}
				}
			}
		}

		/// <summary>
		/// Z is not tested, so any Z range passes.
		/// </summary>
		private IntersectionType IntersectExtent(Range3D inB1, Range2D inB2)
		{
			if (inB1.XMax < inB2.XMin) return IntersectionType.Out;
			if (inB1.XMin > inB2.XMax) return IntersectionType.Out;
			if (inB1.YMax < inB2.YMin) return IntersectionType.Out;
			if (inB1.YMin > inB2.YMax) return IntersectionType.Out;

			if (inB1.XMax > inB2.XMax) return IntersectionType.Half;
			if (inB1.XMin < inB2.XMin) return IntersectionType.Half;
			if (inB1.YMax > inB2.YMax) return IntersectionType.Half;
			if (inB1.YMin < inB2.YMin) return IntersectionType.Half;

			return IntersectionType.In;
		}

		/// <summary>
		/// Has no fully-inside shortcut: every branch whose box Intersects the axis is searched
		/// down to the leaves.
		/// </summary>
		public void GetIntersection(Axis inAxis, ICollection<T> outIds) /* Search in subtree. */
		{
			outIds.Clear();

			if (IsEmpty) return;

			GetIntersection1(root, inAxis, outIds);
		}

		private void GetIntersection1(Node inNode, Axis inAxis, ICollection<T> ioIds)
		{
			if (inNode.Level > 0)
			{
				for (var i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i))
					{
						if (inNode.GetExtent(i).Intersects(inAxis)) // Keep searching.
						{
							GetIntersection1(inNode.GetChild(i), inAxis, ioIds);
						}
						// Else Search was out.
					}
				}
			}
			else
			{
				for (var i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i))
					{
						if (inNode.GetExtent(i).Intersects(inAxis))
						{
							ioIds.Add(inNode.GetId(i));
						}
					}
				}
			}
		}

		/// <summary>
		/// Descends into every branch whose box passes IntersectsRay and collects the leaf ids that
		/// pass it too.
		/// </summary>
		public void GetIntersectionWithRay(Axis inRay, ICollection<T> outIds)
		{
			outIds.Clear();

			if (IsEmpty) return;

			GetIntersectionWithRay1(root, inRay, outIds);
		}

		private void GetIntersectionWithRay1(Node inNode, Axis inRay, ICollection<T> ioIds)
		{
			if (inNode.Level > 0)
			{
				for (var i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i))
					{
						if (inNode.GetExtent(i).IntersectsRay(inRay))
						{
							GetIntersectionWithRay1(inNode.GetChild(i), inRay, ioIds);
						}
					}
				}
			}
			else
			{
				for (var i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i))
					{
						if (inNode.GetExtent(i).IntersectsRay(inRay))
						{
							ioIds.Add(inNode.GetId(i));
						}
					}
				}
			}
		}

		/// <summary>
		/// The caller's search object is told when the walk starts and ends; on an empty tree
		/// neither notice is sent.
		/// </summary>
		public void GetIntersection(IExtentTreeSearch inResearch, ICollection<T> outIds)
		{
			outIds.Clear();

			if (IsEmpty) return;

			inResearch.NotifyStart();

			GetIntersection1(root, inResearch, outIds);

			inResearch.NotifyEnd();
		}

		private void GetIntersection1(Node inNode, IExtentTreeSearch inResearch, ICollection<T> ioIds)
		{
			if (inNode.Level > 0)
			{
				for (var i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i))
					{
						// A positive result gathers the whole subtree, zero searches deeper, and a
						// negative result skips the branch.
						var result = inResearch.TestBranchExtent(inNode.GetExtent(i));
						if (result > 0) // Promote to larger set of Ids.
						{
							Gather(inNode.GetChild(i), ioIds);
						}
						else if (result == 0) // Keep searching.
						{
							// NotifyDown and NotifyUp bracket each descent, so the search object
							// can track depth.
							inResearch.NotifyDown();
							GetIntersection1(inNode.GetChild(i), inResearch, ioIds);
							inResearch.NotifyUp();
						}
					}
					// Else Search was out.
				}
			}
			else
			{
				for (var i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i))
					{
						// Leaf entries are kept only when TestLeafExtent accepts their box.
						if(inResearch.TestLeafExtent(inNode.GetExtent(i)))
						{ 
							ioIds.Add(inNode.GetId(i));
						}
					}
				}
			}
		}

		/* NON LEAF NODES! */
		private void Gather(Node inNode, ICollection<T> ioIds)
		{
			int i;
			// Adds every id under inNode with no box tests; it is reached only for subtrees
			// already known to be wanted.
			if (inNode.Level > 0)
			{
				for (i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i))
					{
						Gather(inNode.GetChild(i), ioIds);
					}
				}
			}
			else
			{
				for (i = 0; i < Nodecard; ++i)
				{
					if (!inNode.IsBranchEmpty(i))
					{
						ioIds.Add(inNode.GetId(i));
					}
				}
			}
		}

		/// <summary>
		/// Each span is raised to at least 1e-10 so flat boxes still compare. Example: spans of 2,
		/// 3 and 0 give 2 * 3 * 1e-10 = 6e-10.
		/// </summary>
		private static double GetExtentVolume(Range3D inExtent)
		{
			var x = Math.Max(1e-10, inExtent.XSpan);
			var y = Math.Max(1e-10, inExtent.YSpan);
			var z = Math.Max(1e-10, inExtent.ZSpan);
			return x * y * z;
		}

		IHierarchyNode IHierarchy<T, Range3D>.GetRoot()
		{
			// A root at level 0 is reported as a leaf; otherwise it is a container.
			return new EuclideanSearchNode(root.Level > 0 ? HierarchyNodeType.Container : HierarchyNodeType.Leaf, root);
		}


		IHierarchyNode IHierarchy<T, Range3D>.CreateElementNode(T inElement)
		{
			return new EuclideanSearchNode(inElement);
		}

		T IHierarchy<T, Range3D>.GetElement(IHierarchyNode inElementNode)
		{
			var extentTreeNode = (EuclideanSearchNode)inElementNode;
			return extentTreeNode.Index;
		}

		IEnumerable<T> IHierarchy<T, Range3D>.GetContainedElements(IHierarchyNode inLeafNode)
		{
			var searchNode = (EuclideanSearchNode)inLeafNode;
			// Non-leaf nodes yield no elements.
			if (searchNode.Type != HierarchyNodeType.Leaf)
				yield break;

			var leaf = searchNode.Node;

			for (int i = 0; i < Nodecard; ++i)
			{
				if (!leaf.IsBranchEmpty(i))
					yield return leaf.GetId(i);
			}
		}

		IEnumerable<IHierarchyNode> IHierarchy<T, Range3D>.GetChildrenContainers(IHierarchyNode inContainerNode)
		{
			var container = ((EuclideanSearchNode)inContainerNode).Node;

			for (int i = 0; i < Nodecard; ++i)
			{
				if (!container.IsBranchEmpty(i))
				{
					var node = container.GetChild(i);
					// Each child is typed by its own level, the same way GetRoot types the root.
					yield return new EuclideanSearchNode(node.Level > 0 ? HierarchyNodeType.Container : HierarchyNodeType.Leaf, node);
				}
			}
		}

		Range3D IHierarchy<T, Range3D>.GetNodeBox(IHierarchyNode inNode)
		{
			var node = ((EuclideanSearchNode)inNode).Node;
			return node.GetCover();
		}

		double IHierarchy<T, Range3D>.GetNodeBoxVolume(IHierarchyNode inNode)
		{
			var node = ((EuclideanSearchNode)inNode).Node;
			var space = node.GetCover();

			// Multiplies the raw spans without the 1e-10 floor, so a flat cover gives zero here.
			return space.XSpan * space.YSpan * space.ZSpan;
		}

		/// <summary>
		/// Same walk and order as Keys, pairing each id with the box stored in its leaf slot.
		/// </summary>
		public IEnumerator<KeyValuePair<T, Range3D>> GetEnumerator()
		{
			if (IsEmpty) yield break;
			var visits = new Stack<Node>();

			visits.Push(root);

			while(visits.Count > 0)
			{
				var node = visits.Pop();
				if (node.Level > 0)
				{
					for(int i = Nodecard - 1; i >= 0; --i)
					{
						if (!node.IsBranchEmpty(i))
						{
							visits.Push(node.GetChild(i));
						}
					}
				}
				else
				{
					for (int i = 0; i < Nodecard; ++i)
					{
						if (!node.IsBranchEmpty(i))
						{ 
							yield return new KeyValuePair<T, Range3D>(node.GetId(i), node.GetExtent(i));
						}
					}
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
