/*
 * Holds the interval string and operation name that document.LockDocument posts to the lock
 * relation. Each helper sets an interval such as "00:00:20" and uses the fixed documentlockname as
 * the operation.
 */
namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Documents
{
    public class lockinfo : LorriTo.Accomplice.Organizations.FileCabinets.Documents.ILockInfo
    {
        public readonly string documentlockname = "LorriTo RestAgent";
        public lockinfo()
        {

        }
        public string Interval { get; set; }
        public string Operation { get; set; }
        public void DefaultFor20SecLock()
        {
            this.Interval = "00:00:20";
            this.Operation = documentlockname;
        }
        public void DefaultForReleaseLock()
        {
            this.Interval = "00:00:00";
            this.Operation = documentlockname;
        }
        public void DefaultOperationForCustomInterval(string interval)
        {
            this.Interval = interval;
            this.Operation = documentlockname;

        }
    }
}
