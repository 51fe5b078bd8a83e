/*
 * View model for the examinee-exam list form. It holds the current exam, loads grid rows through
 * the base data view model, and builds a toolbar whose content depends on the form's execute mode
 * and on Current.RegionCode. The constructor first creates the group commands and the
 * check-message texts. It then stores the exam, refreshes the collection and records the execute
 * type, and last calls CreateToolBar, which reads that execute type. Most leaf commands are lazily
 * created properties that cache their instance, so every toolbar rebuild reuses the same command
 * objects; the colour entries are built anew on each read.
 */
using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.BLL.Exam;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.DAL.Common;
using AppCommon = IS.DaldeNia.Platform.DAL.Common.Current;
using System.Windows;
using System.Drawing;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    /// <summary>
    /// Модель реализации данных для формы IS.DaldeNia.UI.Exam.Views.IExamineeExamDataView
    /// </summary>
    public partial class ExamineeExamDataViewModel : AbstractDataViewModel<ExamineeExamView, ExamineeExam, ExamineeExamViewDAO, IExamineeExamDataView>
    {
        /// <summary>
        /// Public exam the form works with. It is assigned by the constructor and later replaced by
        /// SetCurrentExam.
        /// </summary>
        public Core.Data.Exam CurrentExam;

        /// <summary>
        /// Backing fields for the lazily built commands below. Each stays null until its property
        /// is first read, and from then on that same instance is returned on every read.
        /// </summary>
        private MyParentCommand _checkProtocolCommand;
        private MyParentCommand _checkProtocolCommandWithSMEV;
        private MyParentCommand _checkAllProtocolCommand;
        private MyParentCommand _checkAllProtocolCommandWithSMEV;
        private MyParentCommand _printExamineeExamConsolidated;
        private MyParentCommand _printExamineeExamAI;
        private MyParentCommand _printExamineeExamAII;
        private MyParentCommand _printExamineeExamAIII;
        private MyParentCommand _printExamineeExamAIV;
        private MyParentCommand _printExamineeExamEP;
        private MyParentCommand _printExamineeExamBEM;
        private MyParentCommand _printExamineeExamBBE;
        private MyParentCommand _printExamineeExamCEM;
        private MyParentCommand _printExamineeExamCBE;
        private MyParentCommand _printExamineeExamDEM;
        private MyParentCommand _printExamineeExamDBE;
        private MyParentCommand _printExamineeExamEEM;
        private MyParentCommand _printLoginsCommand;
        private MyParentCommand _printExamCommand;
        private MyParentCommand _printEmptyPracticeTemplate;
        private MyParentCommand _printExamCommandV2;
        private MyParentCommand _printExamineeExamCommand;

        private MyParentCommand _createEPGUCommand;
        private MyParentCommand _createOperationCommand;
        private MyParentCommand _createChargeCommand;
        private MyParentCommand _updateInOperationAndPguCommand;
        private MyParentCommand _createGroupOperationCommand;
        private MyParentCommand _createOperationTempCommand;
        private MyCommand _showHistoryCommand;

        /// <summary>
        /// Конструктор модели данных для формы IS.DaldeNia.UI.Exam.Views.IExamineeExamDataView
        /// </summary>
        /// <param name="view">Представление</param>
        /// <param name="currentExam">Текущий экзамен</param>
        /// <param name="executeType">Режим отображения представления</param>
        /// <param name="properties">Свойства окна</param>
        public ExamineeExamDataViewModel(IExamineeExamDataView view, Core.Data.Exam currentExam, DataFormExecuteType executeType, object[] properties)
            : base(executeType, view)
        {
            // The group commands must exist before CreateToolBar runs, because it clears and
            // refills their Commands lists. The colour group uses the same 32-pixel palette image
            // for both its large and small glyph.
            ColorGroupCommand = new MyGroupCommand {Caption = "", LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/palette_32.png"), SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons32/palette_32.png")};
            // The check group is given only a large glyph, with no small one.
            CheckGroupCommand = new MyGroupCommand { Caption = "", LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/data_view.png") };
            // Nested submenu: CreateToolBar adds it as the last entry of the print group, so the
            // per-category sheet commands sit one level deeper than the two exam print commands.
            PrintExamListGroup = new MyGroupInMenuCommand
                                     {
                                         Caption = "Печать экзаменационного листа",
                                         IsEnabled = true
                                     };
            AddGroupCommand = new MyGroupCommand {Caption = "", LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/add2_32.png"), SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/add2_16.png")};
            PrintGroupCommand = new MyGroupCommand { Caption = "", LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/printer_32.png"), SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/printer_16.png") };
            // Header listing the checks performed: category in the licence database, deprivation
            // by administrative practice and deprivation by traffic police materials. Every line,
            // the last included, ends with Environment.NewLine. The SMEV variant below is the same
            // text with one more line for the check through the SMEV MVD service.
            StartMessage = "Проведена проверка:" + Environment.NewLine + "- на наличие категории по базе удостоверений" + Environment.NewLine + "- на лишение по адм. практике" + Environment.NewLine + "- на лишение по материалам ГИБДД" + Environment.NewLine;
            StartMessageWithSmev = "Проведена проверка:" + Environment.NewLine + "- на наличие категории по базе удостоверений" + Environment.NewLine + "- на лишение по адм. практике" + Environment.NewLine + "- на лишение по материалам ГИБДД" + Environment.NewLine + "- на лишение через сервис СМЭВ МВД" + Environment.NewLine;
            CreateOperationGroupCommand = new MyGroupCommand {Caption = "", LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/document_gear_32.png"), SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/document_gear_16.png") };

            // The exam is stored before RefreshCollection runs, so the field already holds the
            // passed exam during that refresh.
            CurrentExam = currentExam;
            RefreshCollection();
            // The base constructor also receives executeType, but this field must be set here
            // before CreateToolBar, which branches on it twice.
            _executeType = executeType;
            CreateToolBar();
        }

        /// <summary>
        /// Group containers created in the constructor. They keep their identity across toolbar
        /// rebuilds; only their Commands lists are cleared and refilled.
        /// </summary>
        private MyGroupCommand ColorGroupCommand;
        private MyGroupCommand CheckGroupCommand;
        private MyGroupInMenuCommand PrintExamListGroup;
        private MyGroupCommand AddGroupCommand;
        private MyGroupCommand PrintGroupCommand;
        /// <summary>
        /// Check-result headers, built once in the constructor and not changed afterwards.
        /// </summary>
        private string StartMessage;
        private string StartMessageWithSmev;
        private MyGroupCommand CreateOperationGroupCommand;

        /// <summary>
        /// Задать текущий номер экзамена
        /// </summary>
        /// <param name="exam"></param>
        public void SetCurrentExam(Core.Data.Exam exam)
        {
            // Only replaces the field. It neither calls RefreshCollection nor rebuilds the
            // toolbar, so rows loaded for the previous exam stay until the collection is
            // refreshed.
            CurrentExam = exam;
        }

        /// <summary>
        /// Rebuilds the single toolbar from scratch: Bars is emptied, one BarModel is added and
        /// then filled in order. Example: in FullEditData with region code 50 the bar gets the add
        /// dropdown, edit, delete, history, refresh, show, print, check, operation and colour
        /// groups. Outside FullEditData with region code 71 it gets only history, refresh, show and
        /// colour.
        /// </summary>
        protected override void CreateToolBar()
        {
            // Clearing Bars here, and each group's Commands before refilling it, keeps repeated
            // calls from stacking duplicate bars or menu entries.
            Bars.Clear();
            var barModel = new BarModel();
            Bars.Add(barModel);
            // Add, edit and delete appear only in FullEditData mode. In any other mode the bar
            // starts with the history command.
            if (_executeType == DataFormExecuteType.FullEditData)
            {
                // Region codes 50 and 71 get an add dropdown holding AddCommand2 and
                // AddFromEPGUCommand. Every other region gets the single AddCommand.
                if (Current.RegionCode == 50 || Current.RegionCode == 71)
                {
                    barModel.Commands.Add(AddGroupCommand);
                    AddGroupCommand.Commands.Clear();
                    AddGroupCommand.Commands.Add(AddCommand2);
                    AddGroupCommand.Commands.Add(AddFromEPGUCommand);
                }
                else
                    barModel.Commands.Add(AddCommand);
                barModel.Commands.Add(EditCommand);
                barModel.Commands.Add(DeleteCommand);
            }
            // History, refresh and show are added in every mode and region.
            barModel.Commands.Add(ShowHistoryCommand);
            barModel.Commands.Add(RefreshCommand);
            barModel.Commands.Add(ShowCommand);
            // For region code 71 the whole print group is left out, including the exam-sheet
            // submenu.
            if (Current.RegionCode != 71)
            {
                PrintGroupCommand.Commands.Clear();
                barModel.Commands.Add(PrintGroupCommand);
                PrintGroupCommand.Commands.Clear();
                // Print group order: PrintExamCommand, then PrintExamCommandV2, then the
                // exam-sheet submenu, which is appended at the end of this block.
                PrintGroupCommand.Commands.Add(PrintExamCommand);
                PrintGroupCommand.Commands.Add(PrintExamCommandV2);
                PrintExamListGroup.Commands.Clear();
                // Sheet order: consolidated sheet, AI to AIV, the «Эл.пр.» entry, then for B, C,
                // D, E and F the БЭ command before the ЭМ one, then TM, PDD and the empty practice
                // template. B, C and D are added БЭ first, the reverse of the order their backing
                // fields are declared in.
                PrintExamListGroup.Commands.Add(PrintExamineeExamConsolidated);
                PrintExamListGroup.Commands.Add(PrintExamineeExamAI);
                PrintExamListGroup.Commands.Add(PrintExamineeExamAII);
                PrintExamListGroup.Commands.Add(PrintExamineeExamAIII);
                PrintExamListGroup.Commands.Add(PrintExamineeExamAIV);
                PrintExamListGroup.Commands.Add(PrintExamineeExamEP);
                PrintExamListGroup.Commands.Add(PrintExamineeExamBBE);
                PrintExamListGroup.Commands.Add(PrintExamineeExamBEM);
                PrintExamListGroup.Commands.Add(PrintExamineeExamCBE);
                PrintExamListGroup.Commands.Add(PrintExamineeExamCEM);
                PrintExamListGroup.Commands.Add(PrintExamineeExamDBE);
                PrintExamListGroup.Commands.Add(PrintExamineeExamDEM);
                PrintExamListGroup.Commands.Add(PrintExamineeExamEBE);
                PrintExamListGroup.Commands.Add(PrintExamineeExamEEM);
                PrintExamListGroup.Commands.Add(PrintExamineeExamFBE);
                PrintExamListGroup.Commands.Add(PrintExamineeExamFEM);
                PrintExamListGroup.Commands.Add(PrintExamineeExamTM);
                PrintExamListGroup.Commands.Add(PrintExamineeExamPDD);
                PrintExamListGroup.Commands.Add(PrintEmptyPracticeTemplate);
                PrintGroupCommand.Commands.Add(PrintExamListGroup);
            }
            // The check and operation-creation groups are offered only in FullEditData mode.
            if (_executeType == DataFormExecuteType.FullEditData)
            {
                CheckGroupCommand.Commands.Clear();
                barModel.Commands.Add(CheckGroupCommand);
                // Four checks: the selected examinee, then the whole protocol, each once plain and
                // once with a SMEV request.
                CheckGroupCommand.Commands.Add(CheckProtocolCommand);
                CheckGroupCommand.Commands.Add(CheckProtocolCommandWithSMEV);
                CheckGroupCommand.Commands.Add(CheckAllProtocolCommand);
                CheckGroupCommand.Commands.Add(CheckAllProtocolCommandWithSMEV);
                CreateOperationGroupCommand.Commands.Clear();
                barModel.Commands.Add(CreateOperationGroupCommand);
                CreateOperationGroupCommand.Commands.Clear();
                // For region code 50 the group holds CreateOperationCommand,
                // CreateGroupOperationCommand, CreateChargeCommand and
                // UpdateInOperationAndPguCommand. Any other region gets CreateEPGUCommand,
                // CreateOperationCommand, CreateOperationTempCommand, CreateChargeCommand and
                // UpdateInOperationAndPguCommand.
                if (Current.RegionCode != 50)
                {
                    CreateOperationGroupCommand.Commands.Add(CreateEPGUCommand);
                }
                CreateOperationGroupCommand.Commands.Add(CreateOperationCommand);
                if (Current.RegionCode != 50)
                {
                    CreateOperationGroupCommand.Commands.Add(CreateOperationTempCommand);
                }
                if (Current.RegionCode == 50)
                    CreateOperationGroupCommand.Commands.Add(CreateGroupOperationCommand);
                CreateOperationGroupCommand.Commands.Add(CreateChargeCommand);
                CreateOperationGroupCommand.Commands.Add(UpdateInOperationAndPguCommand);
            }

            // The colour group is added last, in every mode and region. It holds the yellow entry
            // first and the white entry second.
            barModel.Commands.Add(ColorGroupCommand);
            ColorGroupCommand.Commands.Clear();
            ColorGroupCommand.Commands.Add(YellowCommand);
            ColorGroupCommand.Commands.Add(WhiteCommand);
        }
        #region Представление элементов
        /// <summary>
        /// Unlike the cached commands, this getter returns a new instance on each read. The
        /// instance has a null action and pairs Color.Yellow with the caption for rows coming from
        /// an educational institution.
        /// </summary>
        private MyParentCommand YellowCommand
        {
            get
            {
                return new MyParentCommand(MyParentCommandType.Ok, (Action)null, Color.Yellow) { Caption = "- Из учебного заведения" };
            }
        }

        /// <summary>
        /// White counterpart of the yellow entry, captioned for rows created in the inspection. It
        /// is also rebuilt on every read and has no action.
        /// </summary>
        private MyParentCommand WhiteCommand
        {
            get
            {
                return new MyParentCommand(MyParentCommandType.Ok, (Action)null, Color.White) { Caption = "- Созданные в инспекции" };
            }
        }

        /// <summary>
        /// Built on first read through the null-coalescing assignment and then cached.
        /// CheckProtocol is bound as its action, and it uses MyParentCommandType.Print like the
        /// print commands.
        /// </summary>
        private MyParentCommand CheckProtocolCommand
        {
            get
            {
                return _checkProtocolCommand ?? (_checkProtocolCommand = new MyParentCommand(MyParentCommandType.Print, CheckProtocol, true)
                {
                    Caption = "Проверка данных выбранного экзаменуемого"
                });
            }
        }
        /// <summary>
        /// SMEV-request variant of the single-examinee check, bound to CheckProtocolWithSMEV and
        /// cached the same way.
        /// </summary>
        private MyParentCommand CheckProtocolCommandWithSMEV
        {
            get
            {
                return _checkProtocolCommandWithSMEV ?? (_checkProtocolCommandWithSMEV = new MyParentCommand(MyParentCommandType.Print, CheckProtocolWithSMEV, true)
                {
                    Caption = "Проверка данных выбранного экзаменуемого c запросом из СМЭВ"
                });
            }
        }
        /// <summary>
        /// Whole-protocol check bound to CheckAllProtocol. It is the third entry in the check
        /// group.
        /// </summary>
        private MyParentCommand CheckAllProtocolCommand
        {
            get
            {
                return _checkAllProtocolCommand ?? (_checkAllProtocolCommand = new MyParentCommand(MyParentCommandType.Print, CheckAllProtocol, true)
                {
                    Caption = "Проверка всех данных протокола"
                });
            }
        }
        /// <summary>
        /// Whole-protocol check with a SMEV request, bound to CheckAllProtocolWithSMEV. It is the
        /// last entry in the check group.
        /// </summary>
        private MyParentCommand CheckAllProtocolCommandWithSMEV
        {
            get
            {
                return _checkAllProtocolCommandWithSMEV ?? (_checkAllProtocolCommandWithSMEV = new MyParentCommand(MyParentCommandType.Print, CheckAllProtocolWithSMEV, true)
                {
                    Caption = "Проверка всех данных протокола c запросом из СМЭВ"
                });
            }
        }

        /// <summary>
        /// Consolidated sheet, the first entry of the exam-sheet submenu, bound to
        /// PrintExamineeExamReportConsolidated.
        /// </summary>
        private MyParentCommand PrintExamineeExamConsolidated
        {
            get
            {
                return _printExamineeExamConsolidated ?? (_printExamineeExamConsolidated = new MyParentCommand(MyParentCommandType.Print, PrintExamineeExamReportConsolidated, true)
                {
                    Caption = "Сводный лист"
                });
            }
        }
        /// <summary>
        /// The per-category sheet commands from here on share one pattern: a single cached instance
        /// bound to the print method with the matching suffix, with the category label as its
        /// caption.
        /// </summary>
        private MyParentCommand PrintExamineeExamAI
        {
            get
            {
                return _printExamineeExamAI ?? (_printExamineeExamAI = new MyParentCommand(MyParentCommandType.Print, PrintAI, true)
                {
                    Caption = "AI"
                });
            }
        }

        /// <summary>
        /// Bound to PrintAII and cached in _printExamineeExamAII.
        /// </summary>
        private MyParentCommand PrintExamineeExamAII
        {
            get
            {
                return _printExamineeExamAII ?? (_printExamineeExamAII = new MyParentCommand(MyParentCommandType.Print, PrintAII, true)
                {
                    Caption = "AII"
                });
            }
        }

        /// <summary>
        /// Bound to PrintAIII and cached in _printExamineeExamAIII.
        /// </summary>
        private MyParentCommand PrintExamineeExamAIII
        {
            get
            {
                return _printExamineeExamAIII ?? (_printExamineeExamAIII = new MyParentCommand(MyParentCommandType.Print, PrintAIII, true)
                {
                    Caption = "AIII"
                });
            }
        }

        /// <summary>
        /// Bound to PrintAIV. It is the last of the A-group entries in the submenu.
        /// </summary>
        private MyParentCommand PrintExamineeExamAIV
        {
            get
            {
                return _printExamineeExamAIV ?? (_printExamineeExamAIV = new MyParentCommand(MyParentCommandType.Print, PrintAIV, true)
                {
                    Caption = "AIV"
                });
            }
        }

        /// <summary>
        /// Bound to PrintEP with the caption «Эл.пр.». It follows AIV in the submenu.
        /// </summary>
        private MyParentCommand PrintExamineeExamEP
        {
            get
            {
                return _printExamineeExamEP ?? (_printExamineeExamEP = new MyParentCommand(MyParentCommandType.Print, PrintEP, true)
                {
                    Caption = "Эл.пр."
                });
            }
        }

        /// <summary>
        /// Bound to PrintBEM. In the submenu it comes after the B(БЭ) entry even though it is
        /// declared first here.
        /// </summary>
        private MyParentCommand PrintExamineeExamBEM
        {
            get
            {
                return _printExamineeExamBEM ?? (_printExamineeExamBEM = new MyParentCommand(MyParentCommandType.Print, PrintBEM, true)
                {
                    Caption = "B(ЭМ)"
                });
            }
        }

        /// <summary>
        /// Bound to PrintBBE. It is the first B-category entry in the submenu.
        /// </summary>
        private MyParentCommand PrintExamineeExamBBE
        {
            get
            {
                return _printExamineeExamBBE ?? (_printExamineeExamBBE = new MyParentCommand(MyParentCommandType.Print, PrintBBE, true)
                {
                    Caption = "B(БЭ)"
                });
            }
        }

        /// <summary>
        /// Bound to PrintCEM. It is placed after C(БЭ) in the submenu.
        /// </summary>
        private MyParentCommand PrintExamineeExamCEM
        {
            get
            {
                return _printExamineeExamCEM ?? (_printExamineeExamCEM = new MyParentCommand(MyParentCommandType.Print, PrintCEM, true)
                {
                    Caption = "C(ЭМ)"
                });
            }
        }
        /// <summary>
        /// Bound to PrintCBE. It is the first C-category entry in the submenu.
        /// </summary>
        private MyParentCommand PrintExamineeExamCBE
        {
            get
            {
                return _printExamineeExamCBE ?? (_printExamineeExamCBE = new MyParentCommand(MyParentCommandType.Print, PrintCBE, true)
                {
                    Caption = "C(БЭ)"
                });
            }
        }

        /// <summary>
        /// Bound to PrintDEM. It is placed after D(БЭ) in the submenu.
        /// </summary>
        private MyParentCommand PrintExamineeExamDEM
        {
            get
            {
                return _printExamineeExamDEM ?? (_printExamineeExamDEM = new MyParentCommand(MyParentCommandType.Print, PrintDEM, true)
                {
                    Caption = "D(ЭМ)"
                });
            }
        }
        /// <summary>
        /// Bound to PrintDBE. It is the first D-category entry in the submenu.
        /// </summary>
        private MyParentCommand PrintExamineeExamDBE
        {
            get
            {
                return _printExamineeExamDBE ?? (_printExamineeExamDBE = new MyParentCommand(MyParentCommandType.Print, PrintDBE, true)
                {
                    Caption = "D(БЭ)"
                });
            }
        }
        /// <summary>
        /// Bound to PrintEEM and cached in _printExamineeExamEEM. In the submenu it follows the
        /// E(БЭ) entry added by CreateToolBar.
        /// </summary>
        private MyParentCommand PrintExamineeExamEEM
        {
            get
            {
                return _printExamineeExamEEM ?? (_printExamineeExamEEM = new MyParentCommand(MyParentCommandType.Print, PrintEEM, true)
                {
                    Caption = "E(ЭМ)"
                });
            }
        }
        #endregion
    }
}
