// Stand-in for the Unity engine (UnityEngine): coroutines and what they can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int buildIndex;
        public bool allowSceneActivation = true;

        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal bool done;
        Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        int yieldFrame;
        double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            this.owner = owner;
            this.name = name;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (owner == null)
            {
                done = true;
                return false;
            }
            if (waitingFor is WaitForEndOfFrame)
            {
                return endOfFrame && Engine.frame >= yieldFrame;
            }
            if (endOfFrame || Engine.frame <= yieldFrame)
            {
                return false;
            }
            if (waitingFor is WaitForSeconds)
            {
                return Time.now >= resumeTime - 1e-6;
            }
            Coroutine other = waitingFor as Coroutine;
            if (other != null)
            {
                return other.done;
            }
            AsyncOperation op = waitingFor as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            WWW www = waitingFor as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            return true;
        }

        // Runs to the next yield; a yielded IEnumerator runs nested.
        internal void Step()
        {
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                waitingFor = current;
                yieldFrame = Engine.frame;
                if (current is WaitForEndOfFrame && !(Engine.inFrame && !Engine.inEndOfFrame))
                {
                    yieldFrame = Engine.frame + 1;
                }
                if (current is WaitForSeconds)
                {
                    resumeTime = Time.now + ((WaitForSeconds)current).seconds;
                }
                return;
            }
            done = true;
        }
    }
}
