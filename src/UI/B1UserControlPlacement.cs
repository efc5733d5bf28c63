/*
 * Describes where a user control goes, either at fixed pixel coordinates or relative to an anchor
 * item. The constructor chosen sets Type, and Type cannot be changed afterwards.
 */
namespace SBO.UI
{
    using SBO.UI.FormItems;

    public class B1UserControlPlacement
    {
        /// <summary>
        /// Pixel form. The relative fields stay at their defaults: a null anchor, null spacing and
        /// the default rule.
        /// </summary>
        public B1UserControlPlacement(int left, int top, int panelevel = 0, int? width = null, int? height = null, object additionalArguments = null)
        {
            Type = B1UserControlPlacementType.Pixel;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            AdditionalArguments = additionalArguments;
            FromPane = panelevel;
            ToPane = panelevel;
        }

        /// <summary>
        /// Relative form. Left and Top stay 0, and spacing is left null when not given.
        /// </summary>
        public B1UserControlPlacement(B1UserControlPlacementRule rule, B1Item item, int? spacing = null, int panelevel = 0, int? width = null, int? height = null, object additionalArguments = null)
        {
            Type = B1UserControlPlacementType.Relative;
            Width = width;
            Height = height;
            AdditionalArguments = additionalArguments;

            RelativePlacementItem = item;
            RelativePlacementItemSpacing = spacing;
            PlacementRule = rule;
            FromPane = panelevel;
            ToPane = panelevel;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int? Width { get; set; }

        public int? Height { get; set; }

        public object AdditionalArguments { get; set; }

        /// <summary>
        /// Setting it writes both FromPane and ToPane. Reading it returns FromPane only, so a
        /// ToPane set separately is not reflected.
        /// </summary>
        public int Panelevel
        {
            get { return FromPane; }
            set
            {
                FromPane = value;
                ToPane = value;
            }
        }

        public int FromPane { get; set; }

        public int ToPane { get; set; }

        public B1UserControlPlacementRule PlacementRule { get; set; }

        public B1Item RelativePlacementItem { get; set; }

        public int? RelativePlacementItemSpacing { get; set; }

        /// <summary>
        /// Private setter, so only the constructors decide between Pixel and Relative.
        /// </summary>
        public B1UserControlPlacementType Type { get; private set; }

        public enum B1UserControlPlacementType
        {
            Pixel,

            Relative,
        }
    }
}
