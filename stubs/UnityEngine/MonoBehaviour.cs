// Stand-in for the engine's MonoBehaviour, Coroutine and yield instructions: Invoke by name and
// coroutines, run by EngineHost as it steps frames.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            EngineHost.invokes.Add(new EngineHost.Invocation(this, methodName, EngineHost.now + time, 0f));
        }

        /// <summary>
        /// Here a repeatRate of zero or less makes this a single Invoke. Unity throws for such a
        /// rate.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.invokes.Add(new EngineHost.Invocation(this, methodName, EngineHost.now + time, repeatRate));
        }

        public void CancelInvoke()
        {
            EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }

        /// <summary>Runs the routine at once up to its first yield; the host resumes it on later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return EngineHost.StartCoroutine(this, (IEnumerator)EngineHost.Call(this, methodName), methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.coroutines.ForEach(c => c.done |= ReferenceEquals(c.owner, this) && c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            EngineHost.coroutines.ForEach(c => c.done |= ReferenceEquals(c.owner, this));
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waitingOn;
        internal double resumeAt;
        internal int lastFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
