/*
 * Builds a DevExpress form of check boxes, combo boxes and memo fields for one ExamineeExamView
 * item. When the base form asks for an edit view model, CreateEditViewModel creates an
 * ExamineeExamEditViewModel around the item and passes this form in as its view. It then points
 * the binding sources at the view model, its Model and its TypeExamCollection, and hooks
 * Model_PropertyChanged so the form follows the view model's changes. That handler is also run
 * once by hand before it is subscribed, so the form starts in step with the initial state.
 * ShowResaleToolTip is a separate path: it turns a numeric exam type id into one combo box and
 * pops a hint above it, using the tooltip controller built in the constructor.
 */
#region

using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Exam.Controls;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;

#endregion

namespace IS.DaldeNia.UI.Exam.WinForms
{
	public partial class ExamineeExamEditWinForm : FakeExamineeExamEditWinForm, IExamineeExamEditView
	{
		#region Fields

		/// <summary>
		/// Holds the view model from CreateEditViewModel. It stays null until the base form calls
		/// that override.
		/// </summary>
		private ExamineeExamEditViewModel _viewModel;

        /// <summary>
        /// One controller shared by every hint target that ShowResaleToolTip picks. It is created
        /// in the constructor, so it exists before any hint can be requested.
        /// </summary>
        ToolTipController toolTip;

