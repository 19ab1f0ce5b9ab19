// Stand-in for Unity's UnityEngine.MonoBehaviour, coroutines and yield instructions (the engine can't run here).
// The message methods (Awake, Start, Update, ...) are found by name by EngineLoop, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableSent, pendingWake;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (EngineLoop.FindMethod(GetType(), methodName) == null)
            {
                Console.Error.WriteLine($"Coroutine '{methodName}' couldn't be started: no such method on {GetType().Name}");
                return null;
            }
            var routine = EngineLoop.Call(this, methodName, value) as IEnumerator;
            return routine == null ? null : EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, c => true);

        // Calls the method by name after a delay of scaled time (at the earliest in the next frame).
        public void Invoke(string methodName, float time)
            => EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, due = Time.time + time, frame = Time.frameCount });

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Other }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal int minFrame;       // frame from which it may resume
        internal float until;        // WaitForSeconds: scaled time to resume at
        internal int fixedSerial;    // WaitForFixedUpdate: fixed step count when it yielded
        internal Coroutine other;    // waiting for another coroutine
    }
}
