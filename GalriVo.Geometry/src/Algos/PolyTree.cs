/*
 * A root node that keeps a flat list of all nodes in m_AllPolys besides its children; Clear
 * empties both lists.
 */
namespace GalriVo.Geometry.Algos
{
    internal class PolyTree : PolyNode
    {
        public void Clear()
        {
            for (int i = 0; i < m_AllPolys.Count; i++)
            {
                m_AllPolys[i] = null;
            }
            m_AllPolys.Clear();
            m_Childs.Clear();
        }

        public PolyNode GetFirst()
        {
            if (m_Childs.Count > 0)
            {
                return m_Childs[0];
            }
            else
            {
                return null;
            }
        }

        public int Total
        {
            get
            {
                var result = m_AllPolys.Count;
                //with negative offsets, ignore the hidden outer polygon ...
                if (result > 0 && m_Childs[0] != m_AllPolys[0])
                {
                    // If the first child is not the first listed node, that node is left out of
                    // the count; for example, 4 listed nodes give 3.
                    result--;
                }
                return result;
            }
        }

        internal System.Collections.Generic.List<PolyNode> m_AllPolys = new System.Collections.Generic.List<PolyNode>();
    }
}
