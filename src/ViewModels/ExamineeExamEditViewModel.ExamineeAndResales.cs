/*
 * Holds the examinee-selection and per-exam-part status properties of the exam-protocol edit view
 * model. Setting ExamineeView validates the pick, stores its ids, derives a "Первично"/"Повторно"
 * value for every exam part from the examinee's last-exam summary text, and can show one combined
 * warning for the parts currently ticked. Region codes 50 and 71 change behaviour in several
 * places: the examinee must share the protocol's ExamClient_Id, and the institution-origin flags
 * are forced to fixed values. The Resale and Passed properties are plain backing-field storage
 * that raise PropertyChanged so bound controls refresh.
 */
using System;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
	public partial class ExamineeExamEditViewModel : AbstractEditViewModel<ExamineeExamView, ExamineeExamViewDAO, IExamineeExamEditView>
	{
		/// <summary>
		/// Reads are not cached here: each get queries the DAO again from the stored ids.
		/// </summary>
		public ExamineeView ExamineeView
		{
			get
			{
				// The local id is tried first; when it is absent or finds no row, the lookup falls
				// back to the institution id. For example, _examineeId null and
				// _institutionexamineeId 7 gives GetByInstitutionId(7, _institutionGuid).
				var result = _examineeId.HasValue
					? GetDAO<ExamineeViewDAO>().GetById(_examineeId.Value)
					: null;
				// If both ids are null the getter returns null, which the view sees as no examinee
				// chosen.
				if(result == null && _institutionexamineeId.HasValue)
				{
					result = GetDAO<ExamineeViewDAO>().GetByInstitutionId(_institutionexamineeId.Value, _institutionGuid);
				}
				return result;
			}
			set
			{
				// Stays true in every region but 50 and 71, so the ownership check below only runs
				// there.
				bool allow = true;
				// Проверить, создан ли экзаменуемый там же, где и протокол
				if (Current.RegionCode == 50 || Current.RegionCode == 71)
				{
					using (var unitOfWork = new UnitOfWork(false))
					{
						var dao = new ExamDAO(unitOfWork);
						// _currentExam must be loaded before an examinee is picked in these
						// regions, since its ExamClient_Id is read whenever value is not null.
						var exam = this._currentExam;
						// Clearing the selection (value null) is never refused by this check.
						if (value != null)
						{
							// The examinee and the protocol must carry the same ExamClient_Id; the
							// message wording names an educational institution for region 50 and
							// an inspection for region 71.
							if (value.ExamClient_Id != exam.ExamClient_Id)
							{
								_view.ShowMessage("Экзаменуемый создан не в " + (Current.RegionCode == 50 ? "том учебном заведении" : "той инспекции") + ", в котором создан протокол", MessageBoxButton.OK, MessageBoxImage.Exclamation);
								// On refusal the ids stay as they were, so the PropertyChanged
								// raised at the end makes the bound control read the previous
								// examinee back.
								allow = false;
							}
						}							
					}
				}

				if (allow)
				{
					// the examinee card is read again for the examinee now picked
					_examinee = null;
					// A null value skips all derivation and only clears the ids in the else
					// branch.
					if (value != null)
					{
						// In regions 50 and 71 IsExamineeExamFromInstitution is always false, so
						// the refusal message in the else branch can only appear elsewhere.
						if (!IsExamineeExamFromInstitution)
						{
							// Both ids receive the same value; the getter reads _examineeId, while
							// _examineeIdForInsert is kept separately for later use by the rest of
							// the class.
							_examineeId = value.Id;
							_examineeIdForInsert = value.Id;
							// When LastExamSostString is null it is treated as an empty summary,
							// so every Resale value becomes "Первично" for this examinee.
							string lastExamSost = value.LastExamSostString ?? string.Empty;
							if (lastExamSost != null)
							{
								// The raw summary is exposed unchanged for display; the checks
								// below only search it for fixed substrings.
								ExamineeLastExamSostString = lastExamSost;

								// Each part is "Повторно" when its "<label> - не сдан" text occurs
								// anywhere in the summary, otherwise "Первично". The space before
								// the dash keeps "AI - не сдан" from matching inside "AII - не
								// сдан" or "AI(Пр) - не сдан".
								if (lastExamSost.IndexOf("AI - не сдан") != -1)
								{
									ResaleBEAI = "Повторно";
								}
								else
								{
									ResaleBEAI = "Первично";
								}
								if (lastExamSost.IndexOf("AII - не сдан") != -1)
								{
									ResaleBEAII = "Повторно";
								}
								else
								{
									ResaleBEAII = "Первично";
								}
								if (lastExamSost.IndexOf("AIII - не сдан") != -1)
								{
									ResaleBEAIII = "Повторно";
								}
								else
								{
									ResaleBEAIII = "Первично";
								}
								if (lastExamSost.IndexOf("AIV - не сдан") != -1)
								{
									ResaleBEAIV = "Повторно";
								}
								else
								{
									ResaleBEAIV = "Первично";
								}
								if (lastExamSost.IndexOf("Эл.пр. - не сдан") != -1)
								{
									ResaleBEEP = "Повторно";
								}
								else
								{
									ResaleBEEP = "Первично";
								}
								// Theory parts of categories B–F come in two variants, "(БЭ)"
								// feeding the ResaleBE properties and "(ЭМ)" feeding the ResaleEM
								// properties; F(ЭМ) is handled further down, after ПДД.
								if (lastExamSost.IndexOf("B(БЭ) - не сдан") != -1)
								{
									ResaleBEB = "Повторно";
								}
								else
								{
									ResaleBEB = "Первично";
								}
								if (lastExamSost.IndexOf("B(ЭМ) - не сдан") != -1)
								{
									ResaleEMB = "Повторно";
								}
								else
								{
									ResaleEMB = "Первично";
								}
								if (lastExamSost.IndexOf("C(БЭ) - не сдан") != -1)
								{
									ResaleBEC = "Повторно";
								}
								else
								{
									ResaleBEC = "Первично";
								}
								if (lastExamSost.IndexOf("C(ЭМ) - не сдан") != -1)
								{
									ResaleEMC = "Повторно";
								}
								else
								{
									ResaleEMC = "Первично";
								}
								if (lastExamSost.IndexOf("D(БЭ) - не сдан") != -1)
								{
									ResaleBED = "Повторно";
								}
								else
								{
									ResaleBED = "Первично";
								}
								if (lastExamSost.IndexOf("D(ЭМ) - не сдан") != -1)
								{
									ResaleEMD = "Повторно";
								}
								else
								{
									ResaleEMD = "Первично";
								}
								if (lastExamSost.IndexOf("E(БЭ) - не сдан") != -1)
								{
									ResaleBEE = "Повторно";
								}
								else
								{
									ResaleBEE = "Первично";
								}
								if (lastExamSost.IndexOf("E(ЭМ) - не сдан") != -1)
								{
									ResaleEME = "Повторно";
								}
								else
								{
									ResaleEME = "Первично";
								}
								if (lastExamSost.IndexOf("F(БЭ) - не сдан") != -1)
								{
									ResaleBEF = "Повторно";
								}
								else
								{
									ResaleBEF = "Первично";
								}
								if (lastExamSost.IndexOf("ТМ - не сдан") != -1)
								{
									ResaleBETM = "Повторно";
								}
								else
								{
									ResaleBETM = "Первично";
								}
								if (lastExamSost.IndexOf("ПДД - не сдан") != -1)
								{
									ResalePDD = "Повторно";
								}
								else
								{
									ResalePDD = "Первично";
								}
								if (lastExamSost.IndexOf("F(ЭМ) - не сдан") != -1)
								{
									ResaleEMF = "Повторно";
								}
								else
								{
									ResaleEMF = "Первично";
								}
								// Practical parts use the "(Пр)" suffix and feed the ResalePract
								// properties, one per label.
								if (lastExamSost.IndexOf("AI(Пр) - не сдан") != -1)
								{
									ResalePractAI = "Повторно";
								}
								else
								{
									ResalePractAI = "Первично";
								}
								if (lastExamSost.IndexOf("AII(Пр) - не сдан") != -1)
								{
									ResalePractAII = "Повторно";
								}
								else
								{
									ResalePractAII = "Первично";
								}
								if (lastExamSost.IndexOf("AIII(Пр) - не сдан") != -1)
								{
									ResalePractAIII = "Повторно";
								}
								else
								{
									ResalePractAIII = "Первично";
								}
								if (lastExamSost.IndexOf("AIV(Пр) - не сдан") != -1)
								{
									ResalePractAIV = "Повторно";
								}
								else
								{
									ResalePractAIV = "Первично";
								}
								if (lastExamSost.IndexOf("Эл.пр.(Пр) - не сдан") != -1)
								{
									ResalePractEP = "Повторно";
								}
								else
								{
									ResalePractEP = "Первично";
								}
								if (lastExamSost.IndexOf("B(Пр) - не сдан") != -1)
								{
									ResalePractB = "Повторно";
								}
								else
								{
									ResalePractB = "Первично";
								}
								if (lastExamSost.IndexOf("C(Пр) - не сдан") != -1)
								{
									ResalePractC = "Повторно";
								}
								else
								{
									ResalePractC = "Первично";
								}
								if (lastExamSost.IndexOf("D(Пр) - не сдан") != -1)
								{
									ResalePractD = "Повторно";
								}
								else
								{
									ResalePractD = "Первично";
								}
								if (lastExamSost.IndexOf("E(Пр) - не сдан") != -1)
								{
									ResalePractE = "Повторно";
								}
								else
								{
									ResalePractE = "Первично";
								}
								if (lastExamSost.IndexOf("F(Пр) - не сдан") != -1)
								{
									ResalePractF = "Повторно";
								}
								else
								{
									ResalePractF = "Первично";
								}
								if (lastExamSost.IndexOf("ТМ(Пр) - не сдан") != -1)
								{
									ResalePractTM = "Повторно";
								}
								else
								{
									ResalePractTM = "Первично";
								}
							}

							// Warnings are only gathered when _showWarningMessages is set, and
							// only after the Resale values above are updated.
							if (_showWarningMessages)
							{
								// Messages for all ticked categories are concatenated so the user
								// sees one box instead of one per category.
								string warningMessages = "";
								if (CategoryAI)
								{
									// The labels passed to GetWarningMessage differ from the
									// summary labels above, e.g. "B (Безопасная эксплуатация)"
									// here against "B(БЭ)" in the summary search.
									warningMessages += GetWarningMessage("AI");
								}

								if (CategoryAII)
								{
									warningMessages += GetWarningMessage("AII");
								}

								if (CategoryAIII)
								{
									warningMessages += GetWarningMessage("AIII");
								}

								if (CategoryAIV)
								{
									warningMessages += GetWarningMessage("AIV");
								}

								if (CategoryB)
								{
									warningMessages += GetWarningMessage("B (Безопасная эксплуатация)");
								}

								if (CategoryB2)
								{
									warningMessages += GetWarningMessage("B (Эксплуатация машин)");
								}

								if (CategoryC)
								{
									warningMessages += GetWarningMessage("C (Безопасная эксплуатация)");
								}

								if (CategoryC2)
								{
									warningMessages += GetWarningMessage("C (Эксплуатация машин)");
								}

								if (CategoryD)
								{
									warningMessages += GetWarningMessage("D (Безопасная эксплуатация)");
								}

								if (CategoryD2)
								{
									warningMessages += GetWarningMessage("D (Эксплуатация машин)");
								}

								if (CategoryE)
								{
									warningMessages += GetWarningMessage("E (Безопасная эксплуатация)");
								}

								if (CategoryE2)
								{
									warningMessages += GetWarningMessage("E (Эксплуатация машин)");
								}

								if (CategoryF)
								{
									warningMessages += GetWarningMessage("F (Безопасная эксплуатация)");
								}

								if (CategoryF2)
								{
									warningMessages += GetWarningMessage("F (Эксплуатация машин)");
								}

								if (CategoryEP)
								{
									warningMessages += GetWarningMessage("Эл.пр.");
								}

								if (CategoryTM)
								{
									warningMessages += GetWarningMessage("ТМ");
								}

								if (CategoryPDD)
								{
									warningMessages += GetWarningMessage("ПДД");
								}

								// Practical categories are checked in the order AI, AII, AIII,
								// AIV, B, C, D, E, F, then Эл.пр. and ТМ, which fixes the order of
								// their messages in the combined text.
								if (CategoryPracticeAI)
								{
									warningMessages += GetWarningMessage("AI(Пр)");
								}
								
								if (CategoryPracticeAII)
								{
									warningMessages += GetWarningMessage("AII(Пр)");
								}

								if (CategoryPracticeAIII)
								{
									warningMessages += GetWarningMessage("AIII(Пр)");
								}

								if (CategoryPracticeAIV)
								{
									warningMessages += GetWarningMessage("AIV(Пр)");
								}

								if (CategoryPracticeB)
								{
									warningMessages += GetWarningMessage("B(Пр)");
								}

								if (CategoryPracticeC)
								{
									warningMessages += GetWarningMessage("C(Пр)");
								}

								if (CategoryPracticeD)
								{
									warningMessages += GetWarningMessage("D(Пр)");
								}

								if (CategoryPracticeE)
								{
									warningMessages += GetWarningMessage("E(Пр)");
								}

								if (CategoryPracticeF)
								{
									warningMessages += GetWarningMessage("F(Пр)");
								}

								if (CategoryPracticeEP)
								{
									warningMessages += GetWarningMessage("Эл.пр.(Пр)");
								}

								if (CategoryPracticeTM)
								{
									warningMessages += GetWarningMessage("ТМ(Пр)");
								}

								// When no ticked category yields a message, or none is ticked, no
								// box is shown.
								if (!string.IsNullOrEmpty(warningMessages))
								{
									_view.ShowMessage(warningMessages, MessageBoxButton.OK, MessageBoxImage.Exclamation);
								}
							}
						}
						else
						{
							// An examinee record that came from an institution keeps its examinee;
							// only this message is shown and the ids are left unchanged.
							_view.ShowMessage("Нельзя изменять экзаменуемого в записи, пришедший из учебного заведения.", MessageBoxButton.OK, MessageBoxImage.Exclamation);
						}
					}
					else
					{
						// Clearing resets both ids but leaves the Resale values and
						// ExamineeLastExamSostString from the previous examinee as they were.
						_examineeId = null;
						_examineeIdForInsert = null;
					}
				}
				// Raised in every path, including refusals, so the view always re-reads the
				// getter.
				OnPropertyChanged(() => ExamineeView);
			}
		}

		/// <summary>
		/// In regions 50 and 71 the getter always reports false, even after a true value was
		/// stored; the setter still records and announces the value.
		/// </summary>
		public bool IsFromInstitution
		{
			get
			{
				if (Current.RegionCode == 50 || Current.RegionCode == 71)
				{
					return false;
				}
				else
				{
					return _IsFromInstitution;
				}
			}
			set
			{
				_IsFromInstitution = value;
				OnPropertyChanged(() => IsFromInstitution);
			}
		}

		/// <summary>
		/// Has no setter here; regions 50 and 71 always allow editing, other regions use the stored
		/// flag.
		/// </summary>
		public bool AllowEditAllExamineeExams
		{
			get
			{
				if (Current.RegionCode == 50 || Current.RegionCode == 71)
				{
					return true;
				}
				else
				{
					return _AllowEditAllExamineeExams;
				}
			}
		}

		/// <summary>
		/// Region 50 and 71 always give true; elsewhere it is the inverse of the stored
		/// examinee-exam origin flag, not of _IsFromInstitution.
		/// </summary>
		public bool IsNotFromInstitution
		{
			get
			{
				if (Current.RegionCode == 50 || Current.RegionCode == 71)
				{
					return true;
				}
				else
				{
					return !_IsExamineeExamFromInstitution;
				}
			}
		}

		/// <summary>
		/// Reads the field without the region override, so in regions 50 and 71 it can be false
		/// while IsExamineeExamFromInstitution also returns false.
		/// </summary>
		public bool IsNotExamineeExamFromInstitution
		{
			get
			{
				return !_IsExamineeExamFromInstitution;
			}
		}

		/// <summary>
		/// The ExamineeView setter uses this getter to decide whether the examinee may be changed;
		/// in regions 50 and 71 it is fixed at false.
		/// </summary>
		public bool IsExamineeExamFromInstitution
		{
			get
			{
				if (Current.RegionCode == 50 || Current.RegionCode == 71)
				{
					return false;
				}
				else
				{
					return _IsExamineeExamFromInstitution;
				}
			}
			set
			{
				_IsExamineeExamFromInstitution = value;
				OnPropertyChanged(() => IsExamineeExamFromInstitution);
			}
		}

		/// <summary>
		/// Each Resale property holds "Первично" or "Повторно" when set by the ExamineeView setter,
		/// or null before any examinee is picked; any string is accepted.
		/// </summary>
		public string ResalePDD
		{
			get
			{
				return _resalePDD;
			}
			set
			{
				_resalePDD = value;
				OnPropertyChanged(() => ResalePDD);
			}
		}

		/// <summary>
		/// Set from "AI - не сдан" in the summary; the ResaleBE properties cover the theory parts.
		/// </summary>
		public string ResaleBEAI
		{
			get
			{
				return _resaleBEAI;
			}
			set
			{
				_resaleBEAI = value;
				OnPropertyChanged(() => ResaleBEAI);
			}
		}
		/// <summary>
		/// Set from "AI(Пр) - не сдан"; the ResalePract properties cover the practical parts.
		/// </summary>
		public string ResalePractAI
		{
			get
			{
				return _resalePractAI;
			}
			set
			{
				_resalePractAI = value;
				OnPropertyChanged(() => ResalePractAI);
			}
		}

		public string ResaleBEAII
		{
			get
			{
				return _resaleBEAII;
			}
			set
			{
				_resaleBEAII = value;
				OnPropertyChanged(() => ResaleBEAII);
			}
		}
		public string ResalePractAII
		{
			get
			{
				return _resalePractAII;
			}
			set
			{
				_resalePractAII = value;
				OnPropertyChanged(() => ResalePractAII);
			}
		}

		public string ResaleBEAIII
		{
			get
			{
				return _resaleBEAIII;
			}
			set
			{
				_resaleBEAIII = value;
				OnPropertyChanged(() => ResaleBEAIII);
			}
		}
		public string ResalePractAIII
		{
			get
			{
				return _resalePractAIII;
			}
			set
			{
				_resalePractAIII = value;
				OnPropertyChanged(() => ResalePractAIII);
			}
		}

		public string ResaleBEAIV
		{
			get
			{
				return _resaleBEAIV;
			}
			set
			{
				_resaleBEAIV = value;
				OnPropertyChanged(() => ResaleBEAIV);
			}
		}
		public string ResalePractAIV
		{
			get
			{
				return _resalePractAIV;
			}
			set
			{
				_resalePractAIV = value;
				OnPropertyChanged(() => ResalePractAIV);
			}
		}

		public string ResaleBEEP
		{
			get
			{
				return _resaleBEEP;
			}
			set
			{
				_resaleBEEP = value;
				OnPropertyChanged(() => ResaleBEEP);
			}
		}
		public string ResalePractEP
		{
			get
			{
				return _resalePractEP;
			}
			set
			{
				_resalePractEP = value;
				OnPropertyChanged(() => ResalePractEP);
			}
		}

		public string ResaleBEB
		{
			get
			{
				return _resaleBEB;
			}
			set
			{
				_resaleBEB = value;
				OnPropertyChanged(() => ResaleBEB);
			}
		}
		/// <summary>
		/// Set from "B(ЭМ) - не сдан"; ResaleEMB, EMC, EMD, EME and EMF hold the second theory
		/// variant of categories B to F.
		/// </summary>
		public string ResaleEMB
		{
			get
			{
				return _resaleEMB;
			}
			set
			{
				_resaleEMB = value;
				OnPropertyChanged(() => ResaleEMB);
			}
		}
		public string ResalePractB
		{
			get
			{
				return _resalePractB;
			}
			set
			{
				_resalePractB = value;
				OnPropertyChanged(() => ResalePractB);
			}
		}

		public string ResaleBEC
		{
			get
			{
				return _resaleBEC;
			}
			set
			{
				_resaleBEC = value;
				OnPropertyChanged(() => ResaleBEC);
			}
		}
		public string ResaleEMC
		{
			get
			{
				return _resaleEMC;
			}
			set
			{
				_resaleEMC = value;
				OnPropertyChanged(() => ResaleEMC);
			}
		}
		public string ResalePractC
		{
			get
			{
				return _resalePractC;
			}
			set
			{
				_resalePractC = value;
				OnPropertyChanged(() => ResalePractC);
			}
		}

		public string ResaleBED
		{
			get
			{
				return _resaleBED;
			}
			set
			{
				_resaleBED = value;
				OnPropertyChanged(() => ResaleBED);
			}
		}
		public string ResaleEMD
		{
			get
			{
				return _resaleEMD;
			}
			set
			{
				_resaleEMD = value;
				OnPropertyChanged(() => ResaleEMD);
			}
		}
		public string ResalePractD
		{
			get
			{
				return _resalePractD;
			}
			set
			{
				_resalePractD = value;
				OnPropertyChanged(() => ResalePractD);
			}
		}

		public string ResaleBEE
		{
			get
			{
				return _resaleBEE;
			}
			set
			{
				_resaleBEE = value;
				OnPropertyChanged(() => ResaleBEE);
			}
		}
		public string ResaleEME
		{
			get
			{
				return _resaleEME;
			}
			set
			{
				_resaleEME = value;
				OnPropertyChanged(() => ResaleEME);
			}
		}
		public string ResalePractE
		{
			get
			{
				return _resalePractE;
			}
			set
			{
				_resalePractE = value;
				OnPropertyChanged(() => ResalePractE);
			}
		}

		public string ResaleBEF
		{
			get
			{
				return _resaleBEF;
			}
			set
			{
				_resaleBEF = value;
				OnPropertyChanged(() => ResaleBEF);
			}
		}
		public string ResaleEMF
		{
			get
			{
				return _resaleEMF;
			}
			set
			{
				_resaleEMF = value;
				OnPropertyChanged(() => ResaleEMF);
			}
		}
		public string ResalePractF
		{
			get
			{
				return _resalePractF;
			}
			set
			{
				_resalePractF = value;
				OnPropertyChanged(() => ResalePractF);
			}
		}

		/// <summary>
		/// Set from "ТМ - не сдан", while ResalePractTM below depends on "ТМ(Пр) - не сдан".
		/// </summary>
		public string ResaleBETM
		{
			get
			{
				return _resaleBETM;
			}
			set
			{
				_resaleBETM = value;
				OnPropertyChanged(() => ResaleBETM);
			}
		}

		public string ResalePractTM
		{
			get
			{
				return _resalePractTM;
			}
			set
			{
				_resalePractTM = value;
				OnPropertyChanged(() => ResalePractTM);
			}
		}

		/// <summary>
		/// The Passed properties mirror the Resale set one for one, but the ExamineeView setter
		/// does not assign them; they only store a value and raise PropertyChanged.
		/// </summary>
		public string PassedPDD
		{
			get
			{
				return _passedPDD;
			}
			set
			{
				_passedPDD = value;
				OnPropertyChanged(() => PassedPDD);
			}
		}

		/// <summary>
		/// Theory part AI; its Resale counterpart is ResaleBEAI.
		/// </summary>
		public string PassedBEAI
		{
			get
			{
				return _passedBEAI;
			}
			set
			{
				_passedBEAI = value;
				OnPropertyChanged(() => PassedBEAI);
			}
		}
		public string PassedPractAI
		{
			get
			{
				return _passedPractAI;
			}
			set
			{
				_passedPractAI = value;
				OnPropertyChanged(() => PassedPractAI);
			}
		}

		public string PassedBEAII
		{
			get
			{
				return _passedBEAII;
			}
			set
			{
				_passedBEAII = value;
				OnPropertyChanged(() => PassedBEAII);
			}
		}
		public string PassedPractAII
		{
			get
			{
				return _passedPractAII;
			}
			set
			{
				_passedPractAII = value;
				OnPropertyChanged(() => PassedPractAII);
			}
		}

		public string PassedBEAIII
		{
			get
			{
				return _passedBEAIII;
			}
			set
			{
				_passedBEAIII = value;
				OnPropertyChanged(() => PassedBEAIII);
			}
		}
		public string PassedPractAIII
		{
			get
			{
				return _passedPractAIII;
			}
			set
			{
				_passedPractAIII = value;
				OnPropertyChanged(() => PassedPractAIII);
			}
		}

		public string PassedBEAIV
		{
			get
			{
				return _passedBEAIV;
			}
			set
			{
				_passedBEAIV = value;
				OnPropertyChanged(() => PassedBEAIV);
			}
		}
		public string PassedPractAIV
		{
			get
			{
				return _passedPractAIV;
			}
			set
			{
				_passedPractAIV = value;
				OnPropertyChanged(() => PassedPractAIV);
			}
		}

		public string PassedBEEP
		{
			get
			{
				return _passedBEEP;
			}
			set
			{
				_passedBEEP = value;
				OnPropertyChanged(() => PassedBEEP);
			}
		}
		public string PassedPractEP
		{
			get
			{
				return _passedPractEP;
			}
			set
			{
				_passedPractEP = value;
				OnPropertyChanged(() => PassedPractEP);
			}
		}

		public string PassedBEB
		{
			get
			{
				return _passedBEB;
			}
			set
			{
				_passedBEB = value;
				OnPropertyChanged(() => PassedBEB);
			}
		}
		/// <summary>
		/// Second theory variant of category B, paired with ResaleEMB.
		/// </summary>
		public string PassedEMB
		{
			get
			{
				return _passedEMB;
			}
			set
			{
				_passedEMB = value;
				OnPropertyChanged(() => PassedEMB);
			}
		}
		public string PassedPractB
		{
			get
			{
				return _passedPractB;
			}
			set
			{
				_passedPractB = value;
				OnPropertyChanged(() => PassedPractB);
			}
		}

		public string PassedBEC
		{
			get
			{
				return _passedBEC;
			}
			set
			{
				_passedBEC = value;
				OnPropertyChanged(() => PassedBEC);
			}
		}
		public string PassedEMC
		{
			get
			{
				return _passedEMC;
			}
			set
			{
				_passedEMC = value;
				OnPropertyChanged(() => PassedEMC);
			}
		}
		public string PassedPractC
		{
			get
			{
				return _passedPractC;
			}
			set
			{
				_passedPractC = value;
				OnPropertyChanged(() => PassedPractC);
			}
		}

		public string PassedBED
		{
			get
			{
				return _passedBED;
			}
			set
			{
				_passedBED = value;
				OnPropertyChanged(() => PassedBED);
			}
		}
		public string PassedEMD
		{
			get
			{
				return _passedEMD;
			}
			set
			{
				_passedEMD = value;
				OnPropertyChanged(() => PassedEMD);
			}
		}
		public string PassedPractD
		{
			get
			{
				return _passedPractD;
			}
			set
			{
				_passedPractD = value;
				OnPropertyChanged(() => PassedPractD);
			}
		}

		public string PassedBEE
		{
			get
			{
				return _passedBEE;
			}
			set
			{
				_passedBEE = value;
				OnPropertyChanged(() => PassedBEE);
			}
		}
		public string PassedEME
		{
			get
			{
				return _passedEME;
			}
			set
			{
				_passedEME = value;
				OnPropertyChanged(() => PassedEME);
			}
		}
		public string PassedPractE
		{
			get
			{
				return _passedPractE;
			}
			set
			{
				_passedPractE = value;
				OnPropertyChanged(() => PassedPractE);
			}
		}

		public string PassedBEF
		{
			get
			{
				return _passedBEF;
			}
			set
			{
				_passedBEF = value;
				OnPropertyChanged(() => PassedBEF);
			}
		}
		public string PassedEMF
		{
			get
			{
				return _passedEMF;
			}
			set
			{
				_passedEMF = value;
				OnPropertyChanged(() => PassedEMF);
			}
		}
		public string PassedPractF
		{
			get
			{
				return _passedPractF;
			}
			set
			{
				_passedPractF = value;
				OnPropertyChanged(() => PassedPractF);
			}
		}

		/// <summary>
		/// Theory part ТМ, paired with ResaleBETM.
		/// </summary>
		public string PassedBETM
		{
			get
			{
				return _passedBETM;
			}
			set
			{
				_passedBETM = value;
				OnPropertyChanged(() => PassedBETM);
			}
		}

		/// <summary>
		/// Practical part ТМ, the last of the Passed set, paired with ResalePractTM.
		/// </summary>
		public string PassedPractTM
		{
			get
			{
				return _passedPractTM;
			}
			set
			{
				_passedPractTM = value;
				OnPropertyChanged(() => PassedPractTM);
			}
		}
	}
}
