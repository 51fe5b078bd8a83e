/*
 * Declares one method through which callers pass a text line to log.
 */
namespace IS.DaldeNia.UI.Exam
{
    public interface IExamSyncFileLog
    {
        void WriteLog(string info);
    }
}
