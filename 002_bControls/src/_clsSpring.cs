/*
 * Decides whether a list has been scrolled beyond its top or bottom edge. The check uses the
 * list's item count, item height, visible height and FirstPixel offset. Content that fits within
 * the visible height never counts as out of bounds, and setting IsActive to false turns the check
 * off.
 */
namespace bControls
{
    public class _clsSpring
    {
        public bool IsActive
        {
            get { return this._isActive; }
            set { this._isActive = value; }
        }
        private bool _isActive = true;
        public const int delay = 2;
        private _iListInner list = null;

        public _clsSpring(_iListInner list){ this.list =list; }

        public bool inSpring(bool bottom)
        {
            if (!IsActive)
                return false;

            if (bottom)
            {
                int totalListHeight = list.Items.Count * list.ItemHeight;
                if (totalListHeight <= list.getHeight)
                    return false;
                // With 10 items of height 20 (total 200) and a visible height of 100, FirstPixel
                // -100 gives 100 < 101, which is true. The +1 makes exact alignment with the
                // bottom count as well.
                return list.FirstPixel + totalListHeight < list.getHeight + 1;
            }
            else
            {
                if (list.Items.Count * list.ItemHeight <= list.getHeight)
                    return false;
                return list.FirstPixel > 0;
            }
        }
    }
}
