/*
 * Edits the partner email stored in the user table @BOY_SBO_PARTNER through a database datasource
 * bound to one edit field. OpenForm asks PartnerInformationController for the partner information,
 * creates the form and loads the table while redrawing is frozen. When OK is pressed in update
 * mode, before the action, the current record is turned into a PartnerInformation object and
 * passed to the controller to store.
 */
using SBO.AddonLogic.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.AddonLogic.Control;

namespace SBO.AddonLogic.View
{
    [B1Form(FormType, B1EventTypes.ItemPressed)]
    public class PartnerInformationForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_B1UP_PARTNER";

        #region UI-Elements

        struct EditText
        {
            public const string PartnerEmail = "BOY_1";
        }

        struct StaticText
        {
            public const string PartnerEmail = "BOY_2";
        }

        #endregion

        /// <summary>
        /// The form is small and fixed, without a title bar; DesignForm is passed to
        /// InitializeComponents to build its items.
        /// </summary>
        PartnerInformationForm() : base(SboTranslation.PartnerInformation, SAPbouiCOM.BoFormBorderStyle.fbs_FixedNoTitle, 300, 100)
        {
            InitializeComponents(DesignForm);
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if (pVal.IsItemPressed(Button.OK, SAPbouiCOM.BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
            {
                UpdateConfiguration();
            }
        }

        void UpdateConfiguration()
        {
            // Builds the model object from the current record of the form's database datasource.
            var partnet = B1DBDatasource.ObjectGenerator<Model.PartnerInformation>.GetCurrentRecord(this);

            PartnerInformationController.UpdatePartnerInformation(partnet);
        }

        public static void OpenForm()
        {
            // Called before the form is created; its result is not used here.
            PartnerInformationController.GetPartnerInformation();
            var form = new PartnerInformationForm();
            using (form.Freeze())
            {
                // Loads the table's record into the datasource, which fills the bound email field.
                form.DBDatasources["@BOY_SBO_PARTNER"].Query();
            }
        }

        void DesignForm()
        {
            DBDatasources.Add("@BOY_SBO_PARTNER");

            var partnerEmailCaption = StaticTexts.Add(StaticText.PartnerEmail, SboTranslation.PartnerEmail, 85);
            // Binds the edit to the U_BOY_EMAIL field of the datasource added above, so the query
            // in OpenForm fills it.
            var partnerEmail = EditTexts.Add(EditText.PartnerEmail, SboTranslation.PartnerEmail, "@BOY_SBO_PARTNER", "U_BOY_EMAIL", 165);

            Buttons.AddOk();
            Buttons.AddCancel();

            partnerEmailCaption.Move(5, 5);
            partnerEmail.PlaceRightTo(partnerEmailCaption);

            AddSupportForHebrewLanguage();
        }
    }
}
