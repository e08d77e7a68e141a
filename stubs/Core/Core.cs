// Stand-in for the host framework's CORE namespaces: only the types and members the plug-in uses.
using System;
using System.IO;
using Newtonsoft.Json;

namespace CORE
{
    public static class FileStorage
    {
        // Paths are written the Windows way (Request\x.json); this finds the same file on any system.
        static string Local(string path) => path.Replace('\\', Path.DirectorySeparatorChar);

        public static T LoadFromFile<T>(string path) => JsonConvert.DeserializeObject<T>(File.ReadAllText(Local(path)));

        public static void DumpToFile(string path, object obj) => File.WriteAllText(Local(path), Serialize(obj));

        public static string Serialize(object obj) => JsonConvert.SerializeObject(obj, Formatting.Indented);
    }
}

namespace CORE.Interfaces
{
    public interface ILogger { }
}

namespace CORE.Support
{
    public class CoreConnectionV8 { }
}

namespace CORE.Synchronizing
{
    public class SynchronizerSettings { }

    public class ClientSynchronizerSetup
    {
        public string AppId { get; set; }
        public SynchronizerSettings Settings { get; set; }
        public CORE.Support.CoreConnectionV8 CoreConnection { get; set; }
        public CORE.Interfaces.ILogger Logger { get; set; }
    }

    public class SynchronizeProcessInfo
    {
        public string ClientKey { get; set; }
        public string StepName { get; set; }
        public string SyncAction { get; set; }
        public string ToRepo { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
    }
}

namespace CORE.RequestAndResponses
{
    public class MessageResponse
    {
        public bool Succeeded { get; private set; }
        public string Message { get; private set; }

        public static MessageResponse IsSuccessful() => new MessageResponse { Succeeded = true };

        public static MessageResponse HasFailed(string message) => new MessageResponse { Message = message };
    }
}

namespace CORE.Exceptions
{
    public class ClientOfflineException : Exception
    {
        public ClientOfflineException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class CoreOfflineException : Exception
    {
        public CoreOfflineException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace CORE.Encryption
{
    public static class TK5Cryptography
    {
        // The maker's decoder is not to be had: encoded values are refused, never decoded.
        public static string DecodeString(string value) =>
            throw new NotSupportedException("Encoded settings values can't be decoded here.");
    }
}
