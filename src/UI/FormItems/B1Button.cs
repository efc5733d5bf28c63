/*
 * Wraps a form button item and forwards caption, choose-from-list UID, image and button type to
 * the SAP Button. That Button is cast from InnerItem.Specific once and then cached.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems {
    public class B1Button : B1Item {
        /// <summary>
        /// Item UID constants and a UID prefix, for matching buttons by UniqueID.
        /// </summary>
        public const string AddFindOkButtonUid = "1";
        public const string CancelButtonUid = "2";
        public const string HelpButtonPrefix = "BOY_HE_";

        public B1Button(Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form) {}

        /// <summary>
        /// Null until the first InnerButton read; every property after that reuses the cached cast.
        /// </summary>
        private Button _cachedInnerSpecific;
        public Button InnerButton { get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (Button)InnerItem.Specific); } }

        public string Caption {
            get { return InnerButton.Caption; }
            set { InnerButton.Caption = value; }
        }

        public string ChooseFromListUID {
            get { return InnerButton.ChooseFromListUID; }
            set { InnerButton.ChooseFromListUID = value; }
        }

        public string Image {
            get { return InnerButton.Image; }
            set { InnerButton.Image = value; }
        }

        public BoButtonTypes Type {
            get { return InnerButton.Type; }
            set { InnerButton.Type = value; }
        }
    }
}
