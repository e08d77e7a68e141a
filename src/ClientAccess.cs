/*
 * Answers the synchronizer's data requests for this client through the IClientAccess members.
 * Settings and the GraphQL connection come from Common's lazily created shared instances, so
 * Common must find a usable settings file before the first query. IsOnline and GetUpdatesFor each
 * load a stored QueryRequest from a JSON file under Request, send it through
 * GraphQLDataAccess.QueryCommand and block until it completes. Errors reported in the GraphQL
 * answer become one exception whose message joins the error lines.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CORE;
using CORE.RequestAndResponses;
using CORE.Synchronizing;
using PnP.SyncSide;
using Ralrorel.SyncSide.Models;


namespace Ralrorel.SyncSide
{
    public class ClientAccess:IClientAccess
    {
        /// <summary>
        /// Each access goes through Common, which creates the instance on first use and returns the
        /// same one afterwards.
        /// </summary>
        AppSettings Settings => Common.Settings;
        GraphQLDataAccess DataAccess => Common.DataAccess;
         

        public ClientAccess()
        {
            
        }

        /// <summary>
        /// Looked up by system id on each access; FindSystemTimeZoneById throws
        /// TimeZoneNotFoundException if the host has no zone with that id.
        /// </summary>
        public TimeZoneInfo TimeZone => TimeZoneInfo.FindSystemTimeZoneById("Central Standard Time");

        public string ModelKey => "e5fe4427-59b3-477a-a598-e7c756ed0900";

        public bool MustHaveContact => true;
        public bool SyncAllPatients => false;

        /// <summary>
        /// The hot stamp is the local current time as a boxed DateTime; GetUpdatesFor converts it
        /// back with Convert.ToDateTime and passes it as the dateTime query variable.
        /// </summary>
        public object GetNextHotStamp()
        {
            return DateTime.Now;
        }

        public void InformLabPersonal(SynchronizeProcessInfo info)
        {
            var props = new Dictionary<string, string>();
            props.Add("ClientKey", info.ClientKey);
            props.Add("StepName", info.StepName);
            props.Add("SyncAction",info.SyncAction);
            props.Add("ToRepo", info.ToRepo);
            props.Add("Subject", info.Subject);
            props.Add("Message", info.Message);
        }

        public MessageResponse IsOnline()
        {
            try
            {
                var request = FileStorage.LoadFromFile<QueryRequest>(@"Request\IsOnlineRequest.json");
                // GetResult blocks the calling thread until the query finishes and rethrows its
                // exception directly, not wrapped, so network failures also land in the catch
                // below.
                var response = DataAccess.QueryCommand(request).GetAwaiter().GetResult();

                
                if (response.IsError) throw new Exception(string.Join("\n", response.Errors.ToArray()));
                else return MessageResponse.IsSuccessful();
            }
            catch (Exception ex)
            {
                
                // The failure text carries the client id set in Setup and the API URL, e.g. client
                // id "X" gives "X System @ (url) gave an error: " followed by the message.
                return MessageResponse.HasFailed(Common.ClientId + " System @ (" + Common.Settings.ApiUrl +") gave an error: " + ex.Message);
            }
        }

        public DataTable GetUpdatesFor(string tableName, string uniqueKeyField, object hotStamp, int pageNumber)
        {
            tableName = "Facility";
            DataTable dt = new DataTable();
           
            var request = FileStorage.LoadFromFile<QueryRequest>(@"Request\GetUpdatesFor_" + tableName + ".json");
            
            // The request file must define a Variables object; this sets or replaces its dateTime
            // entry. The stamp must be convertible by Convert.ToDateTime, and a null stamp gives
            // DateTime.MinValue.
            request.Variables["dateTime"] = Convert.ToDateTime(hotStamp);

            var response = DataAccess.QueryCommand(request).GetAwaiter().GetResult();
            // GraphQL errors are raised as one exception, as in IsOnline.
            if (response.IsError) throw new Exception(string.Join("\n", response.Errors.ToArray()));
            // A null data, Customers object or list throws NullReferenceException here.
            var data = response.data.Customers.Customers;
            // An empty list leaves dt as a DataTable with no columns and no rows.
            if (data.Count > 0)
            {
                // Round-trips through JSON: the customer list is serialized and read back as a
                // DataTable, whose columns come from the property names and whose column types are
                // inferred from the first row.
                var json = FileStorage.Serialize(data);
                dt = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(json, new Newtonsoft.Json.Converters.DataTableConverter());
            }
            return dt;
            
        }

        public void CleanUpIfNeeded()
        {
            
        }

        public void SetArchiveJournalRecord(string journalKey)
        {
           
        }

        public void SetProcessingJournalRecord(string journalKey)
        {
            
        }


        public DataRow GetFacilityInfo(string uniqueKey)
        {
            return null;
        }

        public DataTable GetActiveFacilities(int pageNumber)
        {
            return null;
        }

        public DataTable GetTestsForOrder(string folderNo)
        {
            return new DataTable();
        }

        public DataRow GetTestInfo(string clientUniqueKey)
        {
            
            return null;
        }

        public DataTable GetAllTests(int pageNumber)
        {
            return new DataTable();
        }

        public DataTable GetUpdatesForTest(object hotStamp, int pageNumber)
        {
            return new DataTable();
        }

        public DataRow GetContactInfo(string clientUniqueKey)
        {
            return null;
        }

        public DataTable GetContactsForFacility(string rasClientID, int page)
        {
            return new DataTable();
        }

        public DataTable GetContactsForTestOrder(string folderNo)
        {
            return new DataTable();
        } 
        

        public DataTable GetPatientsForFacility(string rasClientId, int pageNumber)
        {
            return new DataTable();
        }

        public DataTable GetPatientInsurance(string patientId)
        {
            return new DataTable();
        }

        public DataRow GetPatientInfo(string patientId)
        {
            return null;
        }

        public MessageResponse BeforeUpdateToTestOrder(string clientKey)
        {
            return MessageResponse.IsSuccessful();
        }

        public DataTable GetTestsForTestOrder(string folderNo)
        {
            return new DataTable();
        }

        public DataTable GetTestOrdersForFacility(string rasClientId, int pageNumber)
        {
            return new DataTable();
        }

        public DataRow GetTestOrder(string clientUniqueKey)
        {
            return null;
        }

        public DataRow GetReportInfo(string clientUniqueKey)
        {
            return null;
        }

        public DataTable GetStaticDataFor(string category)
        {
            return new DataTable();
        }

        public DataRow GetStaticDataInfo(string clientUniqueKey)
        {
            return null;
        }
    }
}
