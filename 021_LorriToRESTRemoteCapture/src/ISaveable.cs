/*
 * Defines a contract: a settable integer identifier plus a parameterless SaveObject call.
 */
namespace LorriTo.REST.RemoteCapture
{
    interface ISaveable
    {
        int ObjectID { get; set; }
        void SaveObject();
    }
}
