using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data.Domain.Exam.Views;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;

namespace IS.DaldeNia.DAL.Exam
{
    /// <summary>
    /// The report queries over the exam register: the examinees' exams of the active protocols, each
    /// counted for the inspectorate of its protocol. A protocol belongs to a period by its date, the
    /// last day taken in whole; an exam is passed by its hand-made result, else its automatic one.
    /// </summary>
    public class ExamRegisterDAO
    {
        /// <summary>
        /// An examinee's exam and its protocol, the protocol found by Id or, for data from an
        /// institution, by the institution's Guid and protocol Id.
        /// </summary>
        private const string ExamsOfProtocols =
            "ExamineeExamSet ee join ExamSet ex on ex.Id = ee.Exam_Id or (ex.Institution_Guid = ee.Institution_Guid and ee.InstitutionExam_Id = ex.Institution_Id) ";

        private readonly UnitOfWork _unitOfWork;

        public ExamRegisterDAO(UnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Per inspectorate, the exams held from <paramref name="from"/> to <paramref name="to"/>: all
        /// of them, and by category. A category of group A, Эл.пр. and ТМ counts its theory and practical
        /// exams; B to F count the safe operation (БЭ) and machine operation (ЭМ) exams apart.
        /// </summary>
        public List<ExamsReport1View> ExamsReport1(DateTime from, DateTime to)
        {
            return _unitOfWork.ExecuteQuery<ExamsReport1View>(
                "select i.Name as InspectorateName, count(*)::int as \"СountAll\", " +
                "count(*) filter (where ee.TypeExam_Id in (1, 101, 16))::int as CountAI, " +
                "count(*) filter (where ee.TypeExam_Id in (7, 17))::int as CountAII, " +
                "count(*) filter (where ee.TypeExam_Id in (8, 108, 18))::int as CountAIII, " +
                "count(*) filter (where ee.TypeExam_Id in (9, 19))::int as CountAIV, " +
                "count(*) filter (where ee.TypeExam_Id = 2)::int as CountBSafeExp, " +
                "count(*) filter (where ee.TypeExam_Id = 11)::int as CountBExpMach, " +
                "count(*) filter (where ee.TypeExam_Id = 3)::int as CountCSafeExp, " +
                "count(*) filter (where ee.TypeExam_Id = 12)::int as CountCExpMach, " +
                "count(*) filter (where ee.TypeExam_Id = 4)::int as CountDSafeExp, " +
                "count(*) filter (where ee.TypeExam_Id = 13)::int as CountDExpMach, " +
                "count(*) filter (where ee.TypeExam_Id = 5)::int as CountESafeExp, " +
                "count(*) filter (where ee.TypeExam_Id = 14)::int as CountEExpMach, " +
                "count(*) filter (where ee.TypeExam_Id = 10)::int as CountFSafeExp, " +
                "count(*) filter (where ee.TypeExam_Id = 15)::int as CountFExpMach, " +
                "count(*) filter (where ee.TypeExam_Id in (25, 26))::int as CountEP, " +
                "count(*) filter (where ee.TypeExam_Id in (27, 28))::int as CountTM " +
                "from " + ExamsOfProtocols + "join InspectorateSet i on i.Id = ex.Inspectorate_Id " +
                "where ee.IsActive and ex.IsActive and ex.ProtocolDate >= {0} and ex.ProtocolDate <= {1} " +
                "group by i.Id, i.Code, i.Name order by i.Code, i.Name",
                from.Date, DateHelper.EndOfDay(to)).ToList();
        }

        /// <summary>
        /// Per inspectorate, the exams of the exam types named <paramref name="typeExamName"/> held from
        /// <paramref name="from"/> to <paramref name="to"/>: all of them, passed at the first sitting,
        /// passed at a repeated one (Resale "Повторно"), and failed.
        /// </summary>
        public List<ExamsReport2View> ExamsReport2ByCategoryName(string typeExamName, DateTime from, DateTime to)
        {
            return _unitOfWork.ExecuteQuery<ExamsReport2View>(
                "select i.Name as InspectorateName, count(*)::int as \"СountAll\", " +
                "count(*) filter (where coalesce(ee.HandMadePassed, ee.Passed) and coalesce(ee.Resale, '') <> 'Повторно')::int as CountPassedAtOnce, " +
                "count(*) filter (where coalesce(ee.HandMadePassed, ee.Passed) and ee.Resale = 'Повторно')::int as CountPassedNotAtOnce, " +
                "count(*) filter (where not coalesce(ee.HandMadePassed, ee.Passed))::int as CountFailed " +
                "from " + ExamsOfProtocols + "join TypeExamSet t on t.Id = ee.TypeExam_Id join InspectorateSet i on i.Id = ex.Inspectorate_Id " +
                "where ee.IsActive and ex.IsActive and t.Name = {0} and ex.ProtocolDate >= {1} and ex.ProtocolDate <= {2} " +
                "group by i.Id, i.Code, i.Name order by i.Code, i.Name",
                typeExamName, from.Date, DateHelper.EndOfDay(to)).ToList();
        }

        /// <summary>
        /// Per inspectorate, its educational institutions of the type
        /// <paramref name="educationalInstitutionTypeId"/> and how many of their examinees passed an
        /// exam in <paramref name="year"/> and in each of the two years before.
        /// </summary>
        public List<ExamsReport3View> ExamsReport3(long educationalInstitutionTypeId, int year)
        {
            return _unitOfWork.ExecuteQuery<ExamsReport3View>(
                "select i.Name as InspectorateName, count(distinct ei.Id)::int as \"СountInstitutions\", " +
                "count(distinct p.Examinee_Id) filter (where p.Year = {1} - 2)::int as CountPassedAtTwoYearsAgo, " +
                "count(distinct p.Examinee_Id) filter (where p.Year = {1} - 1)::int as CountPassedAtYearAgo, " +
                "count(distinct p.Examinee_Id) filter (where p.Year = {1})::int as CountPassedAtYear " +
                "from EducationalInstitutionSet ei join InspectorateSet i on i.Id = ei.Inspectorate_Id " +
                "left join (select e.EducationalInstitution_Id, e.Id as Examinee_Id, extract(year from ex.ProtocolDate)::int as Year " +
                "from " + ExamsOfProtocols +
                "join ExamineeSet e on e.Id = ee.Examinee_Id or (e.Institution_Guid = ee.Institution_Guid and ee.InstitutionExaminee_Id = e.Institution_Id) " +
                "where ee.IsActive and ex.IsActive and coalesce(ee.HandMadePassed, ee.Passed)) p on p.EducationalInstitution_Id = ei.Id " +
                "where ei.EducationalInstitutionType_Id = {0} " +
                "group by i.Id, i.Code, i.Name order by i.Code, i.Name",
                educationalInstitutionTypeId, year).ToList();
        }
    }
}
