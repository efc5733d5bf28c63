/*
 * Moves and resizes registered items on a form when the form's size changes. Each item is recorded
 * with its own geometry and with a snapshot of the parent form's size at that moment. Add takes a
 * snapshot of an item's left, top, width, height and anchor styles, together with the parent's
 * design-time size and its size at the time of the call. Resize runs when
 * ModuleFormAdapterEx.EventItem sees a resize. It works out each item's new position from those
 * snapshots and the current form size. Left and right anchors are swapped in Hebrew, and grids,
 * matrices and rectangles follow their own offset rule. Both methods lock the same list.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.FormItems;
using BoFormItemTypes = SAPbouiCOM.BoFormItemTypes;

namespace SBO.AddonLogic
{
    public class B1AnchorCollection
    {
        /// <summary>
        /// Form whose Items, State, current size and design-time size drive every calculation.
        /// </summary>
        private readonly ModuleFormAdapterEx _parent;
        private readonly List<B1AnchorItem> _resizeItems;
        /// <summary>
        /// Form state saved by the last Resize that got past the early return. It stays at the
        /// default zero until then.
        /// </summary>
        private BoFormStateEnum _lastState;

        public B1AnchorCollection(ModuleFormAdapterEx parent)
        {
            _parent = parent;
            _resizeItems = new List<B1AnchorItem>();
        }

        /// <summary>
        /// Items added with None are never tracked, so they never move. The geometry is read once,
        /// here, so the item must already be at its final design position; later changes to the
        /// item are not seen.
        /// </summary>
        public void Add(B1Item item, B1AnchorStyles styles)
        {
            if (styles == B1AnchorStyles.None)
            {
                return;
            }

            lock (_resizeItems)
            {
                // The parent's design-time size becomes OriginalForm*, and its current size
                // becomes FormWidthDuringAdd/FormHeightDuringAdd. The two differ if the form was
                // already resized before Add.
                _resizeItems.Add(new B1AnchorItem(item.UniqueID, styles, item.Left, item.Top, item.Width, item.Height,
                    _parent._designTimeWidth, _parent._designTimeHeight, _parent.Width, _parent.Height));
            }
        }

        /// <summary>
        /// True when any bit of flag is set in keys.
        /// </summary>
        private bool FlagSet(B1AnchorStyles keys, B1AnchorStyles flag)
        {
            return (keys & flag) != 0;
        }

        public void Resize()
        {
            lock (_resizeItems)
            {
                // In Hebrew the layout is mirrored, so the Left flag is read from Right and Right
                // from Left below.
                var isHebrew = Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew;

                var formHeight = _parent.Height;
                var formWidth = _parent.Width;

                // Skipped only when the form is at its design-time size and no earlier Resize has
                // saved a non-zero state. Once a non-zero state has been saved, a return to the
                // design size is still laid out again.
                if (formWidth == _parent._designTimeWidth && formHeight == _parent._designTimeHeight && Convert.ToInt32(_lastState) == 0)
                {
                    // Ignore - original size!
                    return;
                }

                _lastState = _parent.State;

                // With form scaling, the design-time baseline is multiplied by the font size
                // factor so that differences are measured against the scaled form.
                // Design-notification mode uses the raw baseline instead.
                var formScalingSupported = SboVersion.IsFormScalingSupported();
                var fontSizeFactor = ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault;
                
                foreach (var originalItem in _resizeItems)
                {
                    // The live item is looked up by its uid on every pass. Only the stored
                    // snapshot supplies coordinates, so repeated resizes never build on each
                    // other's results.
                    var itemOther = _parent.Items[originalItem.Uid];

                    int originalFormWidth;
                    int originalFormHeight;
                    
                    if (formScalingSupported && !_parent.CurrentlyInDesignNotificationMode)
                    {
                        // Form scaling is supported, but the original size has to be preserved
                        originalFormWidth = (int)(originalItem.OriginalFormWidth * fontSizeFactor);
                        originalFormHeight = (int)(originalItem.OriginalFormHeight * fontSizeFactor);
                    }
                    else
                    {
                        originalFormWidth = originalItem.OriginalFormWidth;
                        originalFormHeight = originalItem.OriginalFormHeight;
                    }

                    // Growth of the form beyond its baseline. Example: a current width of 700
                    // against 500 gives diffWidth 200; a smaller form gives a negative value.
                    var diffWidth = formWidth - originalFormWidth;
                    var diffHeight = formHeight - originalFormHeight;

                    var resizeRLeft = FlagSet(originalItem.Styles, isHebrew ? B1AnchorStyles.Right : B1AnchorStyles.Left);
                    var resizeHTop = FlagSet(originalItem.Styles, B1AnchorStyles.Top);

                    var resizeRRight = FlagSet(originalItem.Styles, isHebrew ? B1AnchorStyles.Left : B1AnchorStyles.Right);
                    var resizeHBottom = FlagSet(originalItem.Styles, B1AnchorStyles.Bottom);

                    // How much larger the form already was at Add than its baseline. Grids,
                    // matrices and rectangles subtract this from their stored size, because that
                    // stored size was taken from an already-resized form.
                    var windowDesignTimeDiffWidth =
                        originalItem.FormWidthDuringAdd - originalFormWidth;
                    var windowDesignTimeDiffHeight =
                        originalItem.FormHeightDuringAdd - originalFormHeight;


                    var itemLeft = originalItem.OriginalItemLeft;
                    var itemTop = originalItem.OriginalItemTop;

                    var itemWidth = originalItem.OriginalItemWidth;
                    var itemHeight = originalItem.OriginalItemHeight;


                    var formItemType = itemOther.Type;

                    // Special handling of grids, matrixes and rectangles
                    if (formItemType == BoFormItemTypes.it_GRID
                        || formItemType == BoFormItemTypes.it_MATRIX
                        || formItemType == BoFormItemTypes.it_RECTANGLE)
                    {
                        // Example: item width 600 recorded when the form was 100 wider than its
                        // baseline gives 500.
                        itemWidth -= windowDesignTimeDiffWidth;
                        itemHeight -= windowDesignTimeDiffHeight;

                        // An item stretched horizontally gets its width set further down. Every
                        // other grid, matrix or rectangle gets the corrected width here.
                        if (!(resizeRRight && resizeRLeft))
                        {
                            itemOther.Width = itemWidth;
                        }

                        if (!(resizeHBottom && resizeHTop))
                        {
                            itemOther.Height = itemHeight;
                        }
                    }


                    // An item anchored to the leading edge keeps its stored left. In Hebrew it is
                    // shifted by (baseline minus width at Add).
                    if (resizeRLeft)
                    {
                        itemOther.Left = isHebrew ? itemLeft + (-originalItem.FormWidthDuringAdd + originalFormWidth) : itemLeft;
                    }
                    else if (formItemType == BoFormItemTypes.it_GRID
                             || formItemType == BoFormItemTypes.it_MATRIX
                             || formItemType == BoFormItemTypes.it_RECTANGLE)
                    {
                        // A grid, matrix or rectangle not anchored left shifts by the form's
                        // growth.
                        itemOther.Left = itemLeft + diffWidth;
                    }
                    else
                    {
                        // Other items keep the distance to the right edge that they had at Add.
                        // Example: width at Add 600 and left 550 give a buffer of 50, so a form of
                        // width 800 puts the item at 750.
                        var rightBuffer = originalItem.FormWidthDuringAdd - itemLeft;
                        itemOther.Left = formWidth - rightBuffer;
                    }

                    // Same three cases vertically: keep top, shift grid-like items by diffHeight,
                    // or keep the distance from the bottom measured at Add.
                    if (resizeHTop)
                    {
                        itemOther.Top = itemTop;
                    }
                    else if (formItemType == BoFormItemTypes.it_GRID
                             || formItemType == BoFormItemTypes.it_MATRIX
                             || formItemType == BoFormItemTypes.it_RECTANGLE)
                    {
                        itemOther.Top = itemTop + diffHeight;
                    }
                    else
                    {
                        var bottomBuffer = originalItem.FormHeightDuringAdd - itemTop;
                        itemOther.Top = formHeight - bottomBuffer;
                    }

                    // Anchored on both sides: the width grows with the form. Example: 300 + 200 =
                    // 500. For grid-like items this uses the width already corrected above.
                    if (resizeRRight && resizeRLeft)
                    {
                        var newWidth = itemWidth + diffWidth;
                        itemOther.Width = newWidth;
                    }

                    // Anchored top and bottom: the height grows by diffHeight in the same way.
                    if (resizeHBottom && resizeHTop)
                    {
                        var newHeight = itemHeight + diffHeight;
                        itemOther.Height = newHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Unchanging snapshot of one registered item, keyed by its unique id.
        /// </summary>
        internal class B1AnchorItem
        {
            public string Uid { get; }
            public B1AnchorStyles Styles { get; }

            public int OriginalItemLeft { get; }
            public int OriginalItemTop { get; }

            public int OriginalItemWidth { get; }
            public int OriginalItemHeight { get; }

            /// <summary>
            /// The parent's design-time size, used as the baseline and scaled in Resize when form
            /// scaling applies.
            /// </summary>
            public int OriginalFormWidth { get; }
            public int OriginalFormHeight { get; }

            /// <summary>
            /// The parent's actual size when Add ran. It feeds the edge buffers and the grid
            /// correction.
            /// </summary>
            public int FormWidthDuringAdd { get; }
            public int FormHeightDuringAdd { get; }

            internal B1AnchorItem(string uid, B1AnchorStyles styles, int originalItemLeft, int originalItemTop, int originalItemWidth, int originalItemHeight, int originalFormWidth, int originalFormHeight, int formWidthDuringAdd, int formHeightDuringAdd)
            {
                Uid = uid;
                Styles = styles;
                OriginalItemLeft = originalItemLeft;
                OriginalItemTop = originalItemTop;
                OriginalItemWidth = originalItemWidth;
                OriginalItemHeight = originalItemHeight;
                OriginalFormWidth = originalFormWidth;
                OriginalFormHeight = originalFormHeight;
                FormWidthDuringAdd = formWidthDuringAdd;
                FormHeightDuringAdd = formHeightDuringAdd;
            }
        }
    }
}