		private IContainer components;
		/// <summary>
		/// CreateEditViewModel sets the data source to _viewModel.Model, so controls bound through
		/// this source read and write the model's fields.
		/// </summary>
		private BindingSource modelBindingSource;
		/// <summary>
		/// CreateEditViewModel sets the data source to the view model itself, for controls bound to
		/// view-model properties rather than model fields.
		/// </summary>
		private BindingSource viewModelBindingSource;
		private LayoutControl layoutControl1;
		private LayoutControlGroup layoutControlGroup1;
		private EditFormButtonsControl editFormButtonsControl1;
		private ExamineeControl examineeControl1;
		private LayoutControlItem layoutControlItem2;
		private BindingSource examineeBindingSource;
		private CheckEdit ASPxCheckBoxE;
		private CheckEdit ASPxCheckBoxD;
		private CheckEdit ASPxCheckBoxC;
		private CheckEdit ASPxCheckBoxB;
		private CheckEdit ASPxCheckBoxAI;
		/// <summary>
		/// CreateEditViewModel fills this from _viewModel.TypeExamCollection, as the last binding
		/// step before the view model is returned.
		/// </summary>
		private BindingSource typeExamBindingSource;
		private LayoutControlItem layoutControlItem4;
		private LayoutControlItem layoutControlItem5;
		private LayoutControlItem layoutControlItem6;
		private LayoutControlItem layoutControlItem7;
		private LayoutControlItem layoutControlItem8;
		private CheckEdit ASPxCheckBoxF;
		private LayoutControlItem layoutControlItem9;
		private CheckEdit ASPxCheckBoxAIV;
		private CheckEdit ASPxCheckBoxAIII;
		private CheckEdit ASPxCheckBoxAII;
		private LayoutControlItem layoutControlItem10;
		private LayoutControlItem layoutControlItem11;
		private LayoutControlItem layoutControlItem12;
		private CheckEdit ASPxCheckBoxB2;
		private LayoutControlItem layoutControlItem13;
		private CheckEdit checkEdit11;
		private LayoutControlItem layoutControlItem14;
		private MemoEdit memoEdit2;
		private LayoutControlItem layoutControlItem15;
		private CheckEdit ASPxCheckBoxE2;
		private CheckEdit ASPxCheckBoxD2;
		private CheckEdit ASPxCheckBoxPDD;
		private CheckEdit ASPxCheckBoxC2;
		private LayoutControlItem layoutControlItem16;
		private LayoutControlItem layoutControlItem17;
		private LayoutControlItem layoutControlItem18;
		private LayoutControlItem layoutControlItem19;
		/// <summary>
		/// Several combo boxes in this block are hint targets for ShowResaleToolTip: ids 1 and 6 to
		/// 9 map to comboBoxEdit2, 1, 3, 4 and 5; ids 2 to 5 and 10 map to the ddlResaleBE*2 boxes;
		/// ids 11 to 15 map to the ddlResaleEM*2 boxes; ids 16 to 24 map to comboBoxEdit12 to 15
		/// and then the odd numbers 17 to 23, plus 24.
		/// </summary>
		private ComboBoxEdit comboBoxEdit24;
		private ComboBoxEdit comboBoxEdit23;
		private ComboBoxEdit ddlResaleEME2;
		private ComboBoxEdit comboBoxEdit21;
		private ComboBoxEdit ddlResaleEMD2;
		private ComboBoxEdit comboBoxEdit19;
		private ComboBoxEdit ddlResaleEMC2;
		private ComboBoxEdit comboBoxEdit17;
		private ComboBoxEdit ddlResaleEMB2;
		private ComboBoxEdit comboBoxEdit15;
		private ComboBoxEdit comboBoxEdit14;
		private ComboBoxEdit comboBoxEdit13;
		private ComboBoxEdit comboBoxEdit12;
		private ComboBoxEdit ddlResaleBEF2;
		private ComboBoxEdit ddlResaleBEE2;
		private ComboBoxEdit ddlResaleBED2;
		private ComboBoxEdit ddlResaleBEC2;
		private ComboBoxEdit ddlResaleBEB2;
		private ComboBoxEdit comboBoxEdit5;
		private ComboBoxEdit comboBoxEdit4;
		private ComboBoxEdit comboBoxEdit3;
		private ComboBoxEdit comboBoxEdit2;
		private ComboBoxEdit comboBoxEdit1;
		private LabelControl labelControl13;
		private LabelControl labelControl12;
		private LabelControl labelControl11;
		private LabelControl labelControl10;
		private LabelControl labelControl9;
		private LabelControl labelControl8;
		private LabelControl labelControl7;
		private LabelControl labelControl6;
		private LabelControl labelControl5;
		private LabelControl labelControl4;
		private LabelControl labelControl2;
		private LabelControl labelControl1;
		private LabelControl labelControl3;
		private LayoutControlGroup layoutControlGroupTable;
		private LayoutControlItem layoutControlItem1;
		private LayoutControlItem layoutControlItem3;
		private LayoutControlItem layoutControlItem20;
		private EmptySpaceItem emptySpaceItem2;
		private EmptySpaceItem emptySpaceItem3;
		private EmptySpaceItem emptySpaceItem4;
		private EmptySpaceItem emptySpaceItem5;
		private LayoutControlItem layoutControlItem21;
		private LayoutControlItem layoutControlItem22;
		private LayoutControlItem layoutControlItem23;
		private LayoutControlItem layoutControlItem24;
		private LayoutControlItem layoutControlItem25;
		private LayoutControlItem layoutControlItem26;
		private LayoutControlItem layoutControlItem27;
		private LayoutControlItem layoutControlItem28;
		private LayoutControlItem layoutControlItem29;
		private LayoutControlItem layoutControlItem30;
		private EmptySpaceItem emptySpaceItem6;
		private EmptySpaceItem emptySpaceItem7;
		private LayoutControlItem ddlResalePDD;
		private LayoutControlItem ddlResaleAI;
		private LayoutControlItem ddlResaleAII;
		private LayoutControlItem ddlResaleAIII;
		private LayoutControlItem ddlResaleAIV;
		private LayoutControlItem ddlResaleBEB;
		private LayoutControlItem ddlResaleBEC;
		private LayoutControlItem ddlResaleBED;
		private LayoutControlItem ddlResaleBEE;
		private LayoutControlItem ddlResaleBEF;
		private EmptySpaceItem emptySpaceItem8;
		private LayoutControlItem ddlResalePractAI;
		private EmptySpaceItem emptySpaceItem10;
		private LayoutControlItem ddlResalePractAII;
		private EmptySpaceItem emptySpaceItem11;
		private LayoutControlItem ddlResalePractAIII;
		private EmptySpaceItem emptySpaceItem12;
		private LayoutControlItem ddlResalePractAIV;
		private EmptySpaceItem emptySpaceItem13;
		private LayoutControlItem ddlResaleEMB;
		private LayoutControlItem ddlResalePractB;
		private LayoutControlItem ddlResaleEMC;
		private LayoutControlItem ddlResalePractC;
		private LayoutControlItem ddlResaleEMD;
		private LayoutControlItem ddlResalePractD;
		private LayoutControlItem ddlResaleEME;
		private LayoutControlItem ddlResalePractE;
		private LayoutControlItem ddlResalePractF;
		private LayoutControlGroup layoutControlGroupPDD;
		private MemoEdit memoEdit3;
		private CheckEdit checkEdit41;
		private MemoEdit memoEdit1;
		private CheckEdit checkEdit40;
		private LayoutControlGroup layoutControlGroupAI;
		private LayoutControlItem layoutControlItem79;
		private LayoutControlItem layoutControlItem80;
		private LayoutControlGroup layoutControlGroupAII;
		private LayoutControlItem layoutControlItem81;
		private LayoutControlItem layoutControlItem82;
		private MemoEdit memoEdit5;
		private CheckEdit checkEdit43;
		private MemoEdit memoEdit4;
		private CheckEdit checkEdit42;
		private LayoutControlGroup layoutControlGroupAIII;
		private LayoutControlItem layoutControlItem83;
		private LayoutControlItem layoutControlItem84;
		private LayoutControlGroup layoutControlGroupAIV;
		private LayoutControlItem layoutControlItem85;
		private LayoutControlItem layoutControlItem86;
		private MemoEdit memoEdit6;
		private CheckEdit checkEdit44;
		private LayoutControlGroup layoutControlGroupB;
		private LayoutControlItem layoutControlItem87;
		private LayoutControlItem layoutControlItem88;
		private MemoEdit memoEdit10;
		private CheckEdit checkEdit48;
		private MemoEdit memoEdit9;
		private CheckEdit checkEdit47;
		private MemoEdit memoEdit8;
		private CheckEdit checkEdit46;
		private MemoEdit memoEdit7;
		private CheckEdit checkEdit45;
		private LayoutControlGroup layoutControlGroupC;
		private LayoutControlItem layoutControlItem89;
		private LayoutControlItem layoutControlItem90;
		private LayoutControlGroup layoutControlGroupD;
		private LayoutControlItem layoutControlItem91;
		private LayoutControlItem layoutControlItem92;
		private LayoutControlGroup layoutControlGroupE;
		private LayoutControlItem layoutControlItem93;
		private LayoutControlItem layoutControlItem94;
		private LayoutControlGroup layoutControlGroupF;
		private LayoutControlItem layoutControlItem95;
		private LayoutControlItem layoutControlItem96;
		private EmptySpaceItem emptySpaceItem9;
		private EmptySpaceItem emptySpaceItem15;
		private EmptySpaceItem emptySpaceItem16;
		private EmptySpaceItem emptySpaceItem17;
		/// <summary>
		/// Hint target for exam type id 15 in ShowResaleToolTip.
		/// </summary>
		private ComboBoxEdit ddlResaleEMF2;
		private LayoutControlItem ddlResaleEMF;
		private EmptySpaceItem emptySpaceItem19;
		private EmptySpaceItem emptySpaceItem18;
		private CheckEdit ASPxCheckBoxF2;
		private LayoutControlItem layoutControlItem36;
		private CheckEdit checkEdit9;
		private CheckEdit checkEdit8;
		private CheckEdit checkEdit7;
		private CheckEdit checkEdit6;
		private CheckEdit checkEdit5;
		private CheckEdit checkEdit4;
		private CheckEdit checkEdit3;
		private CheckEdit checkEdit2;
		private CheckEdit checkEdit1;
		private LayoutControlItem layoutControlItem38;
		private LayoutControlItem layoutControlItem39;
		private LayoutControlItem layoutControlItem40;
		private LayoutControlItem layoutControlItem56;
		private LayoutControlItem layoutControlItem57;
		private LayoutControlItem layoutControlItem58;
		private LayoutControlItem layoutControlItem61;
		private LayoutControlItem layoutControlItem62;
		private LayoutControlItem layoutControlItem63;
		private LayoutControlItem layoutControlItem37;
		private ComboBoxEdit comboBoxEdit40;
		private ComboBoxEdit comboBoxEdit39;
		private ComboBoxEdit comboBoxEdit38;
		private ComboBoxEdit comboBoxEdit37;
		private ComboBoxEdit comboBoxEdit36;
		private ComboBoxEdit comboBoxEdit35;
		private ComboBoxEdit comboBoxEdit34;
		private ComboBoxEdit comboBoxEdit33;
		private ComboBoxEdit comboBoxEdit32;
		private ComboBoxEdit comboBoxEdit31;
		private ComboBoxEdit comboBoxEdit30;
		private ComboBoxEdit comboBoxEdit29;
		private ComboBoxEdit comboBoxEdit28;
		private ComboBoxEdit comboBoxEdit27;
		private ComboBoxEdit comboBoxEdit25;
		private ComboBoxEdit comboBoxEdit22;
		private ComboBoxEdit comboBoxEdit20;
		private ComboBoxEdit comboBoxEdit18;
		private ComboBoxEdit comboBoxEdit16;
		private ComboBoxEdit comboBoxEdit10;
		private ComboBoxEdit comboBoxEdit9;
		private ComboBoxEdit comboBoxEdit8;
		private ComboBoxEdit comboBoxEdit7;
		private ComboBoxEdit comboBoxEdit6;
		private LayoutControlItem cbPassedPDD;
		private LayoutControlItem cbPassedAI;
		private LayoutControlItem cbPassedPractAI;
		private LayoutControlItem cbPassedAII;
		private LayoutControlItem cbPassedPractAII;
		private LayoutControlItem cbPassedAIII;
		private LayoutControlItem cbPassedPractAIII;
		private LayoutControlItem cbPassedAIV;
		private LayoutControlItem cbPassedPractAIV;
		private LayoutControlItem cbPassedBEB;
		private LayoutControlItem cbPassedEMB;
		private EmptySpaceItem emptySpaceItem14;
		private LayoutControlItem cbPassedPractB;
		private LayoutControlItem cbPassedBEC;
		private EmptySpaceItem emptySpaceItem20;
		private LayoutControlItem cbPassedEMC;
		private LayoutControlItem cbPassedPractC;
		private LayoutControlItem cbPassedBED;
		private EmptySpaceItem emptySpaceItem21;
		private LayoutControlItem cbPassedEMD;
		private LayoutControlItem cbPassedPractD;
		private LayoutControlItem cbPassedBEE;
		private LayoutControlItem cbPassedEME;
		private LayoutControlItem cbPassedPractE;
		private LayoutControlItem cbPassedBEF;
		private EmptySpaceItem emptySpaceItem22;
		private LayoutControlItem cbPassedEMF;
		private LayoutControlItem cbPassedPractF;
		private EmptySpaceItem emptySpaceItem23;
		private MemoEdit memoEdit11;
		private CheckEdit checkEdit13;
		/// <summary>
		/// comboBoxEdit41 and comboBoxEdit11 in this group are the hint targets for exam type ids
		/// 26 and 25.
		/// </summary>
		private ComboBoxEdit comboBoxEdit42;
		private ComboBoxEdit comboBoxEdit41;
		private ComboBoxEdit comboBoxEdit26;
		private ComboBoxEdit comboBoxEdit11;
		private LabelControl labelControl14;
		private CheckEdit checkEdit12;
		private CheckEdit checkEdit10;
		private LayoutControlGroup layoutControlGroupEP;
		private LayoutControlItem layoutControlItem33;
		private LayoutControlItem layoutControlItem34;
		private LayoutControlItem ddlResaleEP;
		private LayoutControlItem layoutControlItem35;
		private EmptySpaceItem emptySpaceItem24;
		private LayoutControlItem cbPassedPractEP;
		private LayoutControlItem ddlResalePractEP;
		private LayoutControlItem cbPassedEP;
		private LayoutControlItem layoutControlItem31;
		private LayoutControlItem layoutControlItem32;
		private EmptySpaceItem emptySpaceItem1;
		private LabelControl labelAIAdmitted;
		private LayoutControlItem labelAI;
		private LabelControl labelControl23;
		private LabelControl labelControl22;
		private LabelControl labelControl21;
		private LabelControl labelControl20;
		private LabelControl labelControl19;
		private LabelControl labelControl18;
		private LabelControl labelControl17;
		private LabelControl labelControl16;
		private LabelControl labelControl15;
		private LayoutControlItem labelAII;
		private LayoutControlItem labelAIII;
		private LayoutControlItem labelAIV;
		private LayoutControlItem labelB;
		private LayoutControlItem labelC;
		private LayoutControlItem labelD;
		private LayoutControlItem labelE;
		private LayoutControlItem labelF;
		private LayoutControlItem labelEP;
		private CheckEdit checkEdit15;
		private CheckEdit checkEdit14;
		private LayoutControlItem layoutControlItem41;
		private LayoutControlItem layoutControlItem42;
		private MemoEdit memoEdit12;
		/// <summary>
		/// comboBoxEdit45 and comboBoxEdit43 in this group are the hint targets for exam type ids
		/// 28 and 27.
		/// </summary>
		private ComboBoxEdit comboBoxEdit46;
		private ComboBoxEdit comboBoxEdit45;
		private LabelControl labelControl25;
		private ComboBoxEdit comboBoxEdit44;
		private CheckEdit checkEdit16;
		private ComboBoxEdit comboBoxEdit43;
		private LabelControl labelControl24;
		private LayoutControlGroup layoutControlGroupTM;
		private LayoutControlItem layoutControlItem43;
		private LayoutControlItem ddlResaleTM;
		private LayoutControlItem layoutControlItem45;
		private LayoutControlItem cbPassedTM;
		private EmptySpaceItem emptySpaceItem26;
		private LayoutControlItem labelTM;
		private LayoutControlItem ddlResalePractTM;
		private LayoutControlItem cbPassedPractTM;
		private LayoutControlItem layoutControlItem50;
		private EmptySpaceItem emptySpaceItem25;
		private EmptySpaceItem emptySpaceItem27;

