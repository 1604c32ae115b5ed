/*
 * Sends function 0x9 at high priority, with addr_lsb set to 1 when store is true and to 2
 * otherwise.
 */
namespace Calderix.Communication.Commands
{
    public class SetStoreMode : DataPackage
    {
        public SetStoreMode(int deviceAddr, bool store, int retry = 2, int send_id = 0)
            : base(deviceAddr, (byte)0x9, 0, 0, (byte)0, retry, send_id)
        {
            this.Priority = CalteZaPriority.High;

            if (store)
                this.addr_lsb = 1;
            else
                this.addr_lsb = 2;
        }

    }
}
