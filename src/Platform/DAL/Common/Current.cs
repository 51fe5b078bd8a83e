using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// The session: the inspector, the inspectorate and the region the program runs for.
    /// </summary>
    public static class Current
    {
        public static byte RegionCode { get; set; }
        public static long Inspector_Id { get; set; }
        public static long Inspectorate_Id { get; set; }
        public static Inspector Inspector { get; set; }
        public static Inspectorate Inspectorate { get; set; }

        /// <summary>
        /// Codes of the current inspector's rights.
        /// </summary>
        public static List<string> UserRights { get; set; } = new List<string>();

        /// <summary>
        /// Kilobytes sent to the sync web service in this session.
        /// </summary>
        public static long TrafficUpload { get; set; }

        /// <summary>
        /// Code of the inspectorate; 0 is the main office.
        /// </summary>
        public static int InspectorateCode
        {
            get { return Inspectorate?.Code ?? 0; }
        }

        /// <summary>
        /// The main office sees every inspectorate's records.
        /// </summary>
        public static bool IsMain
        {
            get { return InspectorateCode == 0; }
        }

        /// <summary>
        /// Loads the inspector and the inspectorate named by the settings.
        /// </summary>
        public static void Load(long inspectorId, byte regionCode)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                Inspector = new InspectorDAO(unitOfWork).GetById(inspectorId);
                if (Inspector == null)
                {
                    throw new System.ApplicationException(string.Format("Инспектор {0} не найден в базе данных.", inspectorId));
                }
                Inspectorate = new InspectorateDAO(unitOfWork).GetById(Inspector.Inspectorate_Id);
            }
            UserRights = (Inspector.Rights ?? string.Empty).Split(',').Select(code => code.Trim()).Where(code => code.Length > 0).ToList();
            RegionCode = regionCode;
            Inspector_Id = inspectorId;
            Inspectorate_Id = Inspector.Inspectorate_Id;
        }
    }
}
