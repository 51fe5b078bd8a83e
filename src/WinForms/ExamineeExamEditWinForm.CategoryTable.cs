/*
 * Shows or hides the rows of an exam-results table on the examinee exam edit form from a set of
 * category flags, then resizes the form to fit the rows that remain. SetCategoryTable receives
 * seventeen theory flags (the ASPxCheckBox… arguments, with B through F each having a second "2"
 * flag, plus PDD) and eleven practical flags (CategoryPractice…). It works in stages: whole
 * category groups first, then the drop-down and check box items inside each group, then the outer
 * table group, then spacer widths, and last the form height. Every Visibility, Width and Height it
 * touches is given a value on each call, so the layout depends only on the latest arguments.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.NSI.ViewModels;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Certificate.ViewModels;
using IS.DaldeNia.UI.Operation.ViewModels;


namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Класс формы ExamineeExamEditWinForm
    /// </summary>
    /// <remarks>
    /// Форма будет отражать соответствующий интерфейс
    /// </remarks>
    public partial class ExamineeExamEditWinForm : FakeExamineeExamEditWinForm, IExamineeExamEditView
    {
        /// <summary>
        /// Сокрытие таб страниц с пустыми таб. полями
        /// </summary>
        /// <param name="ASPxCheckBoxAIChecked">CategoryAIChecked</param>
        /// <param name="ASPxCheckBoxAIIChecked">CategoryAIIChecked</param>
        /// <param name="ASPxCheckBoxAIIIChecked">categoryAIIIChecked</param>
        /// <param name="ASPxCheckBoxAIVChecked">categoryAIVChecked</param>
        /// <param name="ASPxCheckBoxEPChecked">categoryEPChecked</param>
        /// <param name="ASPxCheckBoxBChecked">categoryBChecked</param>
        /// <param name="ASPxCheckBoxB2Checked">categoryB2Checked</param>
        /// <param name="ASPxCheckBoxCChecked">categoryCChecked</param>
        /// <param name="ASPxCheckBoxC2Checked">categoryC2Checked</param>
        /// <param name="ASPxCheckBoxDChecked">categoryDChecked</param>
        /// <param name="ASPxCheckBoxD2Checked">categoryD2Checked</param>
        /// <param name="ASPxCheckBoxEChecked">categoryEChecked</param>
        /// <param name="ASPxCheckBoxE2Checked">categoryE2Checked</param>
        /// <param name="ASPxCheckBoxFChecked">categoryFChecked</param>
        /// <param name="ASPxCheckBoxF2Checked">categoryF2Checked</param>
        /// <param name="ASPxCheckBoxTMChecked">categoryTRAMChecked</param>
        /// <param name="ASPxCheckBoxPDDChecked">categoryPDDChecked</param>
        /// <param name="CategoryPracticeAI">Отдельная категории АI (Практика)</param>
        /// <param name="CategoryPracticeAII">Отдельная категории АII (Практика)</param>
        /// <param name="CategoryPracticeAIII">Отдельная категории АIII (Практика)</param>
        /// <param name="CategoryPracticeAIV">Отдельная категории АIV (Практика)</param>
        /// <param name="CategoryPracticeEP">Отдельная категории ЕP (Практика)</param>
        /// <param name="CategoryPracticeB">Отдельная категории В (Практика)</param>
        /// <param name="CategoryPracticeC">Отдельная категории С (Практика)</param>
        /// <param name="CategoryPracticeD">Отдельная категории D (Практика)</param>
        /// <param name="CategoryPracticeE">Отдельная категории E (Практика)</param>
        /// <param name="CategoryPracticeF">Отдельная категории F (Практика)</param>
        /// <param name="CategoryPracticeTM">Отдельная категории ТМ (Практика)</param>
        public void SetCategoryTable(bool ASPxCheckBoxAIChecked, bool ASPxCheckBoxAIIChecked, bool ASPxCheckBoxAIIIChecked, bool ASPxCheckBoxAIVChecked, bool ASPxCheckBoxEPChecked, bool ASPxCheckBoxBChecked,
            bool ASPxCheckBoxB2Checked, bool ASPxCheckBoxCChecked, bool ASPxCheckBoxC2Checked, bool ASPxCheckBoxDChecked, bool ASPxCheckBoxD2Checked, bool ASPxCheckBoxEChecked, bool ASPxCheckBoxE2Checked,
            bool ASPxCheckBoxFChecked, bool ASPxCheckBoxF2Checked, bool ASPxCheckBoxTMChecked, bool ASPxCheckBoxPDDChecked,
            bool CategoryPracticeAI, bool CategoryPracticeAII, bool CategoryPracticeAIII, bool CategoryPracticeAIV, bool CategoryPracticeEP, bool CategoryPracticeB, bool CategoryPracticeC, bool CategoryPracticeD, bool CategoryPracticeE, bool CategoryPracticeF, bool CategoryPracticeTM)
        {
            // The table group is hidden first. It is set again near the end of the method, where
            // it is hidden only if every flag is false.
            layoutControlGroupTable.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            //Отделение инстр. категиорий от практ. категорий

            if (ASPxCheckBoxAIChecked | CategoryPracticeAI)
            {
                // A category group is shown when either its theory or its practical flag is set.
                // The non-short-circuit | on two plain bools gives the same result as ||. For
                // example, AI theory false and AI practice true still shows the AI group.
                layoutControlGroupAI.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlGroupAI.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (ASPxCheckBoxAIIChecked | CategoryPracticeAII)
            {
                // AII follows the same rule as AI: the group is visible when at least one of its
                // two flags is true.
                layoutControlGroupAII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlGroupAII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (ASPxCheckBoxAIIIChecked | CategoryPracticeAIII)
            {
                layoutControlGroupAIII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlGroupAIII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (ASPxCheckBoxAIVChecked | CategoryPracticeAIV)
            {
                layoutControlGroupAIV.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlGroupAIV.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (ASPxCheckBoxEPChecked | CategoryPracticeEP)
            {
                // EP has one theory flag and one practical flag, so it uses the same two-flag OR
                // as the A categories.
                layoutControlGroupEP.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlGroupEP.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }


            if (ASPxCheckBoxBChecked | ASPxCheckBoxB2Checked | CategoryPracticeB)
            {
                // B, C, D, E and F each OR three flags: two theory flags and one practical flag.
                // For example, B false, B2 true and practice B false still shows the B group.
                layoutControlGroupB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlGroupB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (ASPxCheckBoxCChecked | ASPxCheckBoxC2Checked | CategoryPracticeC)
            {
                // The C group follows the B pattern: the C and C2 theory flags plus the practical
                // C flag.
                layoutControlGroupC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlGroupC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (ASPxCheckBoxDChecked | ASPxCheckBoxD2Checked | CategoryPracticeD)
            {
                layoutControlGroupD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlGroupD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (ASPxCheckBoxEChecked | ASPxCheckBoxE2Checked | CategoryPracticeE)
            {
                layoutControlGroupE.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlGroupE.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (ASPxCheckBoxFChecked | ASPxCheckBoxF2Checked | CategoryPracticeF)
            {
                layoutControlGroupF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlGroupF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (ASPxCheckBoxTMChecked | CategoryPracticeTM)
            {
                // TM has a single theory flag and a practical flag, so it uses the two-flag rule
                // like AI.
                layoutControlGroupTM.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlGroupTM.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (ASPxCheckBoxPDDChecked)
            {
                // PDD is the only group driven by a single flag, because it has no practical
                // counterpart among the parameters.
                layoutControlGroupPDD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            else
            {
                layoutControlGroupPDD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            //Отделение видимость инстр. категиорий от практ. категорий

            //AI

            ddlResaleAI.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // Each category row follows a show-then-hide pattern. Every item is first set to
            // Always, then the theory pair is hidden if the theory flag is false and the practical
            // items are hidden if the practical flag is false. Because each item is reset to
            // Always first, a second call can reveal items that an earlier call hid.
            cbPassedAI.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResalePractAI.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedPractAI.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            labelAI.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            if (!ASPxCheckBoxAIChecked)
            {
                // With AI theory off, only its resale drop-down and passed check box are hidden.
                // The practical items and the group itself may stay visible.
                ddlResaleAI.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedAI.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                
            }

            if (!CategoryPracticeAI)
            {
                // With AI practice off, the practical drop-down, the practical check box and
                // labelAI are hidden together. In AI–EP and TM the label belongs to the practical
                // part of the row.
                ddlResalePractAI.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedPractAI.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                labelAI.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }


            //AII

            ddlResaleAII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // AII repeats the AI pattern with its own controls: a theory pair tied to the AII
            // theory flag, and a practical pair plus label tied to the practical flag.
            cbPassedAII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResalePractAII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedPractAII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            labelAII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            if (!ASPxCheckBoxAIIChecked)
            {
                ddlResaleAII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedAII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!CategoryPracticeAII)
            {
                ddlResalePractAII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedPractAII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                labelAII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            //AIII

            ddlResaleAIII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // AIII uses the same show-then-hide sequence, driven by ASPxCheckBoxAIIIChecked and
            // CategoryPracticeAIII.
            cbPassedAIII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResalePractAIII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedPractAIII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            labelAIII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            if (!ASPxCheckBoxAIIIChecked)
            {
                ddlResaleAIII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedAIII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!CategoryPracticeAIII)
            {
                ddlResalePractAIII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedPractAIII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                labelAIII.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            //AIV

            ddlResaleAIV.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // AIV uses the same show-then-hide sequence, driven by ASPxCheckBoxAIVChecked and
            // CategoryPracticeAIV.
            cbPassedAIV.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResalePractAIV.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedPractAIV.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            labelAIV.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            if (!ASPxCheckBoxAIVChecked)
            {
                ddlResaleAIV.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedAIV.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!CategoryPracticeAIV)
            {
                ddlResalePractAIV.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedPractAIV.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                labelAIV.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            //EP

            ddlResaleEP.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // EP uses the same show-then-hide sequence, driven by ASPxCheckBoxEPChecked and
            // CategoryPracticeEP.
            cbPassedEP.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResalePractEP.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedPractEP.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            labelEP.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            if (!ASPxCheckBoxEPChecked)
            {
                ddlResaleEP.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedEP.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!CategoryPracticeEP)
            {
                ddlResalePractEP.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedPractEP.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                labelEP.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            //B

            ddlResaleBEB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // The B row has two theory pairs instead of one. The BEB pair follows
            // ASPxCheckBoxBChecked and the EMB pair follows ASPxCheckBoxB2Checked, so each can be
            // shown or hidden on its own.
            cbPassedBEB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResaleEMB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedEMB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResalePractB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedPractB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // For B, and likewise for C, D, E and F, the row label is set to Never on every call,
            // whatever the flags. Only the AI–EP and TM labels are toggled by their practical
            // flag.
            labelB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            if (!ASPxCheckBoxBChecked)
            {
                //BEB
                ddlResaleBEB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedBEB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            }

            if (!ASPxCheckBoxB2Checked)
            {
                // The EMB pair depends only on the B2 flag. With B true and B2 false, BEB stays
                // visible and EMB is hidden.
                ddlResaleEMB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedEMB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!CategoryPracticeB)
            {
                // Practice B hides only the practical drop-down and check box, because labelB was
                // already set to Never above.
                ddlResalePractB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedPractB.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            //C

            ddlResaleBEC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // The C row mirrors B: BEC follows the C flag, EMC follows C2, and the practical pair
            // follows CategoryPracticeC. labelC is always hidden.
            cbPassedBEC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResaleEMC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedEMC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResalePractC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedPractC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // labelC is set to Never on every call, whatever the flags.
            labelC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            if (!ASPxCheckBoxCChecked)
            {
                //BEC
                ddlResaleBEC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedBEC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!ASPxCheckBoxC2Checked)
            {
                ddlResaleEMC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedEMC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!CategoryPracticeC)
            {
                ddlResalePractC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedPractC.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            //D

            ddlResaleBED.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // The D row mirrors B: BED follows the D flag, EMD follows D2, and the practical pair
            // follows CategoryPracticeD.
            cbPassedBED.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResaleEMD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedEMD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResalePractD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedPractD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            labelD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            if (!ASPxCheckBoxDChecked)
            {
                //BED
                ddlResaleBED.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedBED.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

                
            }

            if (!ASPxCheckBoxD2Checked)
            {
                ddlResaleEMD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedEMD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!CategoryPracticeD)
            {
                ddlResalePractD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedPractD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            //E

            ddlResaleBEE.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // The E row mirrors B: BEE follows the E flag, EME follows E2, and the practical pair
            // follows CategoryPracticeE.
            cbPassedBEE.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResaleEME.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedEME.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResalePractE.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedPractE.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            labelE.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            if (!ASPxCheckBoxEChecked)
            {
                //BEE
                ddlResaleBEE.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedBEE.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!ASPxCheckBoxE2Checked)
            {
                ddlResaleEME.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedEME.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!CategoryPracticeE)
            {
                ddlResalePractE.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedPractE.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            //F

            ddlResaleBEF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // The F row mirrors B: BEF follows the F flag, EMF follows F2, and the practical pair
            // follows CategoryPracticeF.
            cbPassedBEF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResaleEMF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedEMF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResalePractF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedPractF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            labelF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            if (!ASPxCheckBoxFChecked)
            {
                //BEF
                ddlResaleBEF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedBEF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!ASPxCheckBoxF2Checked)
            {
                ddlResaleEMF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedEMF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!CategoryPracticeF)
            {
                ddlResalePractF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedPractF.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            //TM

            ddlResaleTM.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // TM returns to the single-theory-pair pattern of AI, with its label tied to the
            // practical flag.
            cbPassedTM.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            ddlResalePractTM.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            cbPassedPractTM.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            labelTM.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            if (!ASPxCheckBoxTMChecked)
            {
                ddlResaleTM.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedTM.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            if (!CategoryPracticeTM)
            {
                // With TM practice off, labelTM is hidden along with the practical pair. The TM
                // group stays visible if the TM theory flag is set.
                ddlResalePractTM.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                cbPassedPractTM.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                labelTM.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            //PDD

            if (!ASPxCheckBoxPDDChecked)
            {
                // PDD has no items to toggle inside its row. Only its group visibility is set
                // here, from the same single flag used at the group stage.
                layoutControlGroupPDD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
            else
            {
                layoutControlGroupPDD.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }


            //Скрывет таблицу на гриде Категории испытаний, если все категории не выбраны

            if (!ASPxCheckBoxAIChecked && !ASPxCheckBoxAIIChecked && !ASPxCheckBoxAIIIChecked && !ASPxCheckBoxAIVChecked && !ASPxCheckBoxEPChecked && !ASPxCheckBoxBChecked &&
              !ASPxCheckBoxB2Checked && !ASPxCheckBoxCChecked && !ASPxCheckBoxC2Checked && !ASPxCheckBoxDChecked && !ASPxCheckBoxD2Checked && !ASPxCheckBoxEChecked && !ASPxCheckBoxE2Checked &&
              !ASPxCheckBoxFChecked && !ASPxCheckBoxF2Checked && !ASPxCheckBoxTMChecked && !ASPxCheckBoxPDDChecked && !CategoryPracticeAI && !CategoryPracticeAII && !CategoryPracticeAIII
              && !CategoryPracticeAIV && !CategoryPracticeEP && !CategoryPracticeB && !CategoryPracticeC && !CategoryPracticeD && !CategoryPracticeE && !CategoryPracticeF && !CategoryPracticeTM)
            {
                // The table is hidden only when all twenty-eight flags are false. This is exactly
                // the case in which every category group above is hidden and categoryCount below
                // stays at 0.
                layoutControlGroupTable.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
            else
            {
                // Any single true flag makes at least one category group visible, so the
                // surrounding table group is shown.
                layoutControlGroupTable.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }

            //BB2
            if (!ASPxCheckBoxBChecked && !ASPxCheckBoxB2Checked)
            {
                // The B-row spacer width depends only on how many of the two B theory pairs are
                // visible. It is 425 with none, 210 with one and 47 with both. The practical flag
                // does not affect this spacer.
                emptySpaceItem9.Width = 425;
            }
            else if (!ASPxCheckBoxBChecked || !ASPxCheckBoxB2Checked)
            { 
                // Reached when exactly one of B and B2 is true. For example, B true and B2 false
                // fails the first test (not both false) and passes this one, so the width is 210.
                emptySpaceItem9.Width = 210;
            }                
            else
            {
                // Both B theory pairs are visible, so the spacer gets its smallest width of 47.
                emptySpaceItem9.Width = 47;
            }

            //CC2
            if (!ASPxCheckBoxCChecked && !ASPxCheckBoxC2Checked)
            {
                // The C, D, E and F theory spacers use the same 425 / 210 / 47 steps, keyed on the
                // count of visible theory pairs in their row.
                emptySpaceItem15.Width = 425;
            }
            else if (!ASPxCheckBoxCChecked || !ASPxCheckBoxC2Checked)
            {
                emptySpaceItem15.Width = 210;
            }
            else
            {
                emptySpaceItem15.Width = 47;
            }

            //DD2
            if (!ASPxCheckBoxDChecked && !ASPxCheckBoxD2Checked)
            {
                emptySpaceItem16.Width = 425;
            }
            else if (!ASPxCheckBoxDChecked || !ASPxCheckBoxD2Checked)
            {
                emptySpaceItem16.Width = 210;
            }
            else
            {
                emptySpaceItem16.Width = 47;
            }

            //EE2
            if (!ASPxCheckBoxEChecked && !ASPxCheckBoxE2Checked)
            {
                emptySpaceItem17.Width = 425;
            }
            else if (!ASPxCheckBoxEChecked || !ASPxCheckBoxE2Checked)
            {
                emptySpaceItem17.Width = 210;
            }
            else
            {
                emptySpaceItem17.Width = 47;
            }

            //FF2
            if (!ASPxCheckBoxFChecked && !ASPxCheckBoxF2Checked)
            {
                emptySpaceItem19.Width = 425;
            }
            else if (!ASPxCheckBoxFChecked || !ASPxCheckBoxF2Checked)
            {
                emptySpaceItem19.Width = 210;
            }
            else
            {
                emptySpaceItem19.Width = 47;
            }

            if (!CategoryPracticeB)
            {
                // Each practical spacer for B to F is 260 when its practical pair is hidden and 47
                // when it is shown. The A categories, EP and TM have no spacer set here.
                emptySpaceItem14.Width = 260;
            }
            else
            {
                emptySpaceItem14.Width = 47;
            }

            if (!CategoryPracticeC)
            {
                // The C practical spacer follows CategoryPracticeC with the same 260 or 47 widths.
                emptySpaceItem20.Width = 260;
            }
            else
            {
                emptySpaceItem20.Width = 47;
            }

            if (!CategoryPracticeD)
            {
                emptySpaceItem21.Width = 260;
            }
            else
            {
                emptySpaceItem21.Width = 47;
            }

            if (!CategoryPracticeE)
            {
                emptySpaceItem23.Width = 260;
            }
            else
            {
                emptySpaceItem23.Width = 47;
            }

            if (!CategoryPracticeF)
            {
                emptySpaceItem22.Width = 260;
            }
            else
            {
                emptySpaceItem22.Width = 47;
            }

            // categoryCount counts visible category groups, using the same condition as each
            // group's visibility above. With twelve groups (AI, AII, AIII, AIV, EP, B, C, D, E, F,
            // TM, PDD), it ranges from 0 to 12.
            int categoryCount = 0;
            if (ASPxCheckBoxAIChecked | CategoryPracticeAI)
            {
                // Each group adds at most one to the count, even when several of its flags are
                // true. For example, B, B2 and practice B all true still adds only 1.
                categoryCount = categoryCount + 1;
            }

            if (ASPxCheckBoxAIIChecked | CategoryPracticeAII)
            {
                categoryCount = categoryCount + 1;
            }

            if (ASPxCheckBoxAIIIChecked | CategoryPracticeAIII)
            {
                categoryCount = categoryCount + 1;
            }

            if (ASPxCheckBoxAIVChecked | CategoryPracticeAIV)
            {
                categoryCount = categoryCount + 1;
            }

            if (ASPxCheckBoxEPChecked | CategoryPracticeEP)
            {
                categoryCount = categoryCount + 1;
            }

            if (ASPxCheckBoxBChecked | ASPxCheckBoxB2Checked | CategoryPracticeB)
            {
                categoryCount = categoryCount + 1;
            }

            if (ASPxCheckBoxCChecked | ASPxCheckBoxC2Checked | CategoryPracticeC)
            {
                categoryCount = categoryCount + 1;
            }

            if (ASPxCheckBoxDChecked | ASPxCheckBoxD2Checked | CategoryPracticeD)
            {
                categoryCount = categoryCount + 1;
            }

            if (ASPxCheckBoxEChecked | ASPxCheckBoxE2Checked | CategoryPracticeE)
            {
                categoryCount = categoryCount + 1;
            }

            if (ASPxCheckBoxFChecked | ASPxCheckBoxF2Checked | CategoryPracticeF)
            {
                categoryCount = categoryCount + 1;
            }

            if (ASPxCheckBoxTMChecked | CategoryPracticeTM)
            {
                categoryCount = categoryCount + 1;
            }

            if (ASPxCheckBoxPDDChecked)
            {
                categoryCount = categoryCount + 1;
            }

            // The form height comes from a ladder of separate if tests, of which only one can
            // match. Each extra group adds 55 to both the form and layoutControl1, and the form
            // stays 70 taller. For example, a count of 4 gives 280 + 3×55 = 445 for the form and
            // 375 for the layout control.
            if (categoryCount == 12)
            {
                //Размер формы

                Height = 885;

                // The layout control height is held at 70 less than the form height in every case
                // from 1 to 12.
                layoutControl1.Height = 815;
            }

            if (categoryCount == 11)
            {
                //Размер формы

                Height = 830;

                layoutControl1.Height = 760;
            }

            if (categoryCount == 10)
            {
                //Размер формы

                Height = 775;

                layoutControl1.Height = 705;
            }

            if (categoryCount == 9)
            {
                //Размер формы

                Height = 720;

                layoutControl1.Height = 650;
            }

            if (categoryCount == 8)
            {
                //Размер формы

                Height = 665;

                layoutControl1.Height = 595;
            }

            if (categoryCount == 7)
            {
                //Размер формы

                Height = 610;

                layoutControl1.Height = 540;
            }

            if (categoryCount == 6)
            {
                //Размер формы

                Height = 555;

                layoutControl1.Height = 485;
            }

            if (categoryCount == 5)
            {
                //Размер формы

                Height = 500;

                layoutControl1.Height = 430;
            }

            if (categoryCount == 4)
            {
                //Размер формы

                Height = 445;

                layoutControl1.Height = 375;
            }

            if (categoryCount == 3)
            {
                //Размер формы

                Height = 390;

                layoutControl1.Height = 320;
            }


            if (categoryCount == 2)
            {
                //Размер формы

                Height = 335;

                layoutControl1.Height = 265;
            }

            if (categoryCount == 1)
            {
                //Размер формы

                this.Height = 335 - 55;

                // With a single visible group, the form is 335 − 55 = 280 and the layout control
                // 265 − 55 = 210. This continues the 55-per-group step down from the count-2
                // heights.
                layoutControl1.Height = 265 - 55;
            }

            //не показывать аттестат, если нет категорий

            if (!ASPxCheckBoxAIChecked && !ASPxCheckBoxAIIChecked && !ASPxCheckBoxAIIIChecked && !ASPxCheckBoxAIVChecked && !ASPxCheckBoxEPChecked && !ASPxCheckBoxBChecked &&
              !ASPxCheckBoxB2Checked && !ASPxCheckBoxCChecked && !ASPxCheckBoxC2Checked && !ASPxCheckBoxDChecked && !ASPxCheckBoxD2Checked && !ASPxCheckBoxEChecked && !ASPxCheckBoxE2Checked &&
              !ASPxCheckBoxFChecked && !ASPxCheckBoxF2Checked && !ASPxCheckBoxTMChecked && !ASPxCheckBoxPDDChecked && !CategoryPracticeAI && !CategoryPracticeAII && !CategoryPracticeAIII
              && !CategoryPracticeAIV && !CategoryPracticeEP && !CategoryPracticeB && !CategoryPracticeC && !CategoryPracticeD && !CategoryPracticeE && !CategoryPracticeF && !CategoryPracticeTM)
            {
                // This all-false test is the only way categoryCount stays 0, so none of the height
                // branches above has set a size. This block alone fixes the empty form at 177,
                // with the table already hidden.
                Height = 177;
                // In the empty case the layout control is 170, only 7 less than the form, unlike
                // the 70 gap used when at least one category is visible.
                layoutControl1.Height = 170;
            }
        }
    }
}
