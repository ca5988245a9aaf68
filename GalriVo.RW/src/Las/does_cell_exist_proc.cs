namespace GalriVo.RW.Las
{
    /// <summary>
    /// test if the cell exists
    /// </summary>
    /// <param name="cell_index">index of the cell</param>
    internal
    delegate bool
    does_cell_exist_proc(int cell_index);
}
