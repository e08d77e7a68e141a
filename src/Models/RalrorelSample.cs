/*
 * Sample record shape with its dates and patient details, keyed by the sample number.
 */
using System;

namespace Ralrorel.SyncSide.Models
{
    public class RalrorelSample
    {
        /// <summary>
        /// The key follows SampleNumber, so a null sample number gives a null key.
        /// </summary>
        public string RalrorelKey => SampleNumber;
        public string SampleNumber { get; set; }
        public string SpecimenSource { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Non-nullable DateTime fields hold DateTime.MinValue when never set, so a missing date
        /// cannot be told apart from MinValue. PatientDob, in contrast, stays a string as received.
        /// </summary>
        public DateTime DateReceived { get; set; }
        public DateTime DateDue { get; set; }
        public DateTime DateReleased { get; set; }
        public DateTime DateSampled { get; set; }
        public DateTime DateCompleted { get; set; }
        public DateTime DateSentToLab { get; set; }
        public string Name { get; set; }
        public string PatientExtraId {get;set;}
        public string PatientLastName { get; set; }
        public string PatientFirstName{ get; set; }
        public string PatientDob{ get; set; }
        public string PatientAddress { get; set; }
        public string PatientCity { get; set; }
        public string PatientCounty{ get; set; }
        public string PatientState { get; set; }
        public string PatientZipCode { get; set; }
        public string PatientPhone{ get; set; }
        /// <summary>
        /// Holds the raw value; ConvertSLSexToGender in Extensions can map single-letter codes such
        /// as "F" to words.
        /// </summary>
        public string PatientGender { get; set; }

       
    }
}
