namespace IS.DaldeNia.UI.Exam.WinForms
{
    partial class ExamineeExamEditWinForm
    {
        /// <summary>
        /// Creates the form's controls and places them in the layout: the examinee, the theory and the
        /// practical exam checkboxes, the table of the ticked categories (retake, result, admission and its
        /// note of each exam) and the buttons. The editors are bound to the view model through
        /// viewModelBindingSource; the examinee list is examineeBindingSource, and the exam types bound to
        /// typeExamBindingSource name the checkboxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.modelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.viewModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.editFormButtonsControl1 = new IS.DaldeNia.UI.Common.WinControls.EditFormButtonsControl();
            this.examineeControl1 = new IS.DaldeNia.UI.Exam.Controls.ExamineeControl();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.examineeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ASPxCheckBoxE = new DevExpress.XtraEditors.CheckEdit();
            this.ASPxCheckBoxD = new DevExpress.XtraEditors.CheckEdit();
            this.ASPxCheckBoxC = new DevExpress.XtraEditors.CheckEdit();
            this.ASPxCheckBoxB = new DevExpress.XtraEditors.CheckEdit();
            this.ASPxCheckBoxAI = new DevExpress.XtraEditors.CheckEdit();
            this.typeExamBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.ASPxCheckBoxF = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.ASPxCheckBoxAIV = new DevExpress.XtraEditors.CheckEdit();
            this.ASPxCheckBoxAIII = new DevExpress.XtraEditors.CheckEdit();
            this.ASPxCheckBoxAII = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            this.ASPxCheckBoxB2 = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            this.checkEdit11 = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
            this.memoEdit2 = new DevExpress.XtraEditors.MemoEdit();
            this.layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            this.ASPxCheckBoxE2 = new DevExpress.XtraEditors.CheckEdit();
            this.ASPxCheckBoxD2 = new DevExpress.XtraEditors.CheckEdit();
            this.ASPxCheckBoxPDD = new DevExpress.XtraEditors.CheckEdit();
            this.ASPxCheckBoxC2 = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem18 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem19 = new DevExpress.XtraLayout.LayoutControlItem();
            this.comboBoxEdit24 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit23 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ddlResaleEME2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit21 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ddlResaleEMD2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit19 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ddlResaleEMC2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit17 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ddlResaleEMB2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit15 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit14 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit13 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit12 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ddlResaleBEF2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ddlResaleBEE2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ddlResaleBED2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ddlResaleBEC2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ddlResaleBEB2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit5 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit4 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit3 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroupTable = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem20 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem21 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem22 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem23 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem24 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem25 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem26 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem27 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem28 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem29 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem30 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ddlResalePDD = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleAI = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleAII = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleAIII = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleAIV = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleBEB = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleBEC = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleBED = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleBEE = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleBEF = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ddlResalePractAI = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ddlResalePractAII = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ddlResalePractAIII = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem12 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ddlResalePractAIV = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem13 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ddlResaleEMB = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResalePractB = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleEMC = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResalePractC = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleEMD = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResalePractD = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleEME = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResalePractE = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResalePractF = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroupPDD = new DevExpress.XtraLayout.LayoutControlGroup();
            this.memoEdit3 = new DevExpress.XtraEditors.MemoEdit();
            this.checkEdit41 = new DevExpress.XtraEditors.CheckEdit();
            this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
            this.checkEdit40 = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlGroupAI = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem79 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem80 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroupAII = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem81 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem82 = new DevExpress.XtraLayout.LayoutControlItem();
            this.memoEdit5 = new DevExpress.XtraEditors.MemoEdit();
            this.checkEdit43 = new DevExpress.XtraEditors.CheckEdit();
            this.memoEdit4 = new DevExpress.XtraEditors.MemoEdit();
            this.checkEdit42 = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlGroupAIII = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem83 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem84 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroupAIV = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem85 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem86 = new DevExpress.XtraLayout.LayoutControlItem();
            this.memoEdit6 = new DevExpress.XtraEditors.MemoEdit();
            this.checkEdit44 = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlGroupB = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem87 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem88 = new DevExpress.XtraLayout.LayoutControlItem();
            this.memoEdit10 = new DevExpress.XtraEditors.MemoEdit();
            this.checkEdit48 = new DevExpress.XtraEditors.CheckEdit();
            this.memoEdit9 = new DevExpress.XtraEditors.MemoEdit();
            this.checkEdit47 = new DevExpress.XtraEditors.CheckEdit();
            this.memoEdit8 = new DevExpress.XtraEditors.MemoEdit();
            this.checkEdit46 = new DevExpress.XtraEditors.CheckEdit();
            this.memoEdit7 = new DevExpress.XtraEditors.MemoEdit();
            this.checkEdit45 = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlGroupC = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem89 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem90 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroupD = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem91 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem92 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroupE = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem93 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem94 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroupF = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem95 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem96 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem15 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem16 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem17 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ddlResaleEMF2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ddlResaleEMF = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem19 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem18 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.ASPxCheckBoxF2 = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlItem36 = new DevExpress.XtraLayout.LayoutControlItem();
            this.checkEdit9 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit8 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit7 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit6 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit5 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit4 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit3 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit2 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit1 = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlItem38 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem39 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem40 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem56 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem57 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem58 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem61 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem62 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem63 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem37 = new DevExpress.XtraLayout.LayoutControlItem();
            this.comboBoxEdit40 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit39 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit38 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit37 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit36 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit35 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit34 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit33 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit32 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit31 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit30 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit29 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit28 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit27 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit25 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit22 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit20 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit18 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit16 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit10 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit9 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit8 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit7 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit6 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbPassedPDD = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedAI = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedPractAI = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedAII = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedPractAII = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedAIII = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedPractAIII = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedAIV = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedPractAIV = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedBEB = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedEMB = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem14 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.cbPassedPractB = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedBEC = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem20 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.cbPassedEMC = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedPractC = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedBED = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem21 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.cbPassedEMD = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedPractD = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedBEE = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedEME = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedPractE = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedBEF = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem22 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.cbPassedEMF = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedPractF = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem23 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.memoEdit11 = new DevExpress.XtraEditors.MemoEdit();
            this.checkEdit13 = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxEdit42 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit41 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit26 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit11 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit12 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit10 = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlGroupEP = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem33 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem34 = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleEP = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem35 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem24 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.cbPassedPractEP = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResalePractEP = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedEP = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem31 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem32 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.labelAIAdmitted = new DevExpress.XtraEditors.LabelControl();
            this.labelAI = new DevExpress.XtraLayout.LayoutControlItem();
            this.labelControl23 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl22 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.labelAII = new DevExpress.XtraLayout.LayoutControlItem();
            this.labelAIII = new DevExpress.XtraLayout.LayoutControlItem();
            this.labelAIV = new DevExpress.XtraLayout.LayoutControlItem();
            this.labelB = new DevExpress.XtraLayout.LayoutControlItem();
            this.labelC = new DevExpress.XtraLayout.LayoutControlItem();
            this.labelD = new DevExpress.XtraLayout.LayoutControlItem();
            this.labelE = new DevExpress.XtraLayout.LayoutControlItem();
            this.labelF = new DevExpress.XtraLayout.LayoutControlItem();
            this.labelEP = new DevExpress.XtraLayout.LayoutControlItem();
            this.checkEdit15 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit14 = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlItem41 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem42 = new DevExpress.XtraLayout.LayoutControlItem();
            this.memoEdit12 = new DevExpress.XtraEditors.MemoEdit();
            this.comboBoxEdit46 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit45 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl25 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit44 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEdit16 = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxEdit43 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl24 = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroupTM = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem43 = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResaleTM = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem45 = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedTM = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem26 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.labelTM = new DevExpress.XtraLayout.LayoutControlItem();
            this.ddlResalePractTM = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbPassedPractTM = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem50 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem25 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem27 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.modelBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewModelBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.examineeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeExamBindingSource)).BeginInit();
            this.SuspendLayout();
            // modelBindingSource
            this.modelBindingSource.DataSource = typeof(IS.DaldeNia.Core.Data.ExamineeExamView);
            // viewModelBindingSource
            this.viewModelBindingSource.DataSource = typeof(IS.DaldeNia.UI.Exam.ViewModels.ExamineeExamEditViewModel);
            // examineeBindingSource
            this.examineeBindingSource.DataSource = typeof(IS.DaldeNia.Core.Data.ExamineeView);
            // typeExamBindingSource
            this.typeExamBindingSource.DataSource = typeof(IS.DaldeNia.Core.Data.TypeExam);
            // examineeControl1
            this.examineeControl1.Name = "examineeControl1";
            this.examineeControl1.DataSource = this.examineeBindingSource;
            this.examineeControl1.DataBindings.Add(new System.Windows.Forms.Binding("Examinee", this.viewModelBindingSource, "ExamineeView", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // after the binding has handed the pick on: a refused pick gives way to the examinee the view model keeps
            this.examineeControl1.ExamineeChanged += (sender, args) => this.BeginInvoke((System.Action)(() => this.examineeControl1.Examinee = _viewModel.ExamineeView));
            // labelControl3
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Text = "Теоретические экзамены";
            // ASPxCheckBoxPDD
            this.ASPxCheckBoxPDD.Name = "ASPxCheckBoxPDD";
            this.ASPxCheckBoxPDD.Text = "ПДД";
            this.ASPxCheckBoxPDD.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryPDD", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxAI
            this.ASPxCheckBoxAI.Name = "ASPxCheckBoxAI";
            this.ASPxCheckBoxAI.Text = "AI";
            this.ASPxCheckBoxAI.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryAI", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxAII
            this.ASPxCheckBoxAII.Name = "ASPxCheckBoxAII";
            this.ASPxCheckBoxAII.Text = "AII";
            this.ASPxCheckBoxAII.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryAII", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxAIII
            this.ASPxCheckBoxAIII.Name = "ASPxCheckBoxAIII";
            this.ASPxCheckBoxAIII.Text = "AIII";
            this.ASPxCheckBoxAIII.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryAIII", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxAIV
            this.ASPxCheckBoxAIV.Name = "ASPxCheckBoxAIV";
            this.ASPxCheckBoxAIV.Text = "AIV";
            this.ASPxCheckBoxAIV.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryAIV", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // checkEdit10
            this.checkEdit10.Name = "checkEdit10";
            this.checkEdit10.Text = "Эл.пр.";
            this.checkEdit10.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryEP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxB
            this.ASPxCheckBoxB.Name = "ASPxCheckBoxB";
            this.ASPxCheckBoxB.Text = "B (Безопасная эксплуатация)";
            this.ASPxCheckBoxB.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryB", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxB2
            this.ASPxCheckBoxB2.Name = "ASPxCheckBoxB2";
            this.ASPxCheckBoxB2.Text = "B (Эксплуатация машин)";
            this.ASPxCheckBoxB2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryB2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxC
            this.ASPxCheckBoxC.Name = "ASPxCheckBoxC";
            this.ASPxCheckBoxC.Text = "C (Безопасная эксплуатация)";
            this.ASPxCheckBoxC.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryC", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxC2
            this.ASPxCheckBoxC2.Name = "ASPxCheckBoxC2";
            this.ASPxCheckBoxC2.Text = "C (Эксплуатация машин)";
            this.ASPxCheckBoxC2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryC2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxD
            this.ASPxCheckBoxD.Name = "ASPxCheckBoxD";
            this.ASPxCheckBoxD.Text = "D (Безопасная эксплуатация)";
            this.ASPxCheckBoxD.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryD", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxD2
            this.ASPxCheckBoxD2.Name = "ASPxCheckBoxD2";
            this.ASPxCheckBoxD2.Text = "D (Эксплуатация машин)";
            this.ASPxCheckBoxD2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryD2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxE
            this.ASPxCheckBoxE.Name = "ASPxCheckBoxE";
            this.ASPxCheckBoxE.Text = "E (Безопасная эксплуатация)";
            this.ASPxCheckBoxE.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryE", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxE2
            this.ASPxCheckBoxE2.Name = "ASPxCheckBoxE2";
            this.ASPxCheckBoxE2.Text = "E (Эксплуатация машин)";
            this.ASPxCheckBoxE2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryE2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxF
            this.ASPxCheckBoxF.Name = "ASPxCheckBoxF";
            this.ASPxCheckBoxF.Text = "F (Безопасная эксплуатация)";
            this.ASPxCheckBoxF.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryF", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // ASPxCheckBoxF2
            this.ASPxCheckBoxF2.Name = "ASPxCheckBoxF2";
            this.ASPxCheckBoxF2.Text = "F (Эксплуатация машин)";
            this.ASPxCheckBoxF2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryF2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // checkEdit14
            this.checkEdit14.Name = "checkEdit14";
            this.checkEdit14.Text = "ТМ";
            this.checkEdit14.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryTM", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // labelControl13
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Text = "Практические экзамены";
            // labelControl2
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Text = "Практический экзамен принимается после сдачи теории категории и ПДД, если они отмечены";
            // checkEdit1
            this.checkEdit1.Name = "checkEdit1";
            this.checkEdit1.Text = "AI(Пр)";
            this.checkEdit1.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryPracticeAI", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // checkEdit2
            this.checkEdit2.Name = "checkEdit2";
            this.checkEdit2.Text = "AII(Пр)";
            this.checkEdit2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryPracticeAII", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // checkEdit3
            this.checkEdit3.Name = "checkEdit3";
            this.checkEdit3.Text = "AIII(Пр)";
            this.checkEdit3.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryPracticeAIII", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // checkEdit4
            this.checkEdit4.Name = "checkEdit4";
            this.checkEdit4.Text = "AIV(Пр)";
            this.checkEdit4.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryPracticeAIV", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // checkEdit12
            this.checkEdit12.Name = "checkEdit12";
            this.checkEdit12.Text = "Эл.пр.(Пр)";
            this.checkEdit12.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryPracticeEP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // checkEdit5
            this.checkEdit5.Name = "checkEdit5";
            this.checkEdit5.Text = "B(Пр)";
            this.checkEdit5.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryPracticeB", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // checkEdit6
            this.checkEdit6.Name = "checkEdit6";
            this.checkEdit6.Text = "C(Пр)";
            this.checkEdit6.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryPracticeC", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // checkEdit7
            this.checkEdit7.Name = "checkEdit7";
            this.checkEdit7.Text = "D(Пр)";
            this.checkEdit7.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryPracticeD", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // checkEdit8
            this.checkEdit8.Name = "checkEdit8";
            this.checkEdit8.Text = "E(Пр)";
            this.checkEdit8.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryPracticeE", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // checkEdit9
            this.checkEdit9.Name = "checkEdit9";
            this.checkEdit9.Text = "F(Пр)";
            this.checkEdit9.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryPracticeF", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // checkEdit15
            this.checkEdit15.Name = "checkEdit15";
            this.checkEdit15.Text = "ТМ(Пр)";
            this.checkEdit15.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.viewModelBindingSource, "CategoryPracticeTM", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // labelControl1
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "Повторность, результат и допуск по каждому отмеченному экзамену";
            // labelControl25
            this.labelControl25.Name = "labelControl25";
            this.labelControl25.Text = "ПДД сдаётся один раз для всех отмеченных категорий";
            // comboBoxEdit1
            this.comboBoxEdit1.Name = "comboBoxEdit1";
            this.comboBoxEdit1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit1.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit1, "ResalePDD");
            // comboBoxEdit6
            this.comboBoxEdit6.Name = "comboBoxEdit6";
            this.comboBoxEdit6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit6.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit6, "PassedPDD");
            // checkEdit11
            this.checkEdit11.Name = "checkEdit11";
            this.checkEdit11.Text = "Допущен к экзамену";
            this.BindNullableChecked(this.checkEdit11, "AllowedPDD");
            // memoEdit2
            this.memoEdit2.Name = "memoEdit2";
            this.memoEdit2.Height = 40;
            this.memoEdit2.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.viewModelBindingSource, "AllowedNotePDD", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // comboBoxEdit2
            this.comboBoxEdit2.Name = "comboBoxEdit2";
            this.comboBoxEdit2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit2.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit2, "ResaleBEAI");
            // comboBoxEdit7
            this.comboBoxEdit7.Name = "comboBoxEdit7";
            this.comboBoxEdit7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit7.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit7, "PassedBEAI");
            // comboBoxEdit12
            this.comboBoxEdit12.Name = "comboBoxEdit12";
            this.comboBoxEdit12.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit12.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit12, "ResalePractAI");
            // comboBoxEdit8
            this.comboBoxEdit8.Name = "comboBoxEdit8";
            this.comboBoxEdit8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit8.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit8, "PassedPractAI");
            // labelAIAdmitted
            this.labelAIAdmitted.Name = "labelAIAdmitted";
            this.labelAIAdmitted.Text = "Не допущен к практическому экзамену: не сдана теория";
            this.labelAIAdmitted.ForeColor = System.Drawing.Color.Firebrick;
            // checkEdit40
            this.checkEdit40.Name = "checkEdit40";
            this.checkEdit40.Text = "Допущен к экзамену";
            this.BindNullableChecked(this.checkEdit40, "AllowedAI");
            // memoEdit1
            this.memoEdit1.Name = "memoEdit1";
            this.memoEdit1.Height = 40;
            this.memoEdit1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.viewModelBindingSource, "AllowedNoteAI", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // comboBoxEdit3
            this.comboBoxEdit3.Name = "comboBoxEdit3";
            this.comboBoxEdit3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit3.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit3, "ResaleBEAII");
            // comboBoxEdit9
            this.comboBoxEdit9.Name = "comboBoxEdit9";
            this.comboBoxEdit9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit9.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit9, "PassedBEAII");
            // comboBoxEdit13
            this.comboBoxEdit13.Name = "comboBoxEdit13";
            this.comboBoxEdit13.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit13.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit13, "ResalePractAII");
            // comboBoxEdit10
            this.comboBoxEdit10.Name = "comboBoxEdit10";
            this.comboBoxEdit10.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit10.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit10, "PassedPractAII");
            // labelControl15
            this.labelControl15.Name = "labelControl15";
            this.labelControl15.Text = "Не допущен к практическому экзамену: не сдана теория";
            this.labelControl15.ForeColor = System.Drawing.Color.Firebrick;
            // checkEdit41
            this.checkEdit41.Name = "checkEdit41";
            this.checkEdit41.Text = "Допущен к экзамену";
            this.BindNullableChecked(this.checkEdit41, "AllowedAII");
            // memoEdit3
            this.memoEdit3.Name = "memoEdit3";
            this.memoEdit3.Height = 40;
            this.memoEdit3.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.viewModelBindingSource, "AllowedNoteAII", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // comboBoxEdit4
            this.comboBoxEdit4.Name = "comboBoxEdit4";
            this.comboBoxEdit4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit4.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit4, "ResaleBEAIII");
            // comboBoxEdit16
            this.comboBoxEdit16.Name = "comboBoxEdit16";
            this.comboBoxEdit16.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit16.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit16, "PassedBEAIII");
            // comboBoxEdit14
            this.comboBoxEdit14.Name = "comboBoxEdit14";
            this.comboBoxEdit14.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit14.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit14, "ResalePractAIII");
            // comboBoxEdit18
            this.comboBoxEdit18.Name = "comboBoxEdit18";
            this.comboBoxEdit18.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit18.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit18, "PassedPractAIII");
            // labelControl16
            this.labelControl16.Name = "labelControl16";
            this.labelControl16.Text = "Не допущен к практическому экзамену: не сдана теория";
            this.labelControl16.ForeColor = System.Drawing.Color.Firebrick;
            // checkEdit42
            this.checkEdit42.Name = "checkEdit42";
            this.checkEdit42.Text = "Допущен к экзамену";
            this.BindNullableChecked(this.checkEdit42, "AllowedAIII");
            // memoEdit4
            this.memoEdit4.Name = "memoEdit4";
            this.memoEdit4.Height = 40;
            this.memoEdit4.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.viewModelBindingSource, "AllowedNoteAIII", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // comboBoxEdit5
            this.comboBoxEdit5.Name = "comboBoxEdit5";
            this.comboBoxEdit5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit5.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit5, "ResaleBEAIV");
            // comboBoxEdit20
            this.comboBoxEdit20.Name = "comboBoxEdit20";
            this.comboBoxEdit20.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit20.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit20, "PassedBEAIV");
            // comboBoxEdit15
            this.comboBoxEdit15.Name = "comboBoxEdit15";
            this.comboBoxEdit15.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit15.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit15, "ResalePractAIV");
            // comboBoxEdit22
            this.comboBoxEdit22.Name = "comboBoxEdit22";
            this.comboBoxEdit22.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit22.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit22, "PassedPractAIV");
            // labelControl17
            this.labelControl17.Name = "labelControl17";
            this.labelControl17.Text = "Не допущен к практическому экзамену: не сдана теория";
            this.labelControl17.ForeColor = System.Drawing.Color.Firebrick;
            // checkEdit43
            this.checkEdit43.Name = "checkEdit43";
            this.checkEdit43.Text = "Допущен к экзамену";
            this.BindNullableChecked(this.checkEdit43, "AllowedAIV");
            // memoEdit5
            this.memoEdit5.Name = "memoEdit5";
            this.memoEdit5.Height = 40;
            this.memoEdit5.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.viewModelBindingSource, "AllowedNoteAIV", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // comboBoxEdit11
            this.comboBoxEdit11.Name = "comboBoxEdit11";
            this.comboBoxEdit11.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit11.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit11, "ResaleBEEP");
            // comboBoxEdit26
            this.comboBoxEdit26.Name = "comboBoxEdit26";
            this.comboBoxEdit26.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit26.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit26, "PassedBEEP");
            // comboBoxEdit41
            this.comboBoxEdit41.Name = "comboBoxEdit41";
            this.comboBoxEdit41.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit41.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit41, "ResalePractEP");
            // comboBoxEdit42
            this.comboBoxEdit42.Name = "comboBoxEdit42";
            this.comboBoxEdit42.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit42.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit42, "PassedPractEP");
            // labelControl14
            this.labelControl14.Name = "labelControl14";
            this.labelControl14.Text = "Не допущен к практическому экзамену: не сдана теория";
            this.labelControl14.ForeColor = System.Drawing.Color.Firebrick;
            // checkEdit13
            this.checkEdit13.Name = "checkEdit13";
            this.checkEdit13.Text = "Допущен к экзамену";
            this.BindNullableChecked(this.checkEdit13, "AllowedEP");
            // memoEdit11
            this.memoEdit11.Name = "memoEdit11";
            this.memoEdit11.Height = 40;
            this.memoEdit11.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.viewModelBindingSource, "AllowedNoteEP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // labelControl4
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Text = "БЭ — безопасная эксплуатация, ЭМ — эксплуатация машин";
            // ddlResaleBEB2
            this.ddlResaleBEB2.Name = "ddlResaleBEB2";
            this.ddlResaleBEB2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlResaleBEB2.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.ddlResaleBEB2, "ResaleBEB");
            // comboBoxEdit25
            this.comboBoxEdit25.Name = "comboBoxEdit25";
            this.comboBoxEdit25.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit25.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit25, "PassedBEB");
            // ddlResaleEMB2
            this.ddlResaleEMB2.Name = "ddlResaleEMB2";
            this.ddlResaleEMB2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlResaleEMB2.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.ddlResaleEMB2, "ResaleEMB");
            // comboBoxEdit27
            this.comboBoxEdit27.Name = "comboBoxEdit27";
            this.comboBoxEdit27.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit27.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit27, "PassedEMB");
            // comboBoxEdit17
            this.comboBoxEdit17.Name = "comboBoxEdit17";
            this.comboBoxEdit17.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit17.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit17, "ResalePractB");
            // comboBoxEdit28
            this.comboBoxEdit28.Name = "comboBoxEdit28";
            this.comboBoxEdit28.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit28.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit28, "PassedPractB");
            // labelControl18
            this.labelControl18.Name = "labelControl18";
            this.labelControl18.Text = "Не допущен к практическому экзамену: не сдана теория";
            this.labelControl18.ForeColor = System.Drawing.Color.Firebrick;
            // labelControl5
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Text = "Допуск и примечание — для всех экзаменов категории B";
            // checkEdit44
            this.checkEdit44.Name = "checkEdit44";
            this.checkEdit44.Text = "Допущен к экзамену";
            this.BindNullableChecked(this.checkEdit44, "AllowedB");
            // memoEdit6
            this.memoEdit6.Name = "memoEdit6";
            this.memoEdit6.Height = 40;
            this.memoEdit6.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.viewModelBindingSource, "AllowedNoteB", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // labelControl6
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Text = "БЭ — безопасная эксплуатация, ЭМ — эксплуатация машин";
            // ddlResaleBEC2
            this.ddlResaleBEC2.Name = "ddlResaleBEC2";
            this.ddlResaleBEC2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlResaleBEC2.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.ddlResaleBEC2, "ResaleBEC");
            // comboBoxEdit29
            this.comboBoxEdit29.Name = "comboBoxEdit29";
            this.comboBoxEdit29.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit29.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit29, "PassedBEC");
            // ddlResaleEMC2
            this.ddlResaleEMC2.Name = "ddlResaleEMC2";
            this.ddlResaleEMC2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlResaleEMC2.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.ddlResaleEMC2, "ResaleEMC");
            // comboBoxEdit30
            this.comboBoxEdit30.Name = "comboBoxEdit30";
            this.comboBoxEdit30.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit30.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit30, "PassedEMC");
            // comboBoxEdit19
            this.comboBoxEdit19.Name = "comboBoxEdit19";
            this.comboBoxEdit19.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit19.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit19, "ResalePractC");
            // comboBoxEdit31
            this.comboBoxEdit31.Name = "comboBoxEdit31";
            this.comboBoxEdit31.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit31.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit31, "PassedPractC");
            // labelControl19
            this.labelControl19.Name = "labelControl19";
            this.labelControl19.Text = "Не допущен к практическому экзамену: не сдана теория";
            this.labelControl19.ForeColor = System.Drawing.Color.Firebrick;
            // labelControl7
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Text = "Допуск и примечание — для всех экзаменов категории C";
            // checkEdit45
            this.checkEdit45.Name = "checkEdit45";
            this.checkEdit45.Text = "Допущен к экзамену";
            this.BindNullableChecked(this.checkEdit45, "AllowedC");
            // memoEdit7
            this.memoEdit7.Name = "memoEdit7";
            this.memoEdit7.Height = 40;
            this.memoEdit7.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.viewModelBindingSource, "AllowedNoteC", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // labelControl8
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Text = "БЭ — безопасная эксплуатация, ЭМ — эксплуатация машин";
            // ddlResaleBED2
            this.ddlResaleBED2.Name = "ddlResaleBED2";
            this.ddlResaleBED2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlResaleBED2.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.ddlResaleBED2, "ResaleBED");
            // comboBoxEdit32
            this.comboBoxEdit32.Name = "comboBoxEdit32";
            this.comboBoxEdit32.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit32.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit32, "PassedBED");
            // ddlResaleEMD2
            this.ddlResaleEMD2.Name = "ddlResaleEMD2";
            this.ddlResaleEMD2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlResaleEMD2.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.ddlResaleEMD2, "ResaleEMD");
            // comboBoxEdit33
            this.comboBoxEdit33.Name = "comboBoxEdit33";
            this.comboBoxEdit33.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit33.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit33, "PassedEMD");
            // comboBoxEdit21
            this.comboBoxEdit21.Name = "comboBoxEdit21";
            this.comboBoxEdit21.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit21.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit21, "ResalePractD");
            // comboBoxEdit34
            this.comboBoxEdit34.Name = "comboBoxEdit34";
            this.comboBoxEdit34.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit34.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit34, "PassedPractD");
            // labelControl20
            this.labelControl20.Name = "labelControl20";
            this.labelControl20.Text = "Не допущен к практическому экзамену: не сдана теория";
            this.labelControl20.ForeColor = System.Drawing.Color.Firebrick;
            // labelControl9
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Text = "Допуск и примечание — для всех экзаменов категории D";
            // checkEdit46
            this.checkEdit46.Name = "checkEdit46";
            this.checkEdit46.Text = "Допущен к экзамену";
            this.BindNullableChecked(this.checkEdit46, "AllowedD");
            // memoEdit8
            this.memoEdit8.Name = "memoEdit8";
            this.memoEdit8.Height = 40;
            this.memoEdit8.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.viewModelBindingSource, "AllowedNoteD", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // labelControl10
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Text = "БЭ — безопасная эксплуатация, ЭМ — эксплуатация машин";
            // ddlResaleBEE2
            this.ddlResaleBEE2.Name = "ddlResaleBEE2";
            this.ddlResaleBEE2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlResaleBEE2.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.ddlResaleBEE2, "ResaleBEE");
            // comboBoxEdit35
            this.comboBoxEdit35.Name = "comboBoxEdit35";
            this.comboBoxEdit35.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit35.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit35, "PassedBEE");
            // ddlResaleEME2
            this.ddlResaleEME2.Name = "ddlResaleEME2";
            this.ddlResaleEME2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlResaleEME2.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.ddlResaleEME2, "ResaleEME");
            // comboBoxEdit36
            this.comboBoxEdit36.Name = "comboBoxEdit36";
            this.comboBoxEdit36.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit36.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit36, "PassedEME");
            // comboBoxEdit23
            this.comboBoxEdit23.Name = "comboBoxEdit23";
            this.comboBoxEdit23.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit23.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit23, "ResalePractE");
            // comboBoxEdit37
            this.comboBoxEdit37.Name = "comboBoxEdit37";
            this.comboBoxEdit37.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit37.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit37, "PassedPractE");
            // labelControl21
            this.labelControl21.Name = "labelControl21";
            this.labelControl21.Text = "Не допущен к практическому экзамену: не сдана теория";
            this.labelControl21.ForeColor = System.Drawing.Color.Firebrick;
            // labelControl11
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Text = "Допуск и примечание — для всех экзаменов категории E";
            // checkEdit47
            this.checkEdit47.Name = "checkEdit47";
            this.checkEdit47.Text = "Допущен к экзамену";
            this.BindNullableChecked(this.checkEdit47, "AllowedE");
            // memoEdit9
            this.memoEdit9.Name = "memoEdit9";
            this.memoEdit9.Height = 40;
            this.memoEdit9.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.viewModelBindingSource, "AllowedNoteE", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // labelControl12
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Text = "БЭ — безопасная эксплуатация, ЭМ — эксплуатация машин";
            // ddlResaleBEF2
            this.ddlResaleBEF2.Name = "ddlResaleBEF2";
            this.ddlResaleBEF2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlResaleBEF2.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.ddlResaleBEF2, "ResaleBEF");
            // comboBoxEdit38
            this.comboBoxEdit38.Name = "comboBoxEdit38";
            this.comboBoxEdit38.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit38.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit38, "PassedBEF");
            // ddlResaleEMF2
            this.ddlResaleEMF2.Name = "ddlResaleEMF2";
            this.ddlResaleEMF2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlResaleEMF2.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.ddlResaleEMF2, "ResaleEMF");
            // comboBoxEdit39
            this.comboBoxEdit39.Name = "comboBoxEdit39";
            this.comboBoxEdit39.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit39.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit39, "PassedEMF");
            // comboBoxEdit24
            this.comboBoxEdit24.Name = "comboBoxEdit24";
            this.comboBoxEdit24.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit24.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit24, "ResalePractF");
            // comboBoxEdit40
            this.comboBoxEdit40.Name = "comboBoxEdit40";
            this.comboBoxEdit40.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit40.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit40, "PassedPractF");
            // labelControl22
            this.labelControl22.Name = "labelControl22";
            this.labelControl22.Text = "Не допущен к практическому экзамену: не сдана теория";
            this.labelControl22.ForeColor = System.Drawing.Color.Firebrick;
            // labelControl23
            this.labelControl23.Name = "labelControl23";
            this.labelControl23.Text = "Допуск и примечание — для всех экзаменов категории F";
            // checkEdit48
            this.checkEdit48.Name = "checkEdit48";
            this.checkEdit48.Text = "Допущен к экзамену";
            this.BindNullableChecked(this.checkEdit48, "AllowedF");
            // memoEdit10
            this.memoEdit10.Name = "memoEdit10";
            this.memoEdit10.Height = 40;
            this.memoEdit10.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.viewModelBindingSource, "AllowedNoteF", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // comboBoxEdit43
            this.comboBoxEdit43.Name = "comboBoxEdit43";
            this.comboBoxEdit43.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit43.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit43, "ResaleBETM");
            // comboBoxEdit44
            this.comboBoxEdit44.Name = "comboBoxEdit44";
            this.comboBoxEdit44.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit44.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit44, "PassedBETM");
            // comboBoxEdit45
            this.comboBoxEdit45.Name = "comboBoxEdit45";
            this.comboBoxEdit45.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit45.Items.AddRange(new object[] { "Первично", "Повторно" });
            this.BindSelectedItem(this.comboBoxEdit45, "ResalePractTM");
            // comboBoxEdit46
            this.comboBoxEdit46.Name = "comboBoxEdit46";
            this.comboBoxEdit46.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEdit46.Items.AddRange(new object[] { "сдан", "не сдан", "не проходил", "не допущен" });
            this.BindSelectedItem(this.comboBoxEdit46, "PassedPractTM");
            // labelControl24
            this.labelControl24.Name = "labelControl24";
            this.labelControl24.Text = "Не допущен к практическому экзамену: не сдана теория";
            this.labelControl24.ForeColor = System.Drawing.Color.Firebrick;
            // checkEdit16
            this.checkEdit16.Name = "checkEdit16";
            this.checkEdit16.Text = "Допущен к экзамену";
            this.BindNullableChecked(this.checkEdit16, "AllowedTM");
            // memoEdit12
            this.memoEdit12.Name = "memoEdit12";
            this.memoEdit12.Height = 40;
            this.memoEdit12.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.viewModelBindingSource, "AllowedNoteTM", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            // editFormButtonsControl1
            this.editFormButtonsControl1.Name = "editFormButtonsControl1";
            // layoutControl1
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControlItem2.Control = this.examineeControl1;
            this.layoutControlItem2.Text = "Экзаменуемый";
            this.layoutControlItem2.Width = 700;
            this.emptySpaceItem2.Height = 8;
            this.layoutControlItem4.Control = this.labelControl3;
            this.layoutControlItem4.Width = 700;
            this.layoutControlItem5.Control = this.ASPxCheckBoxPDD;
            this.layoutControlItem5.Width = 400;
            this.layoutControlItem6.Control = this.ASPxCheckBoxAI;
            this.layoutControlItem6.Width = 400;
            this.layoutControlItem7.Control = this.ASPxCheckBoxAII;
            this.layoutControlItem7.Width = 400;
            this.layoutControlItem8.Control = this.ASPxCheckBoxAIII;
            this.layoutControlItem8.Width = 400;
            this.layoutControlItem9.Control = this.ASPxCheckBoxAIV;
            this.layoutControlItem9.Width = 400;
            this.layoutControlItem10.Control = this.checkEdit10;
            this.layoutControlItem10.Width = 400;
            this.layoutControlItem11.Control = this.ASPxCheckBoxB;
            this.layoutControlItem11.Width = 400;
            this.layoutControlItem12.Control = this.ASPxCheckBoxB2;
            this.layoutControlItem12.Width = 400;
            this.layoutControlItem13.Control = this.ASPxCheckBoxC;
            this.layoutControlItem13.Width = 400;
            this.layoutControlItem14.Control = this.ASPxCheckBoxC2;
            this.layoutControlItem14.Width = 400;
            this.layoutControlItem15.Control = this.ASPxCheckBoxD;
            this.layoutControlItem15.Width = 400;
            this.layoutControlItem16.Control = this.ASPxCheckBoxD2;
            this.layoutControlItem16.Width = 400;
            this.layoutControlItem17.Control = this.ASPxCheckBoxE;
            this.layoutControlItem17.Width = 400;
            this.layoutControlItem18.Control = this.ASPxCheckBoxE2;
            this.layoutControlItem18.Width = 400;
            this.layoutControlItem19.Control = this.ASPxCheckBoxF;
            this.layoutControlItem19.Width = 400;
            this.layoutControlItem1.Control = this.ASPxCheckBoxF2;
            this.layoutControlItem1.Width = 400;
            this.layoutControlItem3.Control = this.checkEdit14;
            this.layoutControlItem3.Width = 400;
            this.emptySpaceItem3.Height = 8;
            this.layoutControlItem20.Control = this.labelControl13;
            this.layoutControlItem20.Width = 700;
            this.layoutControlItem21.Control = this.labelControl2;
            this.layoutControlItem21.Width = 700;
            this.layoutControlItem22.Control = this.checkEdit1;
            this.layoutControlItem22.Width = 400;
            this.layoutControlItem23.Control = this.checkEdit2;
            this.layoutControlItem23.Width = 400;
            this.layoutControlItem24.Control = this.checkEdit3;
            this.layoutControlItem24.Width = 400;
            this.layoutControlItem25.Control = this.checkEdit4;
            this.layoutControlItem25.Width = 400;
            this.layoutControlItem26.Control = this.checkEdit12;
            this.layoutControlItem26.Width = 400;
            this.layoutControlItem27.Control = this.checkEdit5;
            this.layoutControlItem27.Width = 400;
            this.layoutControlItem28.Control = this.checkEdit6;
            this.layoutControlItem28.Width = 400;
            this.layoutControlItem29.Control = this.checkEdit7;
            this.layoutControlItem29.Width = 400;
            this.layoutControlItem30.Control = this.checkEdit8;
            this.layoutControlItem30.Width = 400;
            this.layoutControlItem79.Control = this.checkEdit9;
            this.layoutControlItem79.Width = 400;
            this.layoutControlItem80.Control = this.checkEdit15;
            this.layoutControlItem80.Width = 400;
            this.emptySpaceItem4.Height = 8;
            this.layoutControlItem81.Control = this.labelControl1;
            this.layoutControlItem81.Width = 700;
            this.emptySpaceItem5.Height = 8;
            this.layoutControlItem82.Control = this.labelControl25;
            this.layoutControlItem82.Width = 700;
            this.ddlResalePDD.Control = this.comboBoxEdit1;
            this.ddlResalePDD.Text = "Повторность";
            this.ddlResalePDD.Width = 420;
            this.cbPassedPDD.Control = this.comboBoxEdit6;
            this.cbPassedPDD.Text = "Результат";
            this.cbPassedPDD.Width = 420;
            this.layoutControlItem83.Control = this.checkEdit11;
            this.layoutControlItem83.Width = 400;
            this.layoutControlItem84.Control = this.memoEdit2;
            this.layoutControlItem84.Text = "Примечание к допуску";
            this.layoutControlItem84.Width = 700;
            this.emptySpaceItem6.Height = 8;
            this.layoutControlGroupPDD.Text = "ПДД";
            this.layoutControlGroupPDD.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem82,
            this.ddlResalePDD,
            this.cbPassedPDD,
            this.layoutControlItem83,
            this.layoutControlItem84,
            this.emptySpaceItem6});
            this.ddlResaleAI.Control = this.comboBoxEdit2;
            this.ddlResaleAI.Text = "Теория: повторность";
            this.ddlResaleAI.Width = 420;
            this.cbPassedAI.Control = this.comboBoxEdit7;
            this.cbPassedAI.Text = "Теория: результат";
            this.cbPassedAI.Width = 420;
            this.ddlResalePractAI.Control = this.comboBoxEdit12;
            this.ddlResalePractAI.Text = "Практика: повторность";
            this.ddlResalePractAI.Width = 420;
            this.cbPassedPractAI.Control = this.comboBoxEdit8;
            this.cbPassedPractAI.Text = "Практика: результат";
            this.cbPassedPractAI.Width = 420;
            this.labelAI.Control = this.labelAIAdmitted;
            this.labelAI.Width = 700;
            this.layoutControlItem85.Control = this.checkEdit40;
            this.layoutControlItem85.Width = 400;
            this.layoutControlItem86.Control = this.memoEdit1;
            this.layoutControlItem86.Text = "Примечание к допуску";
            this.layoutControlItem86.Width = 700;
            this.emptySpaceItem7.Height = 8;
            this.layoutControlGroupAI.Text = "AI";
            this.layoutControlGroupAI.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ddlResaleAI,
            this.cbPassedAI,
            this.ddlResalePractAI,
            this.cbPassedPractAI,
            this.labelAI,
            this.layoutControlItem85,
            this.layoutControlItem86,
            this.emptySpaceItem7});
            this.ddlResaleAII.Control = this.comboBoxEdit3;
            this.ddlResaleAII.Text = "Теория: повторность";
            this.ddlResaleAII.Width = 420;
            this.cbPassedAII.Control = this.comboBoxEdit9;
            this.cbPassedAII.Text = "Теория: результат";
            this.cbPassedAII.Width = 420;
            this.ddlResalePractAII.Control = this.comboBoxEdit13;
            this.ddlResalePractAII.Text = "Практика: повторность";
            this.ddlResalePractAII.Width = 420;
            this.cbPassedPractAII.Control = this.comboBoxEdit10;
            this.cbPassedPractAII.Text = "Практика: результат";
            this.cbPassedPractAII.Width = 420;
            this.labelAII.Control = this.labelControl15;
            this.labelAII.Width = 700;
            this.layoutControlItem87.Control = this.checkEdit41;
            this.layoutControlItem87.Width = 400;
            this.layoutControlItem88.Control = this.memoEdit3;
            this.layoutControlItem88.Text = "Примечание к допуску";
            this.layoutControlItem88.Width = 700;
            this.emptySpaceItem8.Height = 8;
            this.layoutControlGroupAII.Text = "AII";
            this.layoutControlGroupAII.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ddlResaleAII,
            this.cbPassedAII,
            this.ddlResalePractAII,
            this.cbPassedPractAII,
            this.labelAII,
            this.layoutControlItem87,
            this.layoutControlItem88,
            this.emptySpaceItem8});
            this.ddlResaleAIII.Control = this.comboBoxEdit4;
            this.ddlResaleAIII.Text = "Теория: повторность";
            this.ddlResaleAIII.Width = 420;
            this.cbPassedAIII.Control = this.comboBoxEdit16;
            this.cbPassedAIII.Text = "Теория: результат";
            this.cbPassedAIII.Width = 420;
            this.ddlResalePractAIII.Control = this.comboBoxEdit14;
            this.ddlResalePractAIII.Text = "Практика: повторность";
            this.ddlResalePractAIII.Width = 420;
            this.cbPassedPractAIII.Control = this.comboBoxEdit18;
            this.cbPassedPractAIII.Text = "Практика: результат";
            this.cbPassedPractAIII.Width = 420;
            this.labelAIII.Control = this.labelControl16;
            this.labelAIII.Width = 700;
            this.layoutControlItem89.Control = this.checkEdit42;
            this.layoutControlItem89.Width = 400;
            this.layoutControlItem90.Control = this.memoEdit4;
            this.layoutControlItem90.Text = "Примечание к допуску";
            this.layoutControlItem90.Width = 700;
            this.emptySpaceItem10.Height = 8;
            this.layoutControlGroupAIII.Text = "AIII";
            this.layoutControlGroupAIII.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ddlResaleAIII,
            this.cbPassedAIII,
            this.ddlResalePractAIII,
            this.cbPassedPractAIII,
            this.labelAIII,
            this.layoutControlItem89,
            this.layoutControlItem90,
            this.emptySpaceItem10});
            this.ddlResaleAIV.Control = this.comboBoxEdit5;
            this.ddlResaleAIV.Text = "Теория: повторность";
            this.ddlResaleAIV.Width = 420;
            this.cbPassedAIV.Control = this.comboBoxEdit20;
            this.cbPassedAIV.Text = "Теория: результат";
            this.cbPassedAIV.Width = 420;
            this.ddlResalePractAIV.Control = this.comboBoxEdit15;
            this.ddlResalePractAIV.Text = "Практика: повторность";
            this.ddlResalePractAIV.Width = 420;
            this.cbPassedPractAIV.Control = this.comboBoxEdit22;
            this.cbPassedPractAIV.Text = "Практика: результат";
            this.cbPassedPractAIV.Width = 420;
            this.labelAIV.Control = this.labelControl17;
            this.labelAIV.Width = 700;
            this.layoutControlItem91.Control = this.checkEdit43;
            this.layoutControlItem91.Width = 400;
            this.layoutControlItem92.Control = this.memoEdit5;
            this.layoutControlItem92.Text = "Примечание к допуску";
            this.layoutControlItem92.Width = 700;
            this.emptySpaceItem11.Height = 8;
            this.layoutControlGroupAIV.Text = "AIV";
            this.layoutControlGroupAIV.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ddlResaleAIV,
            this.cbPassedAIV,
            this.ddlResalePractAIV,
            this.cbPassedPractAIV,
            this.labelAIV,
            this.layoutControlItem91,
            this.layoutControlItem92,
            this.emptySpaceItem11});
            this.ddlResaleEP.Control = this.comboBoxEdit11;
            this.ddlResaleEP.Text = "Теория: повторность";
            this.ddlResaleEP.Width = 420;
            this.cbPassedEP.Control = this.comboBoxEdit26;
            this.cbPassedEP.Text = "Теория: результат";
            this.cbPassedEP.Width = 420;
            this.ddlResalePractEP.Control = this.comboBoxEdit41;
            this.ddlResalePractEP.Text = "Практика: повторность";
            this.ddlResalePractEP.Width = 420;
            this.cbPassedPractEP.Control = this.comboBoxEdit42;
            this.cbPassedPractEP.Text = "Практика: результат";
            this.cbPassedPractEP.Width = 420;
            this.labelEP.Control = this.labelControl14;
            this.labelEP.Width = 700;
            this.layoutControlItem93.Control = this.checkEdit13;
            this.layoutControlItem93.Width = 400;
            this.layoutControlItem94.Control = this.memoEdit11;
            this.layoutControlItem94.Text = "Примечание к допуску";
            this.layoutControlItem94.Width = 700;
            this.emptySpaceItem12.Height = 8;
            this.layoutControlGroupEP.Text = "Эл.пр.";
            this.layoutControlGroupEP.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ddlResaleEP,
            this.cbPassedEP,
            this.ddlResalePractEP,
            this.cbPassedPractEP,
            this.labelEP,
            this.layoutControlItem93,
            this.layoutControlItem94,
            this.emptySpaceItem12});
            this.layoutControlItem95.Control = this.labelControl4;
            this.layoutControlItem95.Width = 700;
            this.ddlResaleBEB.Control = this.ddlResaleBEB2;
            this.ddlResaleBEB.Text = "БЭ: повторность";
            this.ddlResaleBEB.Width = 420;
            this.cbPassedBEB.Control = this.comboBoxEdit25;
            this.cbPassedBEB.Text = "БЭ: результат";
            this.cbPassedBEB.Width = 420;
            this.emptySpaceItem9.Height = 0;
            this.ddlResaleEMB.Control = this.ddlResaleEMB2;
            this.ddlResaleEMB.Text = "ЭМ: повторность";
            this.ddlResaleEMB.Width = 420;
            this.cbPassedEMB.Control = this.comboBoxEdit27;
            this.cbPassedEMB.Text = "ЭМ: результат";
            this.cbPassedEMB.Width = 420;
            this.ddlResalePractB.Control = this.comboBoxEdit17;
            this.ddlResalePractB.Text = "Практика: повторность";
            this.ddlResalePractB.Width = 420;
            this.cbPassedPractB.Control = this.comboBoxEdit28;
            this.cbPassedPractB.Text = "Практика: результат";
            this.cbPassedPractB.Width = 420;
            this.emptySpaceItem14.Height = 0;
            this.labelB.Control = this.labelControl18;
            this.labelB.Width = 700;
            this.layoutControlItem96.Control = this.labelControl5;
            this.layoutControlItem96.Width = 700;
            this.layoutControlItem36.Control = this.checkEdit44;
            this.layoutControlItem36.Width = 400;
            this.layoutControlItem38.Control = this.memoEdit6;
            this.layoutControlItem38.Text = "Примечание к допуску";
            this.layoutControlItem38.Width = 700;
            this.emptySpaceItem13.Height = 8;
            this.layoutControlGroupB.Text = "B";
            this.layoutControlGroupB.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem95,
            this.ddlResaleBEB,
            this.cbPassedBEB,
            this.emptySpaceItem9,
            this.ddlResaleEMB,
            this.cbPassedEMB,
            this.ddlResalePractB,
            this.cbPassedPractB,
            this.emptySpaceItem14,
            this.labelB,
            this.layoutControlItem96,
            this.layoutControlItem36,
            this.layoutControlItem38,
            this.emptySpaceItem13});
            this.layoutControlItem39.Control = this.labelControl6;
            this.layoutControlItem39.Width = 700;
            this.ddlResaleBEC.Control = this.ddlResaleBEC2;
            this.ddlResaleBEC.Text = "БЭ: повторность";
            this.ddlResaleBEC.Width = 420;
            this.cbPassedBEC.Control = this.comboBoxEdit29;
            this.cbPassedBEC.Text = "БЭ: результат";
            this.cbPassedBEC.Width = 420;
            this.emptySpaceItem15.Height = 0;
            this.ddlResaleEMC.Control = this.ddlResaleEMC2;
            this.ddlResaleEMC.Text = "ЭМ: повторность";
            this.ddlResaleEMC.Width = 420;
            this.cbPassedEMC.Control = this.comboBoxEdit30;
            this.cbPassedEMC.Text = "ЭМ: результат";
            this.cbPassedEMC.Width = 420;
            this.ddlResalePractC.Control = this.comboBoxEdit19;
            this.ddlResalePractC.Text = "Практика: повторность";
            this.ddlResalePractC.Width = 420;
            this.cbPassedPractC.Control = this.comboBoxEdit31;
            this.cbPassedPractC.Text = "Практика: результат";
            this.cbPassedPractC.Width = 420;
            this.emptySpaceItem20.Height = 0;
            this.labelC.Control = this.labelControl19;
            this.labelC.Width = 700;
            this.layoutControlItem40.Control = this.labelControl7;
            this.layoutControlItem40.Width = 700;
            this.layoutControlItem56.Control = this.checkEdit45;
            this.layoutControlItem56.Width = 400;
            this.layoutControlItem57.Control = this.memoEdit7;
            this.layoutControlItem57.Text = "Примечание к допуску";
            this.layoutControlItem57.Width = 700;
            this.emptySpaceItem18.Height = 8;
            this.layoutControlGroupC.Text = "C";
            this.layoutControlGroupC.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem39,
            this.ddlResaleBEC,
            this.cbPassedBEC,
            this.emptySpaceItem15,
            this.ddlResaleEMC,
            this.cbPassedEMC,
            this.ddlResalePractC,
            this.cbPassedPractC,
            this.emptySpaceItem20,
            this.labelC,
            this.layoutControlItem40,
            this.layoutControlItem56,
            this.layoutControlItem57,
            this.emptySpaceItem18});
            this.layoutControlItem58.Control = this.labelControl8;
            this.layoutControlItem58.Width = 700;
            this.ddlResaleBED.Control = this.ddlResaleBED2;
            this.ddlResaleBED.Text = "БЭ: повторность";
            this.ddlResaleBED.Width = 420;
            this.cbPassedBED.Control = this.comboBoxEdit32;
            this.cbPassedBED.Text = "БЭ: результат";
            this.cbPassedBED.Width = 420;
            this.emptySpaceItem16.Height = 0;
            this.ddlResaleEMD.Control = this.ddlResaleEMD2;
            this.ddlResaleEMD.Text = "ЭМ: повторность";
            this.ddlResaleEMD.Width = 420;
            this.cbPassedEMD.Control = this.comboBoxEdit33;
            this.cbPassedEMD.Text = "ЭМ: результат";
            this.cbPassedEMD.Width = 420;
            this.ddlResalePractD.Control = this.comboBoxEdit21;
            this.ddlResalePractD.Text = "Практика: повторность";
            this.ddlResalePractD.Width = 420;
            this.cbPassedPractD.Control = this.comboBoxEdit34;
            this.cbPassedPractD.Text = "Практика: результат";
            this.cbPassedPractD.Width = 420;
            this.emptySpaceItem21.Height = 0;
            this.labelD.Control = this.labelControl20;
            this.labelD.Width = 700;
            this.layoutControlItem61.Control = this.labelControl9;
            this.layoutControlItem61.Width = 700;
            this.layoutControlItem62.Control = this.checkEdit46;
            this.layoutControlItem62.Width = 400;
            this.layoutControlItem63.Control = this.memoEdit8;
            this.layoutControlItem63.Text = "Примечание к допуску";
            this.layoutControlItem63.Width = 700;
            this.emptySpaceItem24.Height = 8;
            this.layoutControlGroupD.Text = "D";
            this.layoutControlGroupD.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem58,
            this.ddlResaleBED,
            this.cbPassedBED,
            this.emptySpaceItem16,
            this.ddlResaleEMD,
            this.cbPassedEMD,
            this.ddlResalePractD,
            this.cbPassedPractD,
            this.emptySpaceItem21,
            this.labelD,
            this.layoutControlItem61,
            this.layoutControlItem62,
            this.layoutControlItem63,
            this.emptySpaceItem24});
            this.layoutControlItem37.Control = this.labelControl10;
            this.layoutControlItem37.Width = 700;
            this.ddlResaleBEE.Control = this.ddlResaleBEE2;
            this.ddlResaleBEE.Text = "БЭ: повторность";
            this.ddlResaleBEE.Width = 420;
            this.cbPassedBEE.Control = this.comboBoxEdit35;
            this.cbPassedBEE.Text = "БЭ: результат";
            this.cbPassedBEE.Width = 420;
            this.emptySpaceItem17.Height = 0;
            this.ddlResaleEME.Control = this.ddlResaleEME2;
            this.ddlResaleEME.Text = "ЭМ: повторность";
            this.ddlResaleEME.Width = 420;
            this.cbPassedEME.Control = this.comboBoxEdit36;
            this.cbPassedEME.Text = "ЭМ: результат";
            this.cbPassedEME.Width = 420;
            this.ddlResalePractE.Control = this.comboBoxEdit23;
            this.ddlResalePractE.Text = "Практика: повторность";
            this.ddlResalePractE.Width = 420;
            this.cbPassedPractE.Control = this.comboBoxEdit37;
            this.cbPassedPractE.Text = "Практика: результат";
            this.cbPassedPractE.Width = 420;
            this.emptySpaceItem23.Height = 0;
            this.labelE.Control = this.labelControl21;
            this.labelE.Width = 700;
            this.layoutControlItem33.Control = this.labelControl11;
            this.layoutControlItem33.Width = 700;
            this.layoutControlItem34.Control = this.checkEdit47;
            this.layoutControlItem34.Width = 400;
            this.layoutControlItem35.Control = this.memoEdit9;
            this.layoutControlItem35.Text = "Примечание к допуску";
            this.layoutControlItem35.Width = 700;
            this.emptySpaceItem1.Height = 8;
            this.layoutControlGroupE.Text = "E";
            this.layoutControlGroupE.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem37,
            this.ddlResaleBEE,
            this.cbPassedBEE,
            this.emptySpaceItem17,
            this.ddlResaleEME,
            this.cbPassedEME,
            this.ddlResalePractE,
            this.cbPassedPractE,
            this.emptySpaceItem23,
            this.labelE,
            this.layoutControlItem33,
            this.layoutControlItem34,
            this.layoutControlItem35,
            this.emptySpaceItem1});
            this.layoutControlItem31.Control = this.labelControl12;
            this.layoutControlItem31.Width = 700;
            this.ddlResaleBEF.Control = this.ddlResaleBEF2;
            this.ddlResaleBEF.Text = "БЭ: повторность";
            this.ddlResaleBEF.Width = 420;
            this.cbPassedBEF.Control = this.comboBoxEdit38;
            this.cbPassedBEF.Text = "БЭ: результат";
            this.cbPassedBEF.Width = 420;
            this.emptySpaceItem19.Height = 0;
            this.ddlResaleEMF.Control = this.ddlResaleEMF2;
            this.ddlResaleEMF.Text = "ЭМ: повторность";
            this.ddlResaleEMF.Width = 420;
            this.cbPassedEMF.Control = this.comboBoxEdit39;
            this.cbPassedEMF.Text = "ЭМ: результат";
            this.cbPassedEMF.Width = 420;
            this.ddlResalePractF.Control = this.comboBoxEdit24;
            this.ddlResalePractF.Text = "Практика: повторность";
            this.ddlResalePractF.Width = 420;
            this.cbPassedPractF.Control = this.comboBoxEdit40;
            this.cbPassedPractF.Text = "Практика: результат";
            this.cbPassedPractF.Width = 420;
            this.emptySpaceItem22.Height = 0;
            this.labelF.Control = this.labelControl22;
            this.labelF.Width = 700;
            this.layoutControlItem32.Control = this.labelControl23;
            this.layoutControlItem32.Width = 700;
            this.layoutControlItem41.Control = this.checkEdit48;
            this.layoutControlItem41.Width = 400;
            this.layoutControlItem42.Control = this.memoEdit10;
            this.layoutControlItem42.Text = "Примечание к допуску";
            this.layoutControlItem42.Width = 700;
            this.emptySpaceItem26.Height = 8;
            this.layoutControlGroupF.Text = "F";
            this.layoutControlGroupF.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem31,
            this.ddlResaleBEF,
            this.cbPassedBEF,
            this.emptySpaceItem19,
            this.ddlResaleEMF,
            this.cbPassedEMF,
            this.ddlResalePractF,
            this.cbPassedPractF,
            this.emptySpaceItem22,
            this.labelF,
            this.layoutControlItem32,
            this.layoutControlItem41,
            this.layoutControlItem42,
            this.emptySpaceItem26});
            this.ddlResaleTM.Control = this.comboBoxEdit43;
            this.ddlResaleTM.Text = "Теория: повторность";
            this.ddlResaleTM.Width = 420;
            this.cbPassedTM.Control = this.comboBoxEdit44;
            this.cbPassedTM.Text = "Теория: результат";
            this.cbPassedTM.Width = 420;
            this.ddlResalePractTM.Control = this.comboBoxEdit45;
            this.ddlResalePractTM.Text = "Практика: повторность";
            this.ddlResalePractTM.Width = 420;
            this.cbPassedPractTM.Control = this.comboBoxEdit46;
            this.cbPassedPractTM.Text = "Практика: результат";
            this.cbPassedPractTM.Width = 420;
            this.labelTM.Control = this.labelControl24;
            this.labelTM.Width = 700;
            this.layoutControlItem43.Control = this.checkEdit16;
            this.layoutControlItem43.Width = 400;
            this.layoutControlItem45.Control = this.memoEdit12;
            this.layoutControlItem45.Text = "Примечание к допуску";
            this.layoutControlItem45.Width = 700;
            this.emptySpaceItem25.Height = 8;
            this.layoutControlGroupTM.Text = "ТМ";
            this.layoutControlGroupTM.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ddlResaleTM,
            this.cbPassedTM,
            this.ddlResalePractTM,
            this.cbPassedPractTM,
            this.labelTM,
            this.layoutControlItem43,
            this.layoutControlItem45,
            this.emptySpaceItem25});
            this.layoutControlGroupTable.Text = "Категории испытаний";
            this.layoutControlGroupTable.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem81,
            this.emptySpaceItem5,
            this.layoutControlGroupPDD,
            this.layoutControlGroupAI,
            this.layoutControlGroupAII,
            this.layoutControlGroupAIII,
            this.layoutControlGroupAIV,
            this.layoutControlGroupEP,
            this.layoutControlGroupB,
            this.layoutControlGroupC,
            this.layoutControlGroupD,
            this.layoutControlGroupE,
            this.layoutControlGroupF,
            this.layoutControlGroupTM});
            this.emptySpaceItem27.Height = 8;
            this.layoutControlItem50.Control = this.editFormButtonsControl1;
            this.layoutControlItem50.Width = 700;
            this.layoutControlGroup1.Text = "";
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2,
            this.emptySpaceItem2,
            this.layoutControlItem4,
            this.layoutControlItem5,
            this.layoutControlItem6,
            this.layoutControlItem7,
            this.layoutControlItem8,
            this.layoutControlItem9,
            this.layoutControlItem10,
            this.layoutControlItem11,
            this.layoutControlItem12,
            this.layoutControlItem13,
            this.layoutControlItem14,
            this.layoutControlItem15,
            this.layoutControlItem16,
            this.layoutControlItem17,
            this.layoutControlItem18,
            this.layoutControlItem19,
            this.layoutControlItem1,
            this.layoutControlItem3,
            this.emptySpaceItem3,
            this.layoutControlItem20,
            this.layoutControlItem21,
            this.layoutControlItem22,
            this.layoutControlItem23,
            this.layoutControlItem24,
            this.layoutControlItem25,
            this.layoutControlItem26,
            this.layoutControlItem27,
            this.layoutControlItem28,
            this.layoutControlItem29,
            this.layoutControlItem30,
            this.layoutControlItem79,
            this.layoutControlItem80,
            this.emptySpaceItem4,
            this.layoutControlGroupTable,
            this.emptySpaceItem27,
            this.layoutControlItem50});
            this.layoutControl1.Root = this.layoutControlGroup1;
            // the checkboxes named after the exam types they tick
            this.typeExamCheckBoxes = new System.Collections.Generic.Dictionary<DevExpress.XtraEditors.CheckEdit, long>
            {
                { this.ASPxCheckBoxPDD, 6 },
                { this.ASPxCheckBoxAI, 1 },
                { this.ASPxCheckBoxAII, 7 },
                { this.ASPxCheckBoxAIII, 8 },
                { this.ASPxCheckBoxAIV, 9 },
                { this.checkEdit10, 25 },
                { this.ASPxCheckBoxB, 2 },
                { this.ASPxCheckBoxB2, 11 },
                { this.ASPxCheckBoxC, 3 },
                { this.ASPxCheckBoxC2, 12 },
                { this.ASPxCheckBoxD, 4 },
                { this.ASPxCheckBoxD2, 13 },
                { this.ASPxCheckBoxE, 5 },
                { this.ASPxCheckBoxE2, 14 },
                { this.ASPxCheckBoxF, 10 },
                { this.ASPxCheckBoxF2, 15 },
                { this.checkEdit14, 27 },
                { this.checkEdit1, 16 },
                { this.checkEdit2, 17 },
                { this.checkEdit3, 18 },
                { this.checkEdit4, 19 },
                { this.checkEdit12, 26 },
                { this.checkEdit5, 20 },
                { this.checkEdit6, 21 },
                { this.checkEdit7, 22 },
                { this.checkEdit8, 23 },
                { this.checkEdit9, 24 },
                { this.checkEdit15, 28 }
            };
            this.typeExamBindingSource.DataSourceChanged += new System.EventHandler(this.typeExamBindingSource_DataSourceChanged);
            // ExamineeExamEditWinForm
            this.ClientSize = new System.Drawing.Size(760, 700);
            this.MinimumSize = new System.Drawing.Size(720, 640);
            this.Controls.Add(this.layoutControl1);
            this.Name = "ExamineeExamEditWinForm";
            this.Text = "Экзаменуемый в протоколе";
            ((System.ComponentModel.ISupportInitialize)(this.modelBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewModelBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.examineeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeExamBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
