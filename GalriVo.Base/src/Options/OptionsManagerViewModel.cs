/*
 * View model listing the manager's options, one per header in order, with a summary of their
 * modification flags. GetItems copies each header's Item as is, nulls included, and
 * GetModification skips nulls while OR-ing each item's Modification. Reading OptionsHeaderList
 * loads the options on first use.
 */
using System.Collections.Generic;
using System.Linq;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Options
{
    public class OptionsManagerViewModel : CollectionFromEditableViewModel<OptionsManager, IOptions>
    {
        public OptionsManagerViewModel(OptionsManager inOptionsManager) : base(inOptionsManager)
        {

        }

        /// <summary>
        /// With no items the result is None; with two items flagged A and B it is A|B, so Contains
        /// reports true for A, for B and for A|B.
        /// </summary>
        public OptionModifications GetModification()
        {
            var modification = OptionModifications.None;
            for (int i = 0; i < this.Items.Count; i++)
            {
                if (this.Items[i] != null)
                {
                    modification |= this.Items[i].Modification;
                }
            }
            return modification;
        }

        #region BaseDesingTimeViewModel
        protected override List<IOptions> GetItems()
        {
            var list = new List<IOptions>(this.Editable.OptionsHeaderList.Count);
            for (int i = 0; i < this.Editable.OptionsHeaderList.Count; i++)
            {
                list.Add(this.Editable.OptionsHeaderList[i].Item);
            }
            return list;
        }
        #endregion BaseDesingTimeViewModel
    }
}