		#endregion

		#region Ctor

		public ExamineeExamEditWinForm()
			: base()
		{
            // The tooltip controller does not depend on the controls built here. It only has to
            // exist before ShowResaleToolTip runs, which the constructor guarantees.
            InitializeComponent();

            // The delays are in milliseconds: a hover hint waits about 1 s before it appears and
            // closes after about 5 s. Hints are placed above the control, matching the location
            // that ShowResaleToolTip passes to ShowHint.
            toolTip = new ToolTipController
            {
                ToolTipType = ToolTipType.Standard,
                ToolTipStyle = ToolTipStyle.Default,
                ToolTipLocation = ToolTipLocation.TopCenter,
                AutoPopDelay = 5000,
                InitialDelay = 1000,
                Rounded = true,
                ShowBeak = true,
            };
		}

		#endregion

		#region Base overrides

		/// <summary>
		/// The base form calls this with the operation type, the item and any extra arguments. All
		/// three go straight into the view model together with this form, and the returned view
		/// model is the one the base form works with afterwards.
		/// </summary>
		protected override IAbstractEditViewModel<ExamineeExamView> CreateEditViewModel(ExecuteType executeType, ExamineeExamView item, params object[] properties)
		{
			 _viewModel = new ExamineeExamEditViewModel(executeType, item, this, properties);
            // IsReadOnly is read once, at creation, and mapped onto DevExpress's three-state
            // DefaultBoolean. A true value locks every editor hosted by layoutControl1 in one
            // step, instead of setting each control by hand.
            layoutControl1.OptionsView.IsReadOnly = _viewModel.IsReadOnly ? DefaultBoolean.True : DefaultBoolean.False;

		    // The shared buttons control gets the same view model instance, so its buttons act on
		    // the data bound below.
		    editFormButtonsControl1.ViewModel = _viewModel;

			// Binding the model before the view model means model-bound editors already show the
			// item's values when view-model-bound controls first read their state.
			modelBindingSource.DataSource = _viewModel.Model;
			viewModelBindingSource.DataSource = _viewModel;

            // Running the handler with null sender and null arguments applies the view model's
            // current state before any real change arrives. The handler must therefore accept
            // nulls. Without this call the form would only catch up after the first
            // PropertyChanged.
            Model_PropertyChanged(null, null);

            // Subscribing after the manual call avoids a second, redundant pass for the initial
            // state. From here on, each view-model property change reaches the form through this
            // handler.
            _viewModel.PropertyChanged += Model_PropertyChanged;

			// The exam type list is bound last, after the view model and its event hook are in
			// place.
			typeExamBindingSource.DataSource = _viewModel.TypeExamCollection;

			return _viewModel;
		}

