using System;

namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// The data printed on a certificate blank: the holder, the address in three lines, the issue and the
    /// categories ("AI" or "***" when it is not opened).
    /// </summary>
    public class CertificateForPrintView
    {
        public byte CodeRegion1 { get; set; }
        public byte CodeRegion2 { get; set; }
        public string Surname { get; set; }
        public string Name { get; set; }
        public string MiddleName { get; set; }
        public DateTime? BirthDate { get; set; }
        public string BirthPlace { get; set; }
        public string AdressLive1 { get; set; }
        public string AdressLive2 { get; set; }
        public string AdressLive3 { get; set; }
        public string Inspectorate { get; set; }
        public DateTime? IssueDate { get; set; }
        public DateTime? BeforeDate { get; set; }
        public DateTime? StartDate { get; set; }
        public string Inspector { get; set; }
        public string AI { get; set; }
        public string AII { get; set; }
        public string AIII { get; set; }
        public string AIV { get; set; }
        public string B { get; set; }
        public string C { get; set; }
        public string D { get; set; }
        public string E { get; set; }
        public string F { get; set; }
        public string SpecialNote { get; set; }
    }
}
