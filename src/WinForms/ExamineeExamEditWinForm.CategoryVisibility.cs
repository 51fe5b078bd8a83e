/*
 * Keeps the per-category practice controls of the examinee exam edit form in step with the view
 * model whenever the model raises PropertyChanged. The handler first calls CheckAdmitted on the
 * shared _viewModel, then walks eleven categories in a fixed order, each guarded by its
 * CategoryPractice flag. For a flagged category the IsAdmitted flag picks one of two states:
 * checkbox and drop-down shown with the label hidden, or the reverse. Categories whose
 * CategoryPractice flag is false are not touched, so their controls keep whatever visibility they
 * already had.
 */
using DevExpress.XtraEditors;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using System.ComponentModel;
using XtraLayout = DevExpress.XtraLayout;


namespace IS.DaldeNia.UI.Exam.WinForms
{
	public partial class ExamineeExamEditWinForm : FakeExamineeExamEditWinForm, IExamineeExamEditView
	{
		/// <summary>
		/// Handles every property change the same way: e.PropertyName is never checked, so each
		/// raise re-runs CheckAdmitted and re-applies all eleven category blocks, and sender and e
		/// are otherwise unused.
		/// </summary>
		private void Model_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			// Runs ahead of every IsAdmitted read in this handler; moving it later would make the
			// checks below see state from before this call.
			_viewModel.CheckAdmitted();
			// A false CategoryPracticeAI skips the block entirely, leaving cbPassedPractAI,
			// ddlResalePractAI and labelAI as they were, including any visibility set by an
			// earlier call when the flag was true.
			if ( _viewModel.CategoryPracticeAI )
			{
				if ( !_viewModel.IsAdmittedAI )
				{
					// Not admitted: the checkbox and drop-down go to Never and labelAI to Always.
					// Example: CategoryPracticeAI true and IsAdmittedAI false give labelAI visible
					// with both inputs hidden.
					cbPassedPractAI.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					ddlResalePractAI.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					labelAI.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
				}
				else
				{
					// Admitted: the mirror image, inputs shown and label hidden; both branches set
					// all three controls, which keeps the two states exclusive.
					cbPassedPractAI.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					ddlResalePractAI.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					labelAI.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
				}
			}
			// The AII, AIII and AIV blocks repeat the AI pattern with their own flags and
			// controls, and no block reads anything another block writes, so one category's result
			// never affects another's.
			if ( _viewModel.CategoryPracticeAII )
			{
				if ( !_viewModel.IsAdmittedAII )
				{
					cbPassedPractAII.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					ddlResalePractAII.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					labelAII.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
				}
				else
				{
					cbPassedPractAII.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					ddlResalePractAII.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					labelAII.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
				}
			}
			if ( _viewModel.CategoryPracticeAIII )
			{
				if ( !_viewModel.IsAdmittedAIII )
				{
					cbPassedPractAIII.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					ddlResalePractAIII.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					labelAIII.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
				}
				else
				{
					cbPassedPractAIII.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					ddlResalePractAIII.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					labelAIII.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
				}
			}
			if ( _viewModel.CategoryPracticeAIV )
			{
				if ( !_viewModel.IsAdmittedAIV )
				{
					cbPassedPractAIV.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					ddlResalePractAIV.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					labelAIV.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
				}
				else
				{
					cbPassedPractAIV.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					ddlResalePractAIV.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					labelAIV.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
				}
			}

            // EP follows the same rule; its place between AIV and B has no effect on the outcome
            // because the blocks are independent.
            if (_viewModel.CategoryPracticeEP)
            {
                if (!_viewModel.IsAdmittedEP)
                {
                    cbPassedPractEP.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
                    ddlResalePractEP.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
                    labelEP.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
                }
                else
                {
                    cbPassedPractEP.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
                    ddlResalePractEP.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
                    labelEP.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
                }
            }

            // Blocks B through F apply the same pair of states to their own checkbox, drop-down
            // and label.
            if (_viewModel.CategoryPracticeB)
			{
				if ( !_viewModel.IsAdmittedB )
				{
					cbPassedPractB.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					ddlResalePractB.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					labelB.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
				}
				else
				{
					cbPassedPractB.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					ddlResalePractB.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					labelB.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
				}
			}
			if ( _viewModel.CategoryPracticeC )
			{
				if ( !_viewModel.IsAdmittedC )
				{
					cbPassedPractC.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					ddlResalePractC.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					labelC.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
				}
				else
				{
					cbPassedPractC.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					ddlResalePractC.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					labelC.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
				}
			}
			if ( _viewModel.CategoryPracticeD )
			{
				if ( !_viewModel.IsAdmittedD )
				{
					cbPassedPractD.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					ddlResalePractD.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					labelD.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
				}
				else
				{
					cbPassedPractD.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					ddlResalePractD.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					labelD.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
				}
			}
			if ( _viewModel.CategoryPracticeE )
			{
				if ( !_viewModel.IsAdmittedE )
				{
					cbPassedPractE.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					ddlResalePractE.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					labelE.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
				}
				else
				{
					cbPassedPractE.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					ddlResalePractE.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					labelE.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
				}
			}
			if ( _viewModel.CategoryPracticeF )
			{
				if ( !_viewModel.IsAdmittedF )
				{
					cbPassedPractF.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					ddlResalePractF.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
					labelF.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
				}
				else
				{
					cbPassedPractF.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					ddlResalePractF.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
					labelF.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
				}
			}

            // TM is the last of the eleven categories; a category without a block here keeps its
            // controls at their previous visibility, however its flags change.
            if (_viewModel.CategoryPracticeTM)
            {
                if (!_viewModel.IsAdmittedTM)
                {
                    cbPassedPractTM.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
                    ddlResalePractTM.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
                    labelTM.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
                }
                else
                {
                    cbPassedPractTM.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
                    ddlResalePractTM.Visibility = XtraLayout.Utils.LayoutVisibility.Always;
                    labelTM.Visibility = XtraLayout.Utils.LayoutVisibility.Never;
                }
            }
		}

	}
}
