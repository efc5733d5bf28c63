namespace SBO.UI
{
    using SAPbouiCOM;
    using SBO.UI.Events;
    using SBO.UI.FormItemCollections;
    using SBO.UI.FormItems;

    /// <summary>
    /// Base class for reusable groups of controls placed on a host form. All collections are taken
    /// from that form, so the control's items share its datasources and item ids.
    /// </summary>
    public abstract class B1UserControl : IB1UserControl
    {
        protected B1Form Form { get; private set; }

        protected B1UserControl(B1Form form)
        {
            Form = form;
        }

        #region Design

        /// <summary>
        /// Must create the control's items at the position given by placement; PlaceFirstItem can
        /// position the first item.
        /// </summary>
        public abstract void Design(B1UserControlPlacement placement);

        #endregion Design

        #region Collections

        /// <summary>
        /// Returns the form's collection of user datasources
        /// </summary>
        public virtual UserDatasourceCollection UserDatasources { get { return Form.UserDatasources; } }

        /// <summary>
        /// Returns the form's collection of db datasources
        /// </summary>
        public virtual DbDatasourceCollection DBDatasources { get { return Form.DBDatasources; } }

        /// <summary>
        /// Returns the form's collection of combo boxes
        /// </summary>
        public virtual ComboBoxCollection ComboBoxes { get { return Form.ComboBoxes; } }

        /// <summary>
        /// Returns the form's collection of check boxes
        /// </summary>
        public virtual CheckBoxCollection CheckBoxes { get { return Form.CheckBoxes; } }

        /// <summary>
        /// Returns the form's collection of static texts
        /// </summary>
        public virtual StaticTextCollection StaticTexts { get { return Form.StaticTexts; } }

        /// <summary>
        /// Returns the form's collection of buttons
        /// </summary>
        public virtual ButtonCollection Buttons { get { return Form.Buttons; } }

        /// <summary>
        /// Returns the form's collection of edit texts
        /// </summary>
        public virtual EditTextCollection EditTexts { get { return Form.EditTexts; } }

        /// <summary>
        /// Returns the form's collection of grids
        /// </summary>
        public virtual GridCollection Grids { get { return Form.Grids; } }

        /// <summary>
        /// Returns the form's collection of matrixes
        /// </summary>
        public virtual MatrixCollection Matrixes { get { return Form.Matrixes; } }

        /// <summary>
        /// Returns the form's collection of picture boxes
        /// </summary>
        public virtual PictureBoxCollection PictureBoxes { get { return Form.PictureBoxes; } }

        /// <summary>
        /// Returns the form's collection of choose from lists
        /// </summary>
        public virtual ChooseFromListCollection ChooseFromLists { get { return Form.ChooseFromLists; } }

        /// <summary>
        /// Returns the form's collection of data tables
        /// </summary>
        public virtual DataTableCollection DataTables { get { return Form.DataTables; } }

        /// <summary>
        /// Returns the form's collection of folders
        /// </summary>
        public virtual FolderCollection Folders { get { return Form.Folders; } }

        #endregion Collections

        #region Events

        /// <summary>
        /// Event hooks do nothing by default; subclasses override only the ones they need.
        /// </summary>
        public virtual void EventItem(B1ItemEvent pVal)
        {
        }

        public virtual void EventMenu(B1MenuEvent pVal)
        {
        }

        public virtual void EventFormData(B1FormDataEvent pVal)
        {
        }

        public virtual void EventRightClick(B1RightClickEvent pVal)
        {
        }

        public virtual void EventExternal(ExternalEvent pVal)
        {
        }

        public virtual void EventWidget(B1WidgetEvent pVal)
        {
        }

        /// <summary>
        /// Places only the first item. The remaining items are expected to be positioned relative
        /// to it by the subclass.
        /// </summary>
        public virtual void PlaceFirstItem(B1Item firstItem, B1UserControlPlacement placement)
        {
            switch (placement.Type)
            {
                case B1UserControlPlacement.B1UserControlPlacementType.Pixel:
                    // Pixel placement uses absolute form coordinates; Width and Height are not
                    // applied here.
                    firstItem.Top = placement.Top;
                    firstItem.Left = placement.Left;
                    break;

                case B1UserControlPlacement.B1UserControlPlacementType.Relative:
                    // Relative placement needs an anchor item. Without one, the Place* calls would
                    // have nothing to position against.
                    if (placement.RelativePlacementItem == null)
                    {
                        throw new System.ArgumentException("Relative placement object is null", nameof(placement));
                    }

                    switch (placement.PlacementRule)
                    {
                        case B1UserControlPlacementRule.Below:
                            // A null spacing means the default spacing of the Place* overload
                            // without a spacing argument.
                            if (placement.RelativePlacementItemSpacing != null)
                            {
                                firstItem.PlaceBelow(placement.RelativePlacementItem,
                                    placement.RelativePlacementItemSpacing.Value);
                            }
                            else
                            {
                                firstItem.PlaceBelow(placement.RelativePlacementItem);
                            }
                            break;
                        // Above uses PlaceAboveEx, while the other three rules use the plain
                        // Place* methods.
                        case B1UserControlPlacementRule.Above:
                            if (placement.RelativePlacementItemSpacing != null)
                            {
                                firstItem.PlaceAboveEx(placement.RelativePlacementItem,
                                    placement.RelativePlacementItemSpacing.Value);
                            }
                            else
                            {
                                firstItem.PlaceAboveEx(placement.RelativePlacementItem);
                            }
                            break;
                        case B1UserControlPlacementRule.LeftTo:
                            if (placement.RelativePlacementItemSpacing != null)
                            {
                                firstItem.PlaceLeftTo(placement.RelativePlacementItem,
                                    placement.RelativePlacementItemSpacing.Value);
                            }
                            else
                            {
                                firstItem.PlaceLeftTo(placement.RelativePlacementItem);
                            }
                            break;
                        case B1UserControlPlacementRule.RightTo:
                            if (placement.RelativePlacementItemSpacing != null)
                            {
                                firstItem.PlaceRightTo(placement.RelativePlacementItem,
                                    placement.RelativePlacementItemSpacing.Value);
                            }
                            else
                            {
                                firstItem.PlaceRightTo(placement.RelativePlacementItem);
                            }
                            break;
                        default:
                            // Thrown for enum values that are not handled here, including values
                            // cast from integers.
                            throw new System.ArgumentOutOfRangeException("placementRule");
                    }

                    break;

                default:
                    throw new System.ArgumentOutOfRangeException("placementType");
            }
        }

        #endregion Events
    }
}
