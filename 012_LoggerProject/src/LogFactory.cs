/*
 * Holds one process-wide set of log writers keyed by Id, shared by every caller through the static
 * dictionary. WireUp fills the set, and writers are read back by id, as the first entry, or as an
 * array.
 */
using System.Collections.Generic;
using System.Linq;

namespace LoggerProject
{
    public class LogFactory
    {
        private static Dictionary<string, ILogwriter> writers = new Dictionary<string, ILogwriter>();

        public static void WireUp(System.Func<ILogwriter> setup)
        {
            if (setup != null)
            {
                var item = setup();
                if (item != null)
                {
                    // A writer whose Id is already registered replaces the earlier one; a null
                    // setup or a null result is ignored.
                    if (writers.ContainsKey(item.Id))
                    {
                        writers[item.Id] = item;
                        return;
                    }
                    writers.Add(item.Id, item);
                }
            }
        }

        public static ILogwriter GetLogWriter(string id)
        {
            // An unknown id returns null rather than throwing.
            if (writers.ContainsKey(id))
            {
                return writers[id];
            }
            return null;
        }
        public static ILogwriter GetFirstLogWriter ()
        {
            if (writers.Count > 0)
            {
                return writers.FirstOrDefault().Value;
            }
            return null;
        }

        public static ILogwriter[] GetLogWriters ()
        {
            return writers.Select(m => m.Value).ToArray();
        }
    }
}
