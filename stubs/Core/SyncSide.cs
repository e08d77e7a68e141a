// Stand-in for the host framework's PnP.SyncSide: the base synchronizer and the client access
// interface through which the host calls the plug-in.
using System;
using System.Data;
using CORE.RequestAndResponses;
using CORE.Synchronizing;

namespace PnP.SyncSide
{
    public abstract class DataSynchronizer
    {
        public abstract string SupportEmailAddress { get; }
        public abstract IClientAccess DataAccess { get; }
        public ClientSynchronizerSetup SetupInfo { get; private set; }

        public virtual void Setup(ClientSynchronizerSetup setupInfo)
        {
            SetupInfo = setupInfo;
        }
    }

    public interface IClientAccess
    {
        TimeZoneInfo TimeZone { get; }
        string ModelKey { get; }
        bool MustHaveContact { get; }
        bool SyncAllPatients { get; }
        object GetNextHotStamp();
        void InformLabPersonal(SynchronizeProcessInfo info);
        MessageResponse IsOnline();
        DataTable GetUpdatesFor(string tableName, string uniqueKeyField, object hotStamp, int pageNumber);
        void CleanUpIfNeeded();
        void SetArchiveJournalRecord(string journalKey);
        void SetProcessingJournalRecord(string journalKey);
        DataRow GetFacilityInfo(string uniqueKey);
        DataTable GetActiveFacilities(int pageNumber);
        DataTable GetTestsForOrder(string folderNo);
        DataRow GetTestInfo(string clientUniqueKey);
        DataTable GetAllTests(int pageNumber);
        DataTable GetUpdatesForTest(object hotStamp, int pageNumber);
        DataRow GetContactInfo(string clientUniqueKey);
        DataTable GetContactsForFacility(string rasClientID, int page);
        DataTable GetContactsForTestOrder(string folderNo);
        DataTable GetPatientsForFacility(string rasClientId, int pageNumber);
        DataTable GetPatientInsurance(string patientId);
        DataRow GetPatientInfo(string patientId);
        MessageResponse BeforeUpdateToTestOrder(string clientKey);
        DataTable GetTestsForTestOrder(string folderNo);
        DataTable GetTestOrdersForFacility(string rasClientId, int pageNumber);
        DataRow GetTestOrder(string clientUniqueKey);
        DataRow GetReportInfo(string clientUniqueKey);
        DataTable GetStaticDataFor(string category);
        DataRow GetStaticDataInfo(string clientUniqueKey);
    }
}