		#endregion

        private void ToolTipsDisable()
        {
        }

        /// <summary>
        /// Maps typeExamId to one combo box, then registers text as that box's hover tooltip and
        /// shows it at once. For example, typeExamId 3 selects ddlResaleBEC2, and the hint appears
        /// above it. Ids outside 1 to 28 show nothing.
        /// </summary>
        public void ShowResaleToolTip(string text, long typeExamId)
        {
            // Remains null only on the default branch, which returns before hintTarget is used.
            Control hintTarget = null;

            // The cases are int literals compared against a long, which converts them implicitly.
            // The numbers in the control names do not follow the ids; for example, id 1 selects
            // comboBoxEdit2 and id 6 selects comboBoxEdit1.
            switch (typeExamId)
            {
                // Ids 1 and 6 to 9 use the plain-numbered combo boxes; ids 2 to 5 use the
                // ddlResaleBE*2 boxes between them.
                case 1:
                    hintTarget = comboBoxEdit2;
                    break;

                case 2:
                    hintTarget = ddlResaleBEB2;
                    break;

                case 3:
                    hintTarget = ddlResaleBEC2;
                    break;

                case 4:
                    hintTarget = ddlResaleBED2;
                    break;

                case 5:
                    hintTarget = ddlResaleBEE2;
                    break;

                case 6:
                    hintTarget = comboBoxEdit1;
                    break;

                case 7:
                    hintTarget = comboBoxEdit3;
                    break;

                case 8:
                    hintTarget = comboBoxEdit4;
                    break;

                case 9:
                    hintTarget = comboBoxEdit5;
                    break;
                
                // Id 10 returns to the BE series, with the F box, after the 6 to 9 run.
                case 10:
                    hintTarget = ddlResaleBEF2;
                    break;

                // Ids 11 to 15 walk the ddlResaleEM*2 boxes in letter order, B through F.
                case 11:
                    hintTarget = ddlResaleEMB2;
                    break;

                case 12:
                    hintTarget = ddlResaleEMC2;
                    break;
              
                case 13:
                    hintTarget = ddlResaleEMD2;
                    break;

                case 14:
                    hintTarget = ddlResaleEME2;
                    break;
                
                case 15:
                    hintTarget = ddlResaleEMF2;
                    break;
                
                // Ids 16 to 19 use comboBoxEdit12 to 15 in sequence; from id 20 the target skips
                // to odd-numbered boxes.
                case 16:
                    hintTarget = comboBoxEdit12;
                    break;

                case 17:
                    hintTarget = comboBoxEdit13;
                    break;

                case 18:
                    hintTarget = comboBoxEdit14;
                    break;


                case 19:
                    hintTarget = comboBoxEdit15;
                    break;

                // Ids 20 to 23 use comboBoxEdit17, 19, 21 and 23, which steps by two. For example,
                // id 22 selects comboBoxEdit21.
                case 20:
                    hintTarget = comboBoxEdit17;
                    break;

                case 21:
                    hintTarget = comboBoxEdit19;
                    break;


                case 22:
                    hintTarget = comboBoxEdit21;
                    break;

                case 23:
                    hintTarget = comboBoxEdit23;
                    break;

                // Id 24 breaks the odd-number step and uses comboBoxEdit24.
                case 24:
                    hintTarget = comboBoxEdit24;
                    break;

                // Ids 25 to 28 use combo boxes from the later groups: comboBoxEdit11, then 41, 43
                // and 45.
                case 25:
                    hintTarget = comboBoxEdit11;
                    break;


                case 26:
                    hintTarget = comboBoxEdit41;
                    break;

                case 27:
                    hintTarget = comboBoxEdit43;
                    break;

                case 28:
                    hintTarget = comboBoxEdit45;
                    break;

                // Leaving here keeps hintTarget from reaching SetToolTip or ShowHint while still null.
                default:
                    return;
            }


            ToolTipsDisable();
            // SetToolTip stores text on the chosen control, so the same text also appears later
            // when the user hovers over it, using the delays set in the constructor.
            toolTip.SetToolTip(hintTarget, text);
            // ShowHint displays the text immediately above the target, without waiting for a
            // hover, and reuses the single shared controller.
            toolTip.ShowHint(text, hintTarget, ToolTipLocation.TopCenter);
        }
	}
}
