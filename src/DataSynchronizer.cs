/*
 * Connects this client to the base PnP synchronizer. It supplies the support address and the
 * client access object from Common, and Setup stores the host's values in Common before handing
 * control to the base class.
 */
using CORE.Synchronizing;
using CORE.Support;
using PnP.SyncSide;

namespace Ralrorel.SyncSide
{
    public class DataSynchronizer : PnP.SyncSide.DataSynchronizer
    {
        
        public override string SupportEmailAddress => Common.Settings.SupportEmailAddress;

        public override IClientAccess DataAccess => Common.ClientAccess;

        public override void Setup(ClientSynchronizerSetup setupInfo)
        {
            Common.ClientId = setupInfo.AppId;
            Common.SyncSettings = setupInfo.Settings;
            Common.Core = setupInfo.CoreConnection;
            Common.Logger = setupInfo.Logger;
            base.Setup(setupInfo);

        }
    }
}
