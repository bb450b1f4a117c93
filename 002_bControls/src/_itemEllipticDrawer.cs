namespace bControls
{
    // TEMPORARY skeleton, replaced by the real drawer.
    public class _itemEllipticDrawer : _itemDrawer
    {
        public _itemEllipticDrawer(_listItem itm) : base(itm) { }
    }
}
