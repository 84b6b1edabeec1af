// Stand-in for the engine's Animator: nothing is animated; it keeps the triggers and values set,
// which the host side reads (EngineHost.Triggers).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        internal readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return integers.TryGetValue(name, out value) ? value : 0;
        }
    }
}
