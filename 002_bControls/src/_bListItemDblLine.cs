/*
 * Wraps a _doubleLineListItem that pairs two line items and exposes its lines, index and parent
 * list. The wrapped item is null until CreateNew builds it, and the line and index accessors call
 * verifyHasValue and throw until then. Setters that replace a line call _refreshList, which runs
 * the item's _Refresh so the list redraws. The wrapper releases the item through its explicit
 * IDisposable implementation when one exists.
 */
using System;
using System.Drawing;

namespace bControls
{
    public class _bListItemDblLine : IDisposable
    {
        
        /// <summary>
        /// Gets the text description of item values
        /// </summary>
        /// <returns>Item values string</returns>
        public override string ToString()
        {
            string ss = "bListItemDblLine, index: ";
            // The index is shown only when the item exists and is attached to a list; otherwise
            // the text is "N/A".
            ss += (_Item != null && _Item.lblList != null ? _Item.ItemIndex.ToString() : "N/A");


            ss += " Text: ";
            string s = _Item != null ? _Item.Line1.Text : "N/A, use CreateNew first";
            ss += s;


            // The version reported is bList.DLLVersion, the same value exposed by the static
            // DLLVersion property.
            ss += " ver. " + bList.DLLVersion.ToString() + " by Contoso Labs";
            return ss;
        }

        public static double DLLVersion
        {
            get { return bList.DLLVersion; }
        }

        /// <summary>
        /// Both _Item and Value read and write the same _item field.
        /// </summary>
        private _doubleLineListItem _Item 
        {
            get { return this._item; }
            set { this._item = value; }
        }

        private _doubleLineListItem Value
        {
            get { return this._item; }
            set { this._item = value; }
        }

        /// <summary>
        /// A null line is replaced by an empty _pictureListItem bound to the same list. The item
        /// starts with a flat white fill.
        /// </summary>
        public void CreateNew(_listItem line1, _listItem line2, _iListInner list)
        {
            // A null line is substituted before construction, so the _doubleLineListItem always
            // receives two line objects.
            if (line1 == null)
                line1 = new _pictureListItem(null, "", list);
            if (line2 == null)
                line2 = new _pictureListItem(null, "", list);

            // Flat fill with White for both colours gives a plain white background until the
            // caller changes it.
            _Item = new _doubleLineListItem(line1, line2, list,
                _listItem._itemFillTypes.normal,Color.White,Color.White);
            _refreshList();
        }

        /// <summary>
        /// The null guard makes a refresh before CreateNew a no-op rather than an exception.
        /// </summary>
        private void _refreshList()
        {
            if( _Item != null )
                _Item._Refresh();
        }

        public _pictureListItem Line1Value
        {
            get
            {
                verifyHasValue();
                return _Item.Line1;
            }
            set
            {
                verifyHasValue();
                _Item.Line1 = value;
                _refreshList();
            }
        }

        public _pictureListItem Line2Value
        {
            get
            {
                verifyHasValue();
                return _Item.Line2;
            }
            set
            {
                verifyHasValue();
                _Item.Line2 = value;
                _refreshList();
            }
        }

        public int Index
        {
            get { 
                verifyHasValue();
                return _Item.ItemIndex; 
            }
        }

        private void verifyHasValue()
        {
            // Checks the backing field directly, which is equivalent to testing _Item.
            if (_item == null)
                throw new Exception("The value of this item was not set. Use create new first");
        }

        public _iListInner ParentList
        {
            get
            {
                return _Item.lblList;
            }
            set
            {
                _Item.lblList = value;
            }
        }

        private _doubleLineListItem _item = null;


        #region IDisposable Members

        /// <summary>
        /// Because this is an explicit interface implementation, callers must cast to IDisposable
        /// or use a using block to reach it.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_Item != null)
                _Item.Dispose();
        }

        #endregion
    }
}
